using System.Globalization;

namespace jalriLioBanking.Common.Utility
{
    public static class StringExtensions
    {
        /// <summary>
        /// Reads an amount sent by a bank, with a dot or a comma as the decimal separator. Empty or
        /// unreadable text is 0.
        /// </summary>
        public static double ToDouble(this string value)
        {
            if (string.IsNullOrWhiteSpace(value)) return 0;
            var text = value.Trim();
            if (text.Contains(",") && text.Contains("."))
                text = text.LastIndexOf(',') > text.LastIndexOf('.') ? text.Replace(".", "").Replace(',', '.') : text.Replace(",", "");
            else
                text = text.Replace(',', '.');
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var result) ? result : 0;
        }

        public static double ToDoubleWithoutSign(this string value)
        {
            return System.Math.Abs(value.ToDouble());
        }
    }
}
