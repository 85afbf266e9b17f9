/*
 * Gives numeric input tags an input mask: an integer alias for integer properties, and otherwise a
 * decimal alias with comma grouping.
 */
using UIBoilerplate.HtmlTags;
using UIBoilerplate.HtmlTags.Conventions;
using UIBoilerplate.HtmlTags.Conventions.Elements;
using UIBoilerplate.HtmlTags.Reflection;

namespace UIBoilerplate.Semantic.HtmlTags
{
  public class AddNumericModifier : IElementModifier
	{
		public bool Matches(ElementRequest token)
		{
			return token.Accessor.IsNumeric();
		}

		public void Modify(ElementRequest request)
		{
			var isInt = request.Accessor.IsInteger();
			HtmlTag tag = request.CurrentTag;

			// An existing mask is kept, such as one set by AddDataTypeModifier when that modifier
			// has already run.
			if(!tag.IsInputElement() || tag.HasAttr("data-inputmask"))
				return;

			tag.Attr("data-inputmask", isInt ? "'alias': 'integer'" : "'alias': 'decimal','groupSeparator': ',', 'autoGroup': true");
		}
	}
}
