namespace it100.commands.write
{
    /// <summary>
    /// Status Request (001): the panel reports the state of its zones and partitions.
    /// </summary>
    public class StatusRequestCommand : WriteCommand
    {
        public StatusRequestCommand()
            : base("001")
        {
        }
    }
}
