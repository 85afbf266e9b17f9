using System.Text;

namespace UIBoilerplate.HtmlTags.Conventions.Elements.Builders
{
    public static class DefaultLabelBuilder
    {
        /// <summary>
        /// Puts a space where a lower-case letter meets an upper-case one and where letters and digits
        /// meet, and turns underscores into spaces: "PostCode2B" gives "Post Code 2 B".
        /// </summary>
        public static string BreakUpCamelCase(string fieldName)
        {
            var text = new StringBuilder();
            for (var i = 0; i < fieldName.Length; i++)
            {
                char previous = i > 0 ? fieldName[i - 1] : ' ', current = fieldName[i];
                if ((char.IsLower(previous) && char.IsUpper(current))
                    || (char.IsDigit(previous) && char.IsLetter(current))
                    || (char.IsLetter(previous) && char.IsDigit(current)))
                    text.Append(' ');
                text.Append(current == '_' ? ' ' : current);
            }
            return text.ToString();
        }
    }

    /// <summary>Builds a text input named by the element id and holding the value.</summary>
    public class TextboxBuilder : IElementBuilder
    {
        public HtmlTag Build(ElementRequest request)
        {
            return new TextboxTag(request.ElementId, request.StringValue());
        }
    }

    /// <summary>Shows the value as the text of a span.</summary>
    public class SpanDisplayBuilder : IElementBuilder
    {
        public HtmlTag Build(ElementRequest request)
        {
            return new HtmlTag("span").Text(request.StringValue());
        }
    }
}
