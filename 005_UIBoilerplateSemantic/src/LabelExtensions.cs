/*
 * Adds an HtmlHelper extension that builds an image label as one anchor tag with the classes ui,
 * the given color, image and label.
 */
using System.Linq;
using System.Web.Mvc;
using System.Linq.Expressions;
using UIBoilerplate.HtmlTags;

namespace UIBoilerplate.Semantic
{
    public static class LabelExtensions
    {
        public static HtmlTag Label(this HtmlHelper helper, string label, string detail, string Color = null, string src = null)
        {
            // The img is written without a closing tag and takes src as given, and the detail text
            // sits in its own div inside the anchor.
            return new HtmlTag("a")
                .AddClasses("ui", Color, "image", "label")
                .Append(new HtmlTag("img")
                .NoClosingTag()
                .Attr("src", src))
                .Text(label)
                .Append(new HtmlTag("div")
                .AddClass("detail")
                .Text(detail));
        }
    }
}
