/*
 * Adds client-side input hints to a tag based on the DataTypeAttribute on its property. Phone,
 * currency, email and url types get an input mask alias, Password sets the password input type,
 * and MultilineText turns the tag into a textarea. Only tags that are inputs or already carry a
 * data-inputmask are changed.
 */
using System.ComponentModel.DataAnnotations;
using UIBoilerplate.HtmlTags;
using UIBoilerplate.HtmlTags.Conventions;
using UIBoilerplate.HtmlTags.Conventions.Elements;
using UIBoilerplate.HtmlTags.Reflection;

namespace UIBoilerplate.Semantic.HtmlTags
{
  public class AddDataTypeModifier : IElementModifier
	{
		public bool Matches(ElementRequest token)
		{
			return token.Accessor.HasAttribute<DataTypeAttribute>();
		}

		public void Modify(ElementRequest request)
		{
			HtmlTag tag = request.CurrentTag;

			if(!tag.IsInputElement() && !tag.HasAttr("data-inputmask"))
				return;

			var dataType = request.Accessor.GetAttribute<DataTypeAttribute>();

			switch(dataType.DataType)
			{
				case DataType.PhoneNumber:
					tag.Attr("data-inputmask", "'alias': 'phone'");
				break;
				case DataType.Currency:
					tag.Attr("data-inputmask", "'alias': 'currency'");
				break;
				case DataType.MultilineText:
					// Moves the current value attribute into the element's text and clears it,
					// because a textarea shows its content as text rather than as a value.
					tag.TagName("textarea");
					tag.Text(tag.Attr("value"));
					tag.Attr("value", null);
				break;
				case DataType.EmailAddress:
					tag.Attr("data-inputmask", "'alias': 'email'");
				break;
				case DataType.Password:
					tag.Attr("type", "password");
				break;
				case DataType.Url:
					tag.Attr("data-inputmask", "'alias': 'url'");
				break;
			}
		}
	}
}
