/*
 * Marks input elements with a bare quill attribute; any other tag is returned unchanged.
 */
using UIBoilerplate.HtmlTags;

namespace UIBoilerplate.Semantic
{
    public static class RichTextBoxExtensions
    {
        public static HtmlTag FormatAsRichTextEditor(this HtmlTag tag)
        {
            if (tag.IsInputElement())
                tag.BooleanAttr("quill");

            return tag;
        }
    }
}
