using System.Linq;
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;

namespace jalriLioBanking.Common.Utility
{
    public static class CommonHelper
    {
        /// <summary>
        /// An IBAN is a country code, two check digits and 11 to 30 letters or digits whose
        /// ISO 7064 mod 97 check gives 1.
        /// </summary>
        public static bool IsIbanMatch(string iban)
        {
            if (string.IsNullOrEmpty(iban) || !Regex.IsMatch(iban, "^[A-Z]{2}[0-9]{2}[A-Z0-9]{11,30}$"))
                return false;
            var digits = new StringBuilder();
            foreach (var c in iban.Substring(4) + iban.Substring(0, 4))
                digits.Append(char.IsLetter(c) ? (c - 'A' + 10).ToString() : c.ToString());
            return BigInteger.Parse(digits.ToString()) % 97 == 1;
        }

        public static bool IsAllCharactersZero(string value)
        {
            return !string.IsNullOrEmpty(value) && value.All(c => c == '0');
        }

        /// <summary>
        /// Replaces the Turkish letters with their English counterparts.
        /// </summary>
        public static string ToEng(string value)
        {
            if (value == null) return null;
            var sb = new StringBuilder(value);
            const string tr = "çÇğĞıİöÖşŞüÜ", en = "cCgGiIoOsSuU";
            for (var i = 0; i < sb.Length; i++)
            {
                var index = tr.IndexOf(sb[i]);
                if (index >= 0) sb[i] = en[index];
            }
            return sb.ToString();
        }
    }
}
