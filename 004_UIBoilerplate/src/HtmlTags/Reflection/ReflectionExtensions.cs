using System;
using System.Linq;
using System.Reflection;

namespace UIBoilerplate.HtmlTags.Reflection
{
    public static class ReflectionExtensions
    {
        /// <summary>
        /// IsInteger checks the property type with Nullable unwrapped, so int? counts as an
        /// integer. char, bool and enums are not in this list, so they are not integers.
        /// </summary>
        private static readonly Type[] IntegerTypes =
            { typeof(byte), typeof(sbyte), typeof(short), typeof(ushort), typeof(int), typeof(uint), typeof(long), typeof(ulong) };

        public static T GetAttribute<T>(this MemberInfo member) where T : Attribute
        {
            // Inherited attributes count. If several of type T apply, the first one returned is
            // used. The result is null when there is none.
            return member.GetCustomAttributes(typeof(T), true).OfType<T>().FirstOrDefault();
        }

        public static bool HasAttribute<T>(this MemberInfo member) where T : Attribute
        {
            return member.GetAttribute<T>() != null;
        }

        public static T GetAttribute<T>(this Accessor accessor) where T : Attribute
        {
            return accessor.InnerProperty.GetAttribute<T>();
        }

        public static bool HasAttribute<T>(this Accessor accessor) where T : Attribute
        {
            return accessor.InnerProperty.HasAttribute<T>();
        }

        public static bool IsInteger(this Accessor accessor)
        {
            return IntegerTypes.Contains(accessor.PropertyType.UnderlyingType());
        }

        public static bool IsNumeric(this Accessor accessor)
        {
            var type = accessor.PropertyType.UnderlyingType();
            // decimal, double and float count as numeric besides the integer types, and so do
            // their nullable forms.
            return accessor.IsInteger() || type == typeof(decimal) || type == typeof(double) || type == typeof(float);
        }

        public static bool IsDatetime(this Accessor accessor)
        {
            return accessor.PropertyType.UnderlyingType() == typeof(DateTime);
        }

        public static bool IsNullable(this Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
        }

        public static Type GetInnerTypeFromNullable(this Type type)
        {
            // The type must be generic; a non-generic type has no argument at index 0. Check
            // IsNullable first.
            return type.GetGenericArguments()[0];
        }

        public static bool IsNullableEnum(this Type type)
        {
            return type.IsNullable() && type.GetInnerTypeFromNullable().IsEnum;
        }

        private static Type UnderlyingType(this Type type)
        {
            return type.IsNullable() ? type.GetInnerTypeFromNullable() : type;
        }
    }
}
