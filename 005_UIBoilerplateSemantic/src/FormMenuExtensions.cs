/*
 * Renders section headings for forms: the FormMenu methods emit an h2 ui header and the
 * FormMenuItem methods emit an h4. The For overloads take a model property expression and use its
 * MVC display name when no text is passed.
 */
using System.Linq.Expressions;
using System.Web.Mvc;
using System;
using UIBoilerplate;
using UIBoilerplate.HtmlTags;

namespace UIBoilerplate.Semantic
{
    public static class FormMenuExtensions
    {
        /// <summary>
        /// &lt;h2 class="ui header"</summary>
        public static HtmlTag FormMenu(this HtmlHelper helper, string text)
        {
            return new HtmlTag("h2").AddClasses("ui", "header").Text(text);
        }

        /// <summary>
        /// &lt;h2 class="ui header"</summary>
        public static HtmlTag FormMenuFor<T>(this HtmlHelper<T> helper, Expression<Func<T, object>> expression, string text=null)
        {
            // Only null triggers the fallback: an empty string is kept and gives an empty heading,
            // while null uses DisplayNameFor on the expression.
            var header= text ?? helper.DisplayNameFor(expression).ToString();
            return new HtmlTag("h2").AddClasses("ui", "header").Text(header);
        }

        /// <summary>
        /// &lt;h4 class="ui header"</summary>
        public static HtmlTag FormMenuItem(this HtmlHelper helper, string text)
        {
            return new HtmlTag("h4").AddClasses("ui", "header").Text(text);
        }

        /// <summary>
        /// &lt;h4 class="ui header"</summary>
        public static HtmlTag FormMenuItemFor<T>(this HtmlHelper<T> helper, Expression<Func<T, object>> expression, string text = null)
        {
            var header = text ?? helper.DisplayNameFor(expression).ToString();
            return new HtmlTag("h4").AddClasses("ui", "header").Text(header);
        }
    }
}
