/*
 * Builds the panic alarm command, with the alarm type's number as its data. FIRE, for example,
 * gives "0601".
 */
namespace it100.commands.write
{
    /// <summary>
    /// Trigger Panic Alarm (060).
    /// </summary>
    public class TriggerPanicAlarmCommand : WriteCommand
    {
        public enum PanicAlarmType
        {
            FIRE = 1,
            AMBULANCE = 2,
            PANIC = 3
        }

        public TriggerPanicAlarmCommand(PanicAlarmType type)
            : base("060" + (int)type)
        {
        }
    }
}
