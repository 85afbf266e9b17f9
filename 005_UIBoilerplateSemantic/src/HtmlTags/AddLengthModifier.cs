/*
 * Copies the MaximumLength of a StringLengthAttribute on a string property into the maxlength
 * attribute of an input tag. Non-input tags are skipped.
 */
using System.ComponentModel.DataAnnotations;
using UIBoilerplate.HtmlTags;
using UIBoilerplate.HtmlTags.Conventions;
using UIBoilerplate.HtmlTags.Conventions.Elements;
using UIBoilerplate.HtmlTags.Reflection;

namespace UIBoilerplate.Semantic.HtmlTags
{
	public class AddLengthModifier : IElementModifier
	{
		public bool Matches(ElementRequest token)
		{
			return token.Accessor.PropertyType == typeof(string) && token.Accessor.HasAttribute<StringLengthAttribute>();
		}

		public void Modify(ElementRequest request)
		{
			HtmlTag tag = request.CurrentTag;

			if(!tag.IsInputElement())
				return;

			StringLengthAttribute attribute = request.Accessor.GetAttribute<StringLengthAttribute>();

			// For example, [StringLength(50)] yields maxlength="50".
			tag.Attr("maxlength", attribute.MaximumLength);
		}
	}
}
