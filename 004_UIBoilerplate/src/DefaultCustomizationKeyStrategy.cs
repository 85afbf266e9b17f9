/*
 * Builds a customization key by joining the accessor's declaring type's full name and its
 * dot-notation element name with a period.
 */
using UIBoilerplate.HtmlTags.Conventions.Elements;
using UIBoilerplate.HtmlTags.Reflection;

namespace UIBoilerplate
{
    public class DefaultCustomizationKeyStrategy : ICustomizationKeyStrategy
    {
        public string GetKey(Accessor accessor)
        {
            string naming = new DotNotationElementNamingConvention().GetName(accessor.DeclaringType, accessor);
            return accessor.DeclaringType.FullName + "." + naming;
        }
    }
}
