namespace it100.commands.util
{
    /// <summary>
    /// The checksum that ends every message both ways: the low 8 bits of the sum of the code and
    /// data characters, as 2 upper-case hex digits.
    /// </summary>
    public static class Checksum
    {
        public static string Compute(string text)
        {
            int sum = 0;
            foreach (char c in text)
                sum += c;
            return (sum & 0xFF).ToString("X2");
        }
    }
}
