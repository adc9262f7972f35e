using System;

namespace Assets.Scripts
{
    /// <summary>
    /// This class extends Int32.
    /// </summary>
    public static class Int32Extensions
    {
        /// <summary>
        /// Try parsing the string to integer. Returns the default value if the string could not be parsed.
        /// </summary>
        /// <param name="s">Integer string value</param>
        /// <param name="defaultValue">Value returned when parsing fails</param>
        /// <returns>The integer value parsed or the default value.</returns>
        public static int ParseWithDefault(this string s, int defaultValue = 0)
        {
            int output = 0;
            // TryParse fails on null, empty, non-numeric or out-of-range input, and output is then
            // replaced.
            if (!Int32.TryParse(s, out output))
            {
                // Example: "abc" with a default of 5 returns 5; "42" returns 42.
                output = defaultValue;
            }

            return output;
        }
    }
}
