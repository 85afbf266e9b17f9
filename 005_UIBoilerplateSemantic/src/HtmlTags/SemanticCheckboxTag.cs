/*
 * Builds a Semantic UI checkbox div holding a checkbox input with value true, a hidden input of
 * the same name with value false, and a label.
 */
using UIBoilerplate.HtmlTags;

namespace UIBoilerplate.Semantic.HtmlTags
{
    public class SemanticCheckboxTag : HtmlTag
    {
        public CheckboxTag Tag { get; private set; }

        public SemanticCheckboxTag(string name, string labelText, bool isChecked)
            : base("div")
        {
            this.AddClasses("ui", isChecked ? "checked" : "", "checkbox");

            Tag = new CheckboxTag(isChecked);
            Tag.Name(name);

            if (isChecked)
                Tag.Attr("checked", "checked");

            Tag.Value("true");
            Append(Tag);
            // This is the usual MVC pairing: an unchecked box posts only false, and a checked one
            // posts true and false, which the model binder reads as true.
            Append(new HiddenTag().Name(name).Value("false"));

            Append(new HtmlTag("label").Attr("for", name).Text("&nbsp;").UnEncoded());
        }
    }
}
