namespace it100.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.IO.Ports;
    using System.Threading;
    using it100.commands.read;
    using it100.commands.util;
    using it100.commands.write;

    /// <summary>
    /// Runs the link over a pseudo-terminal pair made by socat: the library on one end, the test
    /// in the place of the IT-100 on the other.
    /// </summary>
    public class IT100Tests
    {
        [Fact]
        public void WritesAndReadsTheSerialLine()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            Process socat = Process.Start("socat", $"pty,raw,echo=0,link={dir}/ttyIT100 pty,raw,echo=0,link={dir}/ttyPANEL");
            SerialPort panel = new SerialPort(dir + "/ttyPANEL", 9600) { NewLine = "\r\n", ReadTimeout = 5000 };
            try
            {
                for (int i = 0; i < 100 && !File.Exists(dir + "/ttyPANEL"); i++)
                    Thread.Sleep(50);
                panel.Open();

                IT100 it100 = new IT100();
                it100.WithSerialPort(dir + "/ttyIT100");
                it100.Connect(dir + "/raw.log");
                Collector<ReadCommand> read = new Collector<ReadCommand>();
                it100.ReadObservable.Subscribe(read);

                // One command object, sent again with another key: each send goes out as it was.
                KeyPressCommand keyPress = new KeyPressCommand(Key.ONE);
                it100.WriteObservable.OnNext(keyPress);
                keyPress.KeyData = Key.TWO;
                it100.WriteObservable.OnNext(keyPress);
                Assert.Equal("0701C8", panel.ReadLine());
                Assert.Equal("0702C9", panel.ReadLine());

                // A line with a wrong checksum is an error, and reading goes on.
                panel.Write("60900332\r\n60900300\r\n6100032A\r\n");
                Assert.Equal(3, ((BaseZoneCommand)read.Next()).Zone);
                Assert.IsType<FormatException>(read.Next());
                Assert.Equal("610", ((ReadCommand)read.Next()).CommandCode);

                it100.Disconnect();
                string[] log = File.ReadAllLines(dir + "/raw.log");
                Assert.Equal(5, log.Length);
                Assert.Matches(@"^\[\d{4}-\d\d-\d\dT\d\d:\d\d:\d\d\] W: 0701$", log[0]);
                Assert.Equal("W: 0702", log[1].Substring(22));
                Assert.Equal("R: 60900332", log[2].Substring(22));
                Assert.Equal("R: 60900300", log[3].Substring(22));
            }
            finally
            {
                panel.Close();
                socat.Kill();
            }
        }

        [Fact]
        public void PortThatFailsThrowsAndStillDisconnects()
        {
            IT100 it100 = new IT100();
            it100.WithSerialPort(Path.Combine(Path.GetTempPath(), "no-such-port"));
            Assert.ThrowsAny<Exception>(() => it100.Connect(""));
            // The window closes such a link all the same.
            it100.Disconnect();
        }
    }
}
