namespace it100.commands.write
{
    /// <summary>
    /// Partition Arm, No Entry Delay (032).
    /// </summary>
    public class PartitionArmNoEntryDelayCommand : WriteCommand
    {
        public PartitionArmNoEntryDelayCommand(int partition)
            : base("032" + Partition(partition))
        {
        }
    }
}
