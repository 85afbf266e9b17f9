/*
 * Builds a radio input, and a Semantic UI style wrapper that pairs that input with a label for use
 * in radio groups.
 */
using UIBoilerplate.HtmlTags;

namespace UIBoilerplate.Semantic.HtmlTags
{
  public class RadioCheckboxTag : HtmlTag
	{
		public RadioCheckboxTag(bool isChecked)
		: base("input")
		{
			Attr("type", "radio");

			if(isChecked)
			{
				Attr("checked", "true");
			}
		}
	}
	public class SemanticRadioTag : HtmlTag
	{
		public RadioCheckboxTag Tag { get; private set; }
		public SemanticRadioTag(string name, string labelText, string value, bool isChecked)
		  : base("div")
		{
			AddClasses("ui", isChecked ? "checked" : "", "radio", "checkbox");
			Tag = new RadioCheckboxTag(isChecked);
			Tag.Name(name);
			if(isChecked)
			{
				Tag.Attr("checked", "checked");
			}
			Tag.Value(value);

			Append(Tag);

			// The label's for attribute points at the group name, which every radio of the group
			// shares, rather than at an element id.
			Append(new HtmlTag("label").Attr("for", name).Text(labelText));
		}
	}
}
