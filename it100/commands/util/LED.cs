namespace it100.commands.util
{
    /// <summary>
    /// A keypad LED, with the colour it shows when lit, as a name that BrushConverter reads.
    /// </summary>
    public class LED
    {
        /// <summary>
        /// Indexed by LED number minus one.
        /// </summary>
        private static readonly LED[] leds = new LED[9];

        public static readonly LED READY = new LED(1, "Green");
        public static readonly LED ARMED = new LED(2, "Red");
        public static readonly LED MEMORY = new LED(3, "Orange");
        public static readonly LED BYPASS = new LED(4, "Yellow");
        public static readonly LED TROUBLE = new LED(5, "Orange");
        public static readonly LED PROGRAM = new LED(6, "Yellow");
        public static readonly LED FIRE = new LED(7, "Red");
        public static readonly LED BACKLIGHT = new LED(8, "LightYellow");
        public static readonly LED AC = new LED(9, "Green");

        private LED(int number, string color)
        {
            this.Number = number;
            this.Color = color;
            leds[number - 1] = this;
        }

        public int Number { get; }

        public string Color { get; }

        /// <summary>
        /// Throws when the number is not 1-9.
        /// </summary>
        public static LED fromNumber(int number)
        {
            return leds[number - 1];
        }
    }
}
