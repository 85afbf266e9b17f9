/*
 * Produces i elements with a country code class followed by flag, which Semantic UI draws as a
 * flag icon; TurkeyFlag and USFlag fix the code to tr and us.
 */
using System.Web.Mvc;
using UIBoilerplate;
using UIBoilerplate.HtmlTags;

namespace UIBoilerplate.Semantic
{
    public static class FlagExtensions
    {
        public static HtmlTag Flag(this HtmlHelper helper, string code=null)
        {
            return new HtmlTag("i").AddClass(code).AddClass("flag");
        }

        public static HtmlTag TurkeyFlag(this HtmlHelper helper)
        {
            return new HtmlTag("i").AddClass("tr").AddClass("flag");
        }

        public static HtmlTag USFlag(this HtmlHelper helper)
        {
            return new HtmlTag("i").AddClass("us").AddClass("flag");
        }
    }
}
