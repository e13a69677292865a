// Stand-in for the IT-100 module and the DSC PowerSeries panel behind it, so that the program and
// the it100 library have a device to talk to. It acknowledges every command, answers a Labels
// Request with the labels of a file, and sends what is typed on its standard input.
namespace Panel
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Ports;
    using System.Threading;

    class Program
    {
        private static SerialPort port;

        /// <summary>
        /// Usage: Panel PORT [LABELS]. LABELS holds lines "NNN text"; a label number with no line
        /// is sent as spaces.
        /// </summary>
        static void Main(string[] args)
        {
            Dictionary<int, string> labels = new Dictionary<int, string>();
            foreach (string line in File.ReadAllLines(args.Length > 1 ? args[1] : "stubs/Panel/labels.txt"))
                if (line.Length >= 3 && int.TryParse(line.Substring(0, 3), out int number))
                    labels[number] = line.Substring(3).Trim();

            port = new SerialPort(args[0], 9600, Parity.None, 8, StopBits.One);
            port.Handshake = Handshake.None;
            port.NewLine = "\r\n";
            port.Open();

            // A foreground thread: the port is served on after standard input ends.
            new Thread(() => Serve(labels)).Start();

            string typed;
            while ((typed = Console.ReadLine()) != null)
                Send(typed);
        }

        private static void Serve(Dictionary<int, string> labels)
        {
            while (true)
            {
                string line = port.ReadLine();
                Console.WriteLine(line);

                string text = line.Length < 5 ? null : line.Substring(0, line.Length - 2);
                if (text == null || Checksum(text) != line.Substring(line.Length - 2))
                {
                    Send("501");
                    continue;
                }

                string code = text.Substring(0, 3);
                Send("500" + code);
                if (code == "002")
                    for (int number = 1; number <= 151; number++)
                        Send("570" + number.ToString("D3") + (labels.TryGetValue(number, out string label) ? label : "").PadRight(32));
            }
        }

        private static void Send(string text)
        {
            lock (port)
                port.Write(text + Checksum(text) + "\r\n");
        }

        private static string Checksum(string text)
        {
            int sum = 0;
            foreach (char c in text)
                sum += c;
            return (sum & 0xFF).ToString("X2");
        }
    }
}
