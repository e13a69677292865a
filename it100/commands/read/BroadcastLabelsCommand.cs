namespace it100.commands.read
{
    /// <summary>
    /// Broadcast Labels (570): a 3-digit label number and the label text, space padded.
    /// </summary>
    public class BroadcastLabelsCommand : ReadCommand
    {
        public BroadcastLabelsCommand(string commandCode, string data)
            : base(commandCode, data)
        {
            this.LabelCode = int.Parse(data.Substring(0, 3));
            this.Label = data.Substring(3).Trim();
        }

        public int LabelCode { get; }

        public string Label { get; }
    }
}
