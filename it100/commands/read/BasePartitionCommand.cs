namespace it100.commands.read
{
    /// <summary>
    /// Partition states, closings, openings and troubles (650-657, 700-702, 750, 840, 841). The
    /// partition is the first digit of the data.
    /// </summary>
    public class BasePartitionCommand : ReadCommand
    {
        public BasePartitionCommand(string commandCode, string data)
            : base(commandCode, data)
        {
            this.Partition = int.Parse(data.Substring(0, 1));
        }

        public int Partition { get; }
    }
}
