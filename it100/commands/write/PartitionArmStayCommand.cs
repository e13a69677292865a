/*
 * Builds Partition Arm, Stay: partition 2 gives "0312", and a partition outside 1-8 throws.
 */
namespace it100.commands.write
{
    /// <summary>
    /// Partition Arm, Stay (031).
    /// </summary>
    public class PartitionArmStayCommand : WriteCommand
    {
        public PartitionArmStayCommand(int partition)
            : base("031" + Partition(partition))
        {
        }
    }
}
