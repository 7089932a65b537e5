using System.Globalization; // CultureInfo

namespace Library
{
    /// <summary>
    /// Shows numbers to the user in the current culture, with grouped digits.
    /// </summary>
    public static class TextForm
    {
        public static string SetInteger(int value)
        {
            return value.ToString("N0", CultureInfo.CurrentCulture);
        }

        public static string SetReal(decimal value, int decimals)
        {
            return value.ToString("N" + decimals.ToString(CultureInfo.InvariantCulture), CultureInfo.CurrentCulture);
        }

        public static string SetDollar(decimal value, int decimals)
        {
            return "$" + SetReal(value, decimals);
        }

        /// <summary>
        /// The value as it is, not times a hundred: 12.5 shows as 12.5%.
        /// </summary>
        public static string SetPercent(decimal value, int decimals)
        {
            return SetReal(value, decimals) + "%";
        }
    }
}
