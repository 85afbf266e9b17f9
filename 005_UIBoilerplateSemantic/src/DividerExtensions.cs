/*
 * Returns a new div with the ui and divider classes, the Semantic UI separator.
 */
using System.Web.Mvc;
using UIBoilerplate;
using UIBoilerplate.HtmlTags;

namespace UIBoilerplate.Semantic
{
    public static class DividerExtensions
    {
        public static HtmlTag Divider(this HtmlHelper helper)
        {
            return new HtmlTag("div").AddClasses("ui", "divider");
        }
    }
}
