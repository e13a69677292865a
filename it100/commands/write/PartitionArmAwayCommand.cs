/*
 * Builds Partition Arm, Away: partition 3 gives "0303", and a partition outside 1-8 throws.
 */
namespace it100.commands.write
{
    /// <summary>
    /// Partition Arm, Away (030).
    /// </summary>
    public class PartitionArmAwayCommand : WriteCommand
    {
        public PartitionArmAwayCommand(int partition)
            : base("030" + Partition(partition))
        {
        }
    }
}
