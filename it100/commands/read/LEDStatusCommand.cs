/*
 * Turns LED Status data into a keypad LED and its status: data "22" gives ARMED, FLASHING.
 */
namespace it100.commands.read
{
    using it100.commands.util;

    /// <summary>
    /// LED Status (903): the LED number (1) and its status (1).
    /// </summary>
    public class LEDStatusCommand : ReadCommand
    {
        public enum LEDStatus
        {
            OFF = 0,
            ON = 1,
            FLASHING = 2
        }

        public LEDStatusCommand(string commandCode, string data)
            : base(commandCode, data)
        {
            this.Led = LED.fromNumber(int.Parse(data.Substring(0, 1)));
            // The cast does not check the digit, so a status above 2 gives an unnamed enum value
            // instead of an error.
            this.LedStatus = (LEDStatus)int.Parse(data.Substring(1, 1));
        }

        public LED Led { get; }

        public LEDStatus LedStatus { get; }
    }
}
