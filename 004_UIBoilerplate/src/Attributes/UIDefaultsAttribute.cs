/*
 * Per-property UI defaults: required, maximum length, input mask and calendar kind. An unset enum
 * property holds zero, which is DontApply in both enums.
 */
using System;

namespace UIBoilerplate.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UIDefaultsAttribute : Attribute
    {
        public bool Required { get; set; }
        public int MaxLength { get; set; }
        public InputMask Mask { get; set; }
        public CalendarType CalendarType { get; set; }
    }

    public enum InputMask { DontApply, Phone, Numeric, Decimal, Password, Url, Email, Currency, Percentage }

    public enum CalendarType { DontApply, Date, Time, Month, Year }
}
