namespace it100.commands.write
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Set Time and Date (010): hhmmMMDDYY, 24-hour clock.
    /// </summary>
    public class SetDateAndTimeCommand : WriteCommand
    {
        public SetDateAndTimeCommand(DateTime time)
            : base("010" + time.ToString("HHmmMMddyy", CultureInfo.InvariantCulture))
        {
        }
    }
}
