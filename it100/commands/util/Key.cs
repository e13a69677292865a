/*
 * Defines the fixed set of keypad keys, each tied to the one character sent for it. Every instance
 * adds itself to a shared list as it is built, and fromAsciiChar searches that list.
 */
namespace it100.commands.util
{
    using System.Collections.Generic;

    /// <summary>
    /// A keypad key, sent with Key Pressed (070) as its one character.
    /// </summary>
    public class Key
    {
        /// <summary>
        /// Must stay above the key fields: static initializers run in textual order, so if it came
        /// after them the constructor would add to a null list and the type would fail to load.
        /// </summary>
        private static readonly List<Key> keys = new List<Key>();

        public static readonly Key ZERO = new Key('0');
        public static readonly Key ONE = new Key('1');
        public static readonly Key TWO = new Key('2');
        public static readonly Key THREE = new Key('3');
        public static readonly Key FOUR = new Key('4');
        public static readonly Key FIVE = new Key('5');
        public static readonly Key SIX = new Key('6');
        public static readonly Key SEVEN = new Key('7');
        public static readonly Key EIGHT = new Key('8');
        public static readonly Key NINE = new Key('9');
        public static readonly Key STAR = new Key('*');
        public static readonly Key POUND = new Key('#');
        public static readonly Key FIRE = new Key('F');
        public static readonly Key AMBULANCE = new Key('A');
        public static readonly Key PANIC = new Key('P');
        public static readonly Key FUNCTION1 = new Key('a');
        public static readonly Key FUNCTION2 = new Key('b');
        public static readonly Key FUNCTION3 = new Key('c');
        public static readonly Key FUNCTION4 = new Key('d');
        public static readonly Key FUNCTION5 = new Key('e');
        public static readonly Key LEFT_ARROW = new Key('<');
        public static readonly Key RIGHT_ARROW = new Key('>');
        public static readonly Key BOTH_ARROWS = new Key('=');
        /// <summary>
        /// Sent after every key.
        /// </summary>
        public static readonly Key BREAK = new Key('^');

        /// <summary>
        /// Private, so the keys below are the only instances. That lets them be compared by
        /// reference.
        /// </summary>
        private Key(char asciiChar)
        {
            this.AsciiChar = asciiChar;
            keys.Add(this);
        }

        public char AsciiChar { get; }

        /// <summary>
        /// The key sent as this character, or null when there is none.
        /// </summary>
        public static Key fromAsciiChar(char c)
        {
            // The match is case-sensitive, so 'A' is AMBULANCE and 'a' is FUNCTION1. A character
            // no key uses gives null.
            return keys.Find(key => key.AsciiChar == c);
        }
    }
}
