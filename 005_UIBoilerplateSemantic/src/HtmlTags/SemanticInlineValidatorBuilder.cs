/*
 * Builds a red pointing label for a field's validation message, linked to the field by its element
 * id in the valmsg-for data value.
 */
using UIBoilerplate.HtmlTags;
using UIBoilerplate.HtmlTags.Conventions;
using UIBoilerplate.HtmlTags.Conventions.Elements;

namespace UIBoilerplate.Semantic.HtmlTags
{
	public class SemanticInlineValidatorBuilder : IElementBuilder
	{
		public HtmlTag Build(ElementRequest request)
		{
			return new HtmlTag("div").AddClass("ui pointing red basic label").Data("valmsg-for", request.ElementId);
		}
	}
}
