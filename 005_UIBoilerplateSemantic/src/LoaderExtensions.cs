/*
 * Builds a loading overlay: an active dimmer div holding a loader div whose text is the given
 * caption.
 */
using System.Web.Mvc;
using UIBoilerplate.HtmlTags;

namespace UIBoilerplate.Semantic
{
    public static class LoaderExtensions
    {
        public static HtmlTag Loader(this HtmlHelper helper, string text)
        {
            HtmlTag loader = new HtmlTag("div").AddClasses(new[] {
                    "ui", 
                    "active",
                    "dimmer"});

            // The loader div is a child of the dimmer, and the caption is set with Text rather
            // than appended as HTML.
            return loader.Append(new HtmlTag("div")
                .AddClasses(new[] { "ui", "loader" })
                .Text(text));
        }
    }
}
