/*
 * Builds HTML elements as a fluent tree: setters change classes, attributes, text and children and
 * return the tag, and Write renders the whole tree into one StringBuilder. Attributes keep
 * insertion order with at most one entry per key, and classes are de-duplicated. A tag's text
 * children are HTML-encoded unless UnEncoded was called on it. Next chains a tag that is rendered
 * right after this one, even when Render(false) hides this tag.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;

namespace UIBoilerplate.HtmlTags
{
    /// <summary>
    /// An element that renders itself as HTML. Text keeps its place among the children; a void or
    /// NoClosingTag element writes its start tag and then its content, with no end tag.
    /// </summary>
    public class HtmlTag : IHtmlString
    {
        /// <summary>
        /// Lookups ignore case, so "INPUT" counts both as void and as an input.
        /// </summary>
        private static readonly HashSet<string> VoidTags = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            { "area", "br", "col", "hr", "img", "input", "link", "meta" };
        private static readonly HashSet<string> BlockTags = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            { "article", "aside", "blockquote", "div", "dl", "fieldset", "footer", "form", "h1", "h2", "h3", "h4", "h5", "h6",
              "header", "nav", "ol", "p", "pre", "section", "table", "ul" };
        private static readonly HashSet<string> InputTags = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            { "input", "select", "textarea" };

        private readonly List<string> _classes = new List<string>();
        /// <summary>
        /// A list rather than a dictionary, so attributes render in the order they were first set;
        /// SetAttr keeps each key unique.
        /// </summary>
        private readonly List<KeyValuePair<string, string>> _attributes = new List<KeyValuePair<string, string>>();
        private readonly List<HtmlTag> _children = new List<HtmlTag>();
        private string _tag;
        private bool _noClosingTag;
        /// <summary>
        /// Render(false) skips this tag and its children but still writes Next.
        /// </summary>
        private bool _render = true;
        private bool _encodeText = true;

        public HtmlTag(string tag)
        {
            _tag = tag;
        }

        public HtmlTag(string tag, Action<HtmlTag> configure) : this(tag)
        {
            configure(this);
        }

        public HtmlTag Next { get; set; }

        public HtmlTag TagName(string tag)
        {
            _tag = tag;
            return this;
        }

        public HtmlTag AddClass(string className)
        {
            return AddClasses(className);
        }

        public HtmlTag AddClasses(params string[] classNames)
        {
            return AddClasses((IEnumerable<string>)classNames);
        }

        public HtmlTag AddClasses(IEnumerable<string> classNames)
        {
            // Each argument may hold several names separated by white space, and null entries are
            // dropped: AddClasses("a b", null, "a") adds a and b once each.
            foreach (var name in classNames.Where(c => c != null).SelectMany(c => c.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)))
            {
                if (!_classes.Contains(name))
                    _classes.Add(name);
            }
            return this;
        }

        public bool HasClass(string className)
        {
            return _classes.Contains(className);
        }

        public HtmlTag Attr(string key, object value)
        {
            // A null value removes the key instead of writing an empty attribute. Bools become
            // lower-case true or false, and other values use the invariant culture.
            if (value != null)
                return SetAttr(key, ValueText(value));
            _attributes.RemoveAll(a => a.Key == key);
            return this;
        }

        public string Attr(string key)
        {
            // Returns null for a missing key, because the default pair has a null value; a boolean
            // attribute returns the same null.
            return _attributes.FirstOrDefault(a => a.Key == key).Value;
        }

        public bool HasAttr(string key)
        {
            return _attributes.Any(a => a.Key == key);
        }

        public HtmlTag BooleanAttr(string key)
        {
            // A null value makes Write emit the key alone, as in disabled.
            return SetAttr(key, null);
        }

        public HtmlTag Data(string key, object value)
        {
            return Attr("data-" + key, value);
        }

        public HtmlTag Id(string id)
        {
            return Attr("id", id);
        }

        public string Id()
        {
            return Attr("id");
        }

        public HtmlTag Name(string name)
        {
            return Attr("name", name);
        }

        public HtmlTag Value(string value)
        {
            return Attr("value", value);
        }

        public HtmlTag AddPlaceholder(string placeholder)
        {
            return Attr("placeholder", placeholder);
        }

        public HtmlTag Hide()
        {
            return Attr("style", "display:none");
        }

        public HtmlTag Render(bool render)
        {
            _render = render;
            return this;
        }

        public HtmlTag NoClosingTag()
        {
            _noClosingTag = true;
            return this;
        }

        public HtmlTag UnEncoded()
        {
            _encodeText = false;
            return this;
        }

        public bool IsInputElement()
        {
            return InputTags.Contains(_tag);
        }

        public bool IsBlockElement()
        {
            return BlockTags.Contains(_tag);
        }

        public HtmlTag Text(string text)
        {
            // Only the first text node is kept and overwritten, so calling Text twice keeps the
            // latest text in the first one's position.
            var node = _children.OfType<TextNode>().FirstOrDefault();
            if (node == null)
                _children.Add(new TextNode(text));
            else
                node.Value = text;
            return this;
        }

        public HtmlTag Append(HtmlTag child)
        {
            _children.Add(child);
            return this;
        }

        public HtmlTag After(HtmlTag next)
        {
            Next = next;
            return this;
        }

        public HtmlTag AppendIf(HtmlTag child, bool condition)
        {
            return condition ? Append(child) : this;
        }

        public HtmlTag AppendHtml(string html)
        {
            return Append(new LiteralTag(html));
        }

        public HtmlTag InsertFirst(HtmlTag child)
        {
            _children.Insert(0, child);
            return this;
        }

        /// <summary>
        /// Returns the wrapper, not this tag, so further chained calls act on the wrapper.
        /// </summary>
        public HtmlTag WrapWith(HtmlTag wrapper)
        {
            return wrapper.Append(this);
        }

        public string ToHtmlString()
        {
            var html = new StringBuilder();
            Write(html);
            return html.ToString();
        }

        public override string ToString()
        {
            return ToHtmlString();
        }

        protected virtual void Write(StringBuilder html)
        {
            if (_render)
            {
                html.Append('<').Append(_tag);
                if (_classes.Count > 0)
                    html.Append(" class=\"").Append(Encode(string.Join(" ", _classes), true)).Append('"');
                foreach (var attribute in _attributes)
                {
                    html.Append(' ').Append(attribute.Key);
                    if (attribute.Value != null)
                        html.Append("=\"").Append(Encode(attribute.Value, true)).Append('"');
                }

                // Void tags close with " />" and still write their children, but get no end tag.
                var isVoid = _noClosingTag || VoidTags.Contains(_tag);
                html.Append(isVoid ? " />" : ">");
                foreach (var child in _children)
                {
                    // Text children are written in place; every other child renders itself,
                    // including its own Next chain.
                    var text = child as TextNode;
                    if (text != null)
                        html.Append(_encodeText ? Encode(text.Value, false) : text.Value);
                    else
                        child.Write(html);
                }
                if (!isVoid)
                    html.Append("</").Append(_tag).Append('>');
            }

            if (Next != null)
                Next.Write(html);
        }

        /// <summary>
        /// Replaces an existing value in place, so an updated attribute keeps its original
        /// position.
        /// </summary>
        private HtmlTag SetAttr(string key, string value)
        {
            var attribute = new KeyValuePair<string, string>(key, value);
            var index = _attributes.FindIndex(a => a.Key == key);
            if (index >= 0)
                _attributes[index] = attribute;
            else
                _attributes.Add(attribute);
            return this;
        }

        private static string ValueText(object value)
        {
            // Example: true gives "true", and 1.5 gives "1.5" whatever the current culture is.
            return value is bool ? ((bool)value ? "true" : "false") : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static string Encode(string value, bool attribute)
        {
            // Null and empty both render as nothing, so Text(null) writes no text.
            if (string.IsNullOrEmpty(value))
                return string.Empty;
            // Ampersands are replaced first so that the entities added afterwards are not encoded
            // twice. Quotes are encoded only inside attributes, so the text a<"b" becomes
            // a&lt;"b".
            var text = value.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
            return attribute ? text.Replace("\"", "&quot;") : text;
        }

        /// <summary>
        /// Holds text in the child list so it keeps its order among the elements; the parent writes
        /// only its Value, never its tag, classes or attributes.
        /// </summary>
        private sealed class TextNode : HtmlTag
        {
            public TextNode(string value) : base(null)
            {
                Value = value;
            }

            /// <summary>
            /// Hides the base Value(string) method; the parent reads this property through a
            /// TextNode reference.
            /// </summary>
            public new string Value { get; set; }
        }
    }
}
