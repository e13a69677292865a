namespace it100.commands.read
{
    using System;
    using it100.commands.util;

    /// <summary>
    /// Turns a line from the IT-100 into its command.
    /// </summary>
    public class ReadCommandFactory
    {
        /// <summary>
        /// Takes code, data and checksum; a trailing CR LF is dropped. Throws on a line shorter
        /// than 5 characters, a wrong checksum, or data that does not fit the code.
        /// </summary>
        public ReadCommand ParseCommand(string line)
        {
            line = line.TrimEnd('\r', '\n');
            if (line.Length < 5)
                throw new FormatException("Command too short: '" + line + "'");

            string text = line.Substring(0, line.Length - 2);
            if (Checksum.Compute(text) != line.Substring(line.Length - 2))
                throw new FormatException("Wrong checksum: '" + line + "'");

            string code = text.Substring(0, 3);
            string data = text.Substring(3);
            switch (code)
            {
                case "901":
                    return new LCDUpdateCommand(code, data);
                case "570":
                    return new BroadcastLabelsCommand(code, data);
                case "601":
                case "602":
                case "603":
                case "604":
                case "605":
                case "606":
                case "609":
                case "610":
                    return new BaseZoneCommand(code, data);
                case "650":
                case "651":
                case "652":
                case "653":
                case "654":
                case "655":
                case "656":
                case "657":
                case "700":
                case "701":
                case "702":
                case "750":
                case "840":
                case "841":
                    return new BasePartitionCommand(code, data);
                case "903":
                    return new LEDStatusCommand(code, data);
                default:
                    return new ReadCommand(code, data);
            }
        }
    }
}
