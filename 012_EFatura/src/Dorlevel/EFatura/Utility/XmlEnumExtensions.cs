/*
 * Converts text to an enum value by reflection, matching the names XmlSerializer would write.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace Dorlevel.EFatura.Utility
{
    public static class XmlEnumExtensions
    {
        /// <summary>
        /// The enum value whose XmlEnum name (or, without one, whose name) is the text.
        /// </summary>
        public static T GetXmlEnumFromString<T>(this string value) where T : struct
        {
            // An enum's public static fields are exactly its members.
            foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var xmlEnum = field.GetCustomAttributes(typeof(XmlEnumAttribute), false).Cast<XmlEnumAttribute>().FirstOrDefault();
                // Matching is exact and case-sensitive; for ElementType, "INVOICE" gives
                // etInvoice, but "etInvoice" matches nothing because the attribute name replaces
                // it.
                if ((xmlEnum != null ? xmlEnum.Name : field.Name) == value)
                    return (T)field.GetValue(null);
            }
            throw new ArgumentException(string.Format("{0} {1} değerini tanımıyor.", typeof(T).Name, value));
        }
    }
}
