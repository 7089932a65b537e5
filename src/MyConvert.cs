using System;
using System.Globalization; // CultureInfo, NumberStyles

namespace Library
{
    /// <summary>
    /// Reads the values stored in data files, which are written in the invariant culture (dates as
    /// yyyy-MM-dd). Text that does not parse gives 0 or DateTime.MinValue.
    /// </summary>
    public static class MyConvert
    {
        public static int ToInt32(string text)
        {
            int value;
            int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            return value;
        }

        public static decimal ToDecimal(string text)
        {
            decimal value;
            decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out value);
            return value;
        }

        public static DateTime ToDateTime(string text)
        {
            DateTime value;
            DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out value);
            return value;
        }
    }
}
