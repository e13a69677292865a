namespace it100.commands.write
{
    using System;
    using System.Linq;

    /// <summary>
    /// A command sent to the IT-100: a 3-digit code and its data. The checksum and CR LF are added
    /// when it is written to the port.
    /// </summary>
    public class WriteCommand
    {
        private readonly string data;

        /// <summary>
        /// Takes the text as typed, code and data with no checksum.
        /// </summary>
        public WriteCommand(string text)
        {
            if (text == null || text.Length < 3 || !text.Substring(0, 3).All(char.IsAsciiDigit))
                throw new ArgumentException("A command is a 3-digit code followed by its data: '" + text + "'");

            this.CommandCode = text.Substring(0, 3);
            this.data = text.Substring(3);
        }

        public string CommandCode { get; }

        public virtual string Data
        {
            get { return this.data; }
        }

        public override string ToString()
        {
            return this.CommandCode + this.Data;
        }

        /// <summary>
        /// The partition as its one digit. Throws when it is not 1-8.
        /// </summary>
        protected static string Partition(int partition)
        {
            if (partition < 1 || partition > 8)
                throw new ArgumentException("A partition is 1 to 8: " + partition);
            return partition.ToString();
        }

        /// <summary>
        /// The access code as 6 digits: a 4-digit code is followed by 00. Throws when it is not 4
        /// or 6 digits.
        /// </summary>
        protected static string Code(string code)
        {
            if (code == null || (code.Length != 4 && code.Length != 6) || !code.All(char.IsAsciiDigit))
                throw new ArgumentException("An access code is 4 or 6 digits: '" + code + "'");
            return code.PadRight(6, '0');
        }
    }
}
