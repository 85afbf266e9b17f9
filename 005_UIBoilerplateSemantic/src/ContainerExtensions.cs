/*
 * Creates plain container tags and applies Semantic UI width classes. Width checks for the fields
 * class, so add that class before calling Width.
 */
using System.Web.Mvc;
using UIBoilerplate;
using UIBoilerplate.HtmlTags;

namespace UIBoilerplate.Semantic
{
    public static class ContainerExtensions
    {
        public static HtmlTag Tag(this HtmlHelper helper, string tagName)
        {
            // A null tag name falls back to div.
            return new HtmlTag(tagName ?? "div");
        }

        public static HtmlTag Div(this HtmlHelper helper)
        {
            return new HtmlTag("div");
        }

        public static HtmlTag Fields(this HtmlHelper helper)
        {
            return new HtmlTag("div").AddClasses("fields");
        }

        public static HtmlTag Width(this HtmlTag tag, Width width)
        {
            if (width == UIBoilerplate.Semantic.Width.Equal) return tag.AddClass("equal width");

            tag.AddClass(width.ToString().ToLower());
            // A fields container gets only the lowercased width name, while any other element also
            // gets wide after it.
            if (!tag.HasClass("fields"))
                tag.AddClass("wide");

            return tag;
        }
    }
}
