namespace it100.commands.read
{
    /// <summary>
    /// A command from the IT-100: its 3-digit code and its data, without the checksum. Codes that
    /// need no more than that are read as a plain ReadCommand.
    /// </summary>
    public class ReadCommand
    {
        public ReadCommand(string commandCode, string data)
        {
            this.CommandCode = commandCode;
            this.Data = data;
        }

        public string CommandCode { get; }

        public string Data { get; }

        public override string ToString()
        {
            return this.CommandCode + this.Data;
        }
    }
}
