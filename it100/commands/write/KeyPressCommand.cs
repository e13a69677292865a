namespace it100.commands.write
{
    using it100.commands.util;

    /// <summary>
    /// Key Pressed (070). The data follows the key of the moment, so one command can be sent again
    /// with another key.
    /// </summary>
    public class KeyPressCommand : WriteCommand
    {
        public KeyPressCommand()
            : base("070")
        {
        }

        public KeyPressCommand(Key key)
            : this()
        {
            this.KeyData = key;
        }

        public Key KeyData { get; set; }

        public override string Data
        {
            get { return this.KeyData == null ? "" : this.KeyData.AsciiChar.ToString(); }
        }
    }
}
