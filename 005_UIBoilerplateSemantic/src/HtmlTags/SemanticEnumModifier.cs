/*
 * Replaces the tag of any enum or nullable enum property with a Semantic UI selector built from
 * the enum's values. A RadioGroupAttribute on the inner property selects a radio group; otherwise
 * a dropdown is built whose hidden input carries the selected value as an integer. Both forms
 * label each member with its DisplayName, or else its name split into words, and submit the
 * member's integer value.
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
	public class SemanticEnumModifier : IElementModifier
	{
		public bool Matches(ElementRequest token)
		{
			return token.Accessor.PropertyType.IsEnum || token.Accessor.PropertyType.IsNullableEnum();
		}

		public void Modify(ElementRequest request)
		{
			var useRadio = request.Accessor.InnerProperty.HasAttribute<RadioGroupAttribute>();

			HtmlTag tag = useRadio ? RadioGroup(request) : Dropdown(request);
			request.ReplaceTag(tag);
		}

		private HtmlTag Dropdown(ElementRequest request)
		{
			var div = (new HtmlTag("div")).AddClass("enumDropdown");

			var dropdown = new HtmlTag("div")
			  .AddClasses("ui", "fluid", "selection", "dropdown")
			  .Name(request.ElementId);

		  var value = request.RawValue;

			// The hidden input named after the element id holds the submitted value. When the raw
			// value is null, that input gets no value attribute.
			dropdown.Append(value == null
				? new HiddenTag().Name(request.ElementId)
				: new HiddenTag().Name(request.ElementId).Value(request.Value<int>().ToString()));

			dropdown.Append(new HiddenTag().Name("tags").Value("1"));// used to enable tags
			dropdown.Append(new HtmlTag("i").AddClasses("dropdown", "icon"));
			dropdown.Append(new HtmlTag("i").AddClasses("remove", "icon"));
			dropdown.Append(new HtmlTag("div").AddClasses("default", "text"));

			var menu = new HtmlTag("div").AddClass("menu");
			var enumType = request.Accessor.PropertyType.IsNullable() ? request.Accessor.PropertyType.GetInnerTypeFromNullable() : request.Accessor.PropertyType;
			Array enums = Enum.GetValues(enumType);

			// The outer div's text data holds the current value's label. For example, NotSpecified
			// without a DisplayName gives Not Specified. An undefined value finds no member and
			// sets no text.
			if(value != null)
			{
				var member = enumType.GetMember(value.ToString()).FirstOrDefault();
				if(member != null && member.HasAttribute<DisplayNameAttribute>())
				{
					div.Data("text", member.GetAttribute<DisplayNameAttribute>().DisplayName);
				}
				else if(member != null)
				{
					div.Data("text", DefaultLabelBuilder.BreakUpCamelCase(value.ToString()));
				}
			}

			foreach(var item in enums)
			{
				// Values from Enum.GetValues are defined, so their ToString names an existing
				// member and First finds it.
				var member = item.GetType().GetMember(item.ToString()).First();

				var displayNameAttribute = member.GetAttribute<DisplayNameAttribute>();

				var displayNameOfEnum = displayNameAttribute != null ? displayNameAttribute.DisplayName : DefaultLabelBuilder.BreakUpCamelCase(item.ToString());

				// The (int) unboxing requires the enum's underlying type to be int; any other
				// underlying type throws InvalidCastException.
				var itemDiv = new HtmlTag("div")
				  .AddClass("item")
				  .Data("value", ((int) item).ToString());

				// prepends the icon markup
				var iconAttr = member.GetAttribute<IconAttribute>();
				// When an IconAttribute names an icon, an i element classed with that name plus
				// flag or icon is rendered to markup and placed before the label text.
				var iconName = iconAttr != null ? iconAttr.Name : null;
				if(iconName != null)
				{
					var icon = new HtmlTag("i")
						.AddClass(iconName)
						.AddClass(iconAttr.IsFlag ? "flag" : "icon")
						.Append(new LiteralTag(" "))
						.ToHtmlString();
					displayNameOfEnum = icon + displayNameOfEnum;
				}

			  itemDiv.AppendHtml(displayNameOfEnum);
			  menu.Append(itemDiv);
			}

			dropdown.Append(menu);

			div.Append(dropdown);

			return div;
		}

		private HtmlTag RadioGroup(ElementRequest request)
		{
			var container = new HtmlTag("div").AddClasses("ui", "form");

			var enumType = request.Accessor.PropertyType.IsNullable() ? request.Accessor.PropertyType.GetInnerTypeFromNullable() : request.Accessor.PropertyType;
			Array enums = Enum.GetValues(enumType);

			var radioGroup = new HtmlTag("div", tag => {
				// Fewer than three members lay out inline, as with a two-member enum; three or
				// more use the grouped class.
				tag.AddClasses(enums.Length < 3 ? "inline" : "grouped", "fields");
			});

		  var value = request.RawValue;
			foreach(var item in enums)
			{
				var member = item.GetType().GetMember(item.ToString()).First();

				var displayNameAttribute = member.GetAttribute<DisplayNameAttribute>();

				var displayNameOfEnum = displayNameAttribute != null ? displayNameAttribute.DisplayName : DefaultLabelBuilder.BreakUpCamelCase(item.ToString());
				// Equals on the boxed values checks only the radio whose member equals the raw
				// value. A null raw value checks none.
				var radioTag = new HtmlTag("div").AddClass("field").Append(new SemanticRadioTag(request.ElementId, displayNameOfEnum, ((int)item).ToString(), Equals(item, value)));
				radioGroup.Append(radioTag);
			}

			container.Append(radioGroup);

			return container;
		}
	}
}
