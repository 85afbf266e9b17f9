/*
 * Builds a Semantic UI message box: an optional header div followed by a paragraph holding the
 * message.
 */
using System;
using System.Web.Mvc;
using UIBoilerplate;
using UIBoilerplate.HtmlTags;

namespace UIBoilerplate.Semantic
{
    public static class MessageExtensions
    {
        public static HtmlTag Message(this HtmlHelper helper, string message, string title = null)
        {
            // The header is appended only when title is neither null nor empty.
            return new HtmlTag("div").AddClasses("ui", "message")
            .AppendIf(new HtmlTag("div").AddClass("header").Text(title), !String.IsNullOrEmpty(title))
                .Append(new HtmlTag("p").Text(message));
        }
    }
}
