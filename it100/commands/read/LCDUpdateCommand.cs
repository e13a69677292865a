namespace it100.commands.read
{
    /// <summary>
    /// LCD Update (901): line (1), column (2), count (2) and the characters. The keypad shows 2
    /// lines of 16 characters.
    /// </summary>
    public class LCDUpdateCommand : ReadCommand
    {
        public LCDUpdateCommand(string commandCode, string data)
            : base(commandCode, data)
        {
            int line = int.Parse(data.Substring(0, 1));
            int column = int.Parse(data.Substring(1, 2));
            string text = data.Substring(5);

            // Characters that run past the end of line 0 go on line 1.
            int lineEnd = 16 - column;
            if (line == 0 && text.Length > lineEnd)
                text = text.Substring(0, lineEnd) + "\n" + text.Substring(lineEnd);
            this.LCDData = text;
        }

        /// <summary>
        /// The characters of the update, with a line break where they pass onto line 1.
        /// </summary>
        public string LCDData { get; }
    }
}
