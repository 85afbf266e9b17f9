/*
 * Builds a group of Semantic UI radio buttons, one per enum member, for any property that carries
 * RadioGroupAttribute. The markup matches the radio group of SemanticEnumModifier: a ui form
 * container, inline or grouped fields by member count, and each radio submitting the member's
 * integer value under the element id.
 */
using System;
using System.ComponentModel;
using System.Linq;
using UIBoilerplate.Attributes;
using UIBoilerplate.HtmlTags;
using UIBoilerplate.HtmlTags.Conventions;
using UIBoilerplate.HtmlTags.Conventions.Elements;
using UIBoilerplate.HtmlTags.Conventions.Elements.Builders;
using UIBoilerplate.HtmlTags.Reflection;

namespace UIBoilerplate.Semantic.HtmlTags
{
	[Description("Builds an html checkbox for a boolean value")]
	public class SemanticRadioGroupBuilder : ElementTagBuilder
	{
		public override bool Matches(ElementRequest subject)
		{
			// Only the attribute is checked. The property type must still be an enum or nullable
			// enum, or else Enum.GetValues throws.
			return subject.Accessor.HasAttribute<RadioGroupAttribute>();
		}

		public override HtmlTag Build(ElementRequest request)
		{
			var container = new HtmlTag("div").AddClasses("ui", "form");

			// Enum.GetValues needs an enum type, so a nullable enum property uses its underlying
			// enum type.
			Array enums = Enum.GetValues(Nullable.GetUnderlyingType(request.Accessor.PropertyType) ?? request.Accessor.PropertyType);

			var radioGroup = new HtmlTag("div", t =>
			{
				t.AddClasses(enums.Length < 3 ? "inline" : "grouped", "fields");
			});

			object value = request.RawValue;
			foreach(var item in enums)
			{
				var member = item.GetType().GetMember(item.ToString()).First();

				var displayNameAttribute = member.GetAttribute<DisplayNameAttribute>();

				var displayNameOfEnum = displayNameAttribute != null ? displayNameAttribute.DisplayName : DefaultLabelBuilder.BreakUpCamelCase(item.ToString());
				// For example, with a raw value of Status.Closed only the Closed radio is checked,
				// and a null raw value checks none. The (int) cast needs an int-based enum.
				var radioTag = new HtmlTag("div").AddClass("field").Append(new SemanticRadioTag(request.ElementId, displayNameOfEnum, ((int)item).ToString(), Equals(item, value)));
				radioGroup.Append(radioTag);
			}

			container.Append(radioGroup);

			return container;
		}
	}
}
