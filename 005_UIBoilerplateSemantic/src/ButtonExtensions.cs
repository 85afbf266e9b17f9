/*
 * Builds Semantic UI button markup as div tags from an HtmlHelper. Each method returns a new
 * HtmlTag that callers can keep chaining modifiers on, and CancelSaveButton reuses Button to
 * compose a grouped pair.
 */
using System.Web.Mvc;
using UIBoilerplate;
using UIBoilerplate.HtmlTags;

namespace UIBoilerplate.Semantic
{
    public static class ButtonExtensions
    {
        public static HtmlTag Button(this HtmlHelper helper, string text)
        {
            return new HtmlTag("div").AddClasses("ui", "button").Text(text);
        }

        public static HtmlTag ButtonGroup(this HtmlHelper helper)
        {
            return new HtmlTag("div").AddClasses("ui", "buttons");
        }

        public static HtmlTag IconButton(this HtmlHelper helper, string iconClass, string text = null)
        {
            return new HtmlTag("div").AddClasses("ui", "icon", "button").Append(new HtmlTag("i").AddClass(iconClass).AddClass("icon")).Text(text);
        }

        public static HtmlTag CancelSaveButton(this HtmlHelper helper)
        {
            // Two buttons are separated by an or div inside a buttons group, and the ids cancel
            // and save let scripts find each one.
            return new HtmlTag("div").AddClasses("ui", "buttons")
                .Append(helper.Button("Cancel").Id("cancel"))
                .Append(new HtmlTag("div").AddClass("or"))
                .Append(helper.Button("Save").Id("save"));
        }
    }
}
