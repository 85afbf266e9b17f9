using System.Text;

namespace UIBoilerplate.HtmlTags
{
    public class DivTag : HtmlTag
    {
        public DivTag() : base("div")
        {
        }
    }

    public class SpanTag : HtmlTag
    {
        public SpanTag() : base("span")
        {
        }
    }

    public class TableTag : HtmlTag
    {
        public TableTag() : base("table")
        {
        }
    }

    public class HiddenTag : HtmlTag
    {
        public HiddenTag() : base("input")
        {
            Attr("type", "hidden");
        }
    }

    public class CheckboxTag : HtmlTag
    {
        public CheckboxTag(bool isChecked) : base("input")
        {
            Attr("type", "checkbox");
            // An unchecked box gets no checked attribute at all.
            if (isChecked)
                Attr("checked", "true");
        }
    }

    public class TextboxTag : HtmlTag
    {
        public TextboxTag(string name, string value) : base("input")
        {
            Attr("type", "text").Name(name).Value(value);
        }
    }

    /// <summary>Writes its markup as given.</summary>
    public class LiteralTag : HtmlTag
    {
        private readonly string _html;

        /// <summary>
        /// Passes no tag name. Write below emits _html in place of an element.
        /// </summary>
        public LiteralTag(string html) : base(null)
        {
            _html = html;
        }

        protected override void Write(StringBuilder html)
        {
            // Appended exactly as given with no encoding, so _html must already be the markup
            // wanted.
            html.Append(_html);
        }
    }

    /// <summary>Writes nothing.</summary>
    public class NoTag : HtmlTag
    {
        public NoTag() : base(null)
        {
        }

        /// <summary>
        /// Left empty so this tag adds nothing to the output.
        /// </summary>
        protected override void Write(StringBuilder html)
        {
        }
    }
}
