/*
 * Adds a string-to-long extension over Convert.ToInt64. Null gives 0, and non-numeric text throws.
 */
namespace SoheilStar
{
    using System;

    public static class ExtensionMethods
    {
        public static long ToInt64(this string value)
        {
            return Convert.ToInt64(value);
        }
    }
}
