using UIBoilerplate.HtmlTags.Reflection;

namespace UIBoilerplate
{
    public interface ICustomizationKeyStrategy
    {
        /// <summary>
        /// Gives the string key for one accessor's customization.
        /// </summary>
        string GetKey(Accessor accessor);
    }
}
