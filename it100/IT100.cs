namespace it100
{
    using System;
    using System.IO;
    using System.IO.Ports;
    using System.Threading;
    using it100.commands.read;
    using it100.commands.util;
    using it100.commands.write;
    using it100.observe;

    /// <summary>
    /// The serial link to the IT-100. Lines read from the port are parsed and passed on
    /// ReadObservable; commands passed on WriteObservable are written to the port. Both directions
    /// go to the raw log, one line a command: "[time] R: line" or "[time] W: command".
    /// </summary>
    public class IT100 : IObserver<WriteCommand>
    {
        private string portName;
        private SerialPort serialPort;
        private StreamWriter rawLog;
        private IDisposable subscribeWrite;
        private readonly ReadCommandFactory readCommandFactory = new ReadCommandFactory();

        public PublishSubject<ReadCommand> ReadObservable { get; } = new PublishSubject<ReadCommand>();

        public PublishSubject<WriteCommand> WriteObservable { get; } = new PublishSubject<WriteCommand>();

        /// <summary>
        /// Any name that SerialPort takes: COM3, or a device path such as a pseudo-terminal.
        /// </summary>
        public void WithSerialPort(string portName)
        {
            this.portName = portName;
        }

        /// <summary>
        /// Opens the port at 9600 8N1 and, unless rawLogFile is empty, the raw log for appending.
        /// Throws when the port cannot be opened.
        /// </summary>
        public void Connect(string rawLogFile)
        {
            this.serialPort = new SerialPort(this.portName, 9600, Parity.None, 8, StopBits.One);
            this.serialPort.Handshake = Handshake.None;
            this.serialPort.NewLine = "\r\n";
            this.serialPort.Open();

            if (rawLogFile != "")
                this.rawLog = new StreamWriter(rawLogFile, true);

            // Subscribed before anyone else, so each command is on the wire before others see it.
            this.subscribeWrite = this.WriteObservable.Subscribe(this);
            new Thread(this.Read) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Stops reading and closes the port and the raw log.
        /// </summary>
        public void Disconnect()
        {
            if (this.subscribeWrite != null)
                this.subscribeWrite.Dispose();
            if (this.serialPort != null)
                this.serialPort.Close();

            lock (this)
            {
                if (this.rawLog != null)
                    this.rawLog.Close();
                this.rawLog = null;
            }
        }

        private void Read()
        {
            while (true)
            {
                string line;
                try
                {
                    line = this.serialPort.ReadLine();
                }
                catch (Exception)
                {
                    // The port was closed.
                    return;
                }

                this.LogRaw("R", line);
                ReadCommand command;
                try
                {
                    command = this.readCommandFactory.ParseCommand(line);
                }
                catch (Exception ex)
                {
                    this.ReadObservable.OnError(ex);
                    continue;
                }
                this.ReadObservable.OnNext(command);
            }
        }

        /// <summary>
        /// The time takes 19 characters, so the direction letter always stands at index 22.
        /// </summary>
        private void LogRaw(string direction, string text)
        {
            lock (this)
            {
                if (this.rawLog != null)
                    this.rawLog.WriteLine("[{0:s}] {1}: {2}", DateTime.Now, direction, text);
            }
        }

        void IObserver<WriteCommand>.OnNext(WriteCommand value)
        {
            // Written at once: a command object may be sent again with other data.
            string text = value.ToString();
            lock (this.serialPort)
                this.serialPort.Write(text + Checksum.Compute(text) + "\r\n");
            this.LogRaw("W", text);
        }

        void IObserver<WriteCommand>.OnError(Exception error)
        {
        }

        void IObserver<WriteCommand>.OnCompleted()
        {
        }
    }
}
