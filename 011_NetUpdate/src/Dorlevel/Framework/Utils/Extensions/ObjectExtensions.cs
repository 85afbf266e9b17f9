/*
 * Small null-test and conversion helpers. ToInt returns the enum's numeric value, and ToDecimal
 * relies on Convert, which turns null into 0.
 */
using System;

namespace Dorlevel.Framework.Utils.Extensions
{
    public static class ObjectExtensions
    {
        public static bool Assigned(this object value)
        {
            return value != null;
        }

        public static bool NotAssigned(this object value)
        {
            return value == null;
        }

        public static int ToInt(this Enum value)
        {
            return Convert.ToInt32(value);
        }

        public static decimal ToDecimal(this object value)
        {
            return Convert.ToDecimal(value);
        }
    }
}
