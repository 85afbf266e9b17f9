using System.ComponentModel;
using System.Reflection;

namespace jalriLioBanking.Common.Utility
{
    public static class EnumHelper
    {
        /// <summary>
        /// The [Description] of the value, or its name (its number when it has none).
        /// </summary>
        public static string GetDescription<T>(T value)
        {
            var field = typeof(T).GetField(value.ToString());
            var attribute = field?.GetCustomAttribute<DescriptionAttribute>();
            return attribute?.Description ?? value.ToString();
        }
    }
}
