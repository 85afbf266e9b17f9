/*
 * Marker attributes for properties, plus IconAttribute, which ties an icon name to a field. IsFlag
 * is an optional setting given as a named argument.
 */
using System;

namespace UIBoilerplate.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class NotCustomizableAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class RadioGroupAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class IconAttribute : Attribute
    {
        public IconAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
        public bool IsFlag { get; set; }
    }
}
