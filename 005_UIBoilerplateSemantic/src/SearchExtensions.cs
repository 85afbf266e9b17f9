/*
 * Builds a Semantic UI search box: a ui loading search div around an icon input div, which holds a
 * prompt input using the search text as placeholder and a search icon.
 */
using System.Web.Mvc;
using UIBoilerplate;
using UIBoilerplate.HtmlTags;

namespace UIBoilerplate.Semantic
{
    public static class SearchExtensions
    {
        public static HtmlTag Search(this HtmlHelper helper, string search, string title = null)
        {
            var tag= new HtmlTag("div").AddClasses("ui", "loading", "search");
            var div= new HtmlTag("div").AddClasses("ui", "icon", "input");

            return tag.Append(div.Append(new HtmlTag("input").AddClass("prompt").AddPlaceholder(search)).Append(new HtmlTag("i").AddClasses("search", "icon")));
        }
    }
}
