/*
 * Adds the slider or toggle class to an existing checkbox tag to change its Semantic UI style, and
 * returns the same tag for chaining.
 */
using UIBoilerplate;
using UIBoilerplate.HtmlTags;

namespace UIBoilerplate.Semantic
{
    public static class CheckboxExtensions
    {
        public static HtmlTag Slider(this HtmlTag tag)
        {
            return tag.AddClass("slider");
        }

        public static HtmlTag Toggle(this HtmlTag tag)
        {
            return tag.AddClass("toggle");
        }
    }
}
