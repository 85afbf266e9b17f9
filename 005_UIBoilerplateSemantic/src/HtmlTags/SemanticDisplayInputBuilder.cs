/*
 * Renders a field value as a read-only textbox, showing an enum member's DisplayName instead of
 * its raw name when the member has one.
 */
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using UIBoilerplate.HtmlTags;
using UIBoilerplate.HtmlTags.Conventions;
using UIBoilerplate.HtmlTags.Conventions.Elements;
using UIBoilerplate.HtmlTags.Reflection;

namespace UIBoilerplate.Semantic.HtmlTags
{
	public class SemanticDisplayInputBuilder : IElementBuilder
	{
		public bool Matches(ElementRequest subject)
		{
			return true;
		}

		public HtmlTag Build(ElementRequest request)
		{
			string value = request.StringValue() ?? string.Empty;

			if((request.Accessor.PropertyType.IsEnum || request.Accessor.PropertyType.IsNullableEnum())  && request.RawValue != null)
			{
				var enumType = request.Accessor.PropertyType.IsNullable()
					? request.Accessor.PropertyType.GetInnerTypeFromNullable()
					: request.Accessor.PropertyType;
				// ToString yields the member name for a defined value. For an undefined number or
				// a combined flags value no member matches, member is null, and the plain string
				// value is kept.
				var member = enumType.GetMember(request.RawValue.ToString()).FirstOrDefault();
				if(member != null && member.HasAttribute<DisplayNameAttribute>())
				{
					value = member.GetAttribute<DisplayNameAttribute>().DisplayName;
				}
			}

			return new TextboxTag(request.ElementId, value).Attr("readonly", "");
		}
	}

}
