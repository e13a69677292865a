/*
 * Builds code 033 text from a checked partition digit and a 6-digit access code.
 */
namespace it100.commands.write
{
    /// <summary>
    /// Partition Arm With Code (033).
    /// </summary>
    public class PartitionArmWithCodeCommand : WriteCommand
    {
        /// <summary>
        /// Example: partition 2 with code 1234 gives 0332123400. A bad partition or code throws
        /// here.
        /// </summary>
        public PartitionArmWithCodeCommand(int partition, string code)
            : base("033" + Partition(partition) + Code(code))
        {
        }
    }
}
