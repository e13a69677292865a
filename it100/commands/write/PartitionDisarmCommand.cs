namespace it100.commands.write
{
    /// <summary>
    /// Partition Disarm With Code (040).
    /// </summary>
    public class PartitionDisarmCommand : WriteCommand
    {
        public PartitionDisarmCommand(int partition, string code)
            : base("040" + Partition(partition) + Code(code))
        {
        }
    }
}
