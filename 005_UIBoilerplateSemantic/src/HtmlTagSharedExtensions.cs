/*
 * Chainable modifiers that add Semantic UI state, colour, size and layout classes to an existing
 * HtmlTag and return that same tag, so several can be stacked in one expression. Most add a single
 * fixed class. Align, Color and Size add lowercased enum member names. MakeLoaderDimmer, Loading,
 * PrependAnchor and Icon add child or neighbouring tags, and they depend on the tag's current
 * state.
 */
using System;
using System.Linq.Expressions;
using System.Web.Mvc;
using UIBoilerplate.Attributes;
using UIBoilerplate.HtmlTags;
using System.Linq;


namespace UIBoilerplate.Semantic
{
    public static class HtmlTagSharedExtensions
    {
        public static HtmlTag Primary(this HtmlTag tag)
        {
            return tag.AddClass("primary");
        }

        public static HtmlTag Secondary(this HtmlTag tag)
        {
            return tag.AddClass("secondary");
        }

        public static HtmlTag Basic(this HtmlTag tag)
        {
            return tag.AddClass("basic");
        }

        public static HtmlTag Positive(this HtmlTag tag)
        {
            return tag.AddClass("positive");
        }

        public static HtmlTag Negative(this HtmlTag tag)
        {
            return tag.AddClass("negative");
        }

        public static HtmlTag Hidden(this HtmlTag tag)
        {
            return tag.AddClass("hidden");
        }

        public static HtmlTag Info(this HtmlTag tag)
        {
            return tag.AddClass("info");
        }

        public static HtmlTag Warning(this HtmlTag tag)
        {
            return tag.AddClass("warning");
        }

        public static HtmlTag Success(this HtmlTag tag)
        {
            return tag.AddClass("success");
        }

        public static HtmlTag Horizontal(this HtmlTag tag)
        {
            return tag.AddClass("horizontal");
        }

        public static HtmlTag Vertical(this HtmlTag tag)
        {
            return tag.AddClass("vertical");
        }

        public static HtmlTag Circular(this HtmlTag tag)
        {
            return tag.AddClass("circular");
        }

        public static HtmlTag Required(this HtmlTag tag)
        {
            return tag.AddClass("required");
        }

        public static HtmlTag Inline(this HtmlTag tag)
        {
            return tag.AddClass("inline");
        }

        public static HtmlTag Align(this HtmlTag tag, params Align[] aligns)
        {
            // Each alignment becomes its own lowercased class, and a call with no arguments adds
            // none.
            return tag.AddClasses(from i in aligns select i.ToString().ToLower());
        }

        public static HtmlTag MakeLoaderDimmer(this HtmlTag tag, string text = "")
        {
            // Tags that are not block elements are returned untouched; block elements get an
            // appended active dimmer holding a text loader, whose text is empty by default.
            if (!tag.IsBlockElement()) return tag;

            return tag.Append(new DivTag().AddClasses("ui", "active", "dimmer").Append(new DivTag().AddClasses("ui", "text", "loader").Text(text)));
        }

        public static HtmlTag Color(this HtmlTag tag, Color color)
        {
            return tag.AddClass(color.ToString().ToLower());
        }

        public static HtmlTag Inverted(this HtmlTag tag)
        {
            return tag.AddClass("inverted");
        }

        public static HtmlTag Size(this HtmlTag tag, Size size)
        {
            return tag.AddClass(size.ToString().ToLower());
        }

        public static HtmlTag Fluid(this HtmlTag tag)
        {
            return tag.AddClass("fluid");
        }

        public static HtmlTag Focus(this HtmlTag tag)
        {
            return tag.AddClass("focus");
        }

        public static HtmlTag Loading(this HtmlTag tag)
        {
            // Only tags that already carry the icon class are changed, so call this after that
            // class is present; they get loading plus a search icon child.
            if (!tag.HasClass("icon")) return tag;

            return tag.AddClass("loading").Append(new HtmlTag("i").AddClass("search icon"));
        }

        public static HtmlTag Disabled(this HtmlTag tag)
        {
            return tag.AddClass("disabled");
        }

        public static HtmlTag Active(this HtmlTag tag)
        {
            return tag.AddClass("active");
        }

        public static HtmlTag Error(this HtmlTag tag)
        {
            return tag.AddClass("error");
        }

        public static HtmlTag PrependAnchor(this HtmlTag tag)
        {
            // Returns a new anchor linked to the given tag through Next, with href pointing at the
            // tag's id, so the id must be set before this call.
            return new HtmlTag("a") { Next = tag }.Attr("href", "#" + tag.Id());
        }

        public static HtmlTag Icon(this HtmlTag tag, string glyphName)
        {
            var iTag = new HtmlTag("i").AddClass(glyphName).AddClass("icon");
            var literalTag = new LiteralTag(" ");
            // InsertFirst puts each tag at the front, so inserting the space before the icon
            // leaves the order icon, space, then the existing children.
            tag.InsertFirst(literalTag);
            tag.InsertFirst(iTag);

            return tag;
        }
    }
}
