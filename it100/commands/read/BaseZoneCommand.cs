namespace it100.commands.read
{
    /// <summary>
    /// Zone alarm, tamper, fault and open, and their restores (601-606, 609, 610). The zone is the
    /// last 3 digits of the data, after the partition where there is one.
    /// </summary>
    public class BaseZoneCommand : ReadCommand
    {
        public BaseZoneCommand(string commandCode, string data)
            : base(commandCode, data)
        {
            this.Zone = int.Parse(data.Substring(data.Length - 3));
        }

        public int Zone { get; }
    }
}
