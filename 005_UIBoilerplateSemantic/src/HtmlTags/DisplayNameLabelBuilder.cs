/*
 * Builds a field's label, taking its text from a DisplayNameAttribute or else from the property
 * name split into words.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using UIBoilerplate.HtmlTags;
using UIBoilerplate.HtmlTags.Conventions;
using UIBoilerplate.HtmlTags.Conventions.Elements;
using UIBoilerplate.HtmlTags.Reflection;

namespace UIBoilerplate.Semantic.HtmlTags
{
	[Description("Builds a <label> element using the accessor name as the text and sets @for to the display id")]
	public class DisplayNameLabelBuilder : IElementBuilder
	{
		public bool Matches(ElementRequest subject)
		{
			return true;
		}

		public HtmlTag Build(ElementRequest request)
		{
			var displayAttr = request.Accessor.InnerProperty.GetAttribute<DisplayNameAttribute>();
			var title = displayAttr != null
				? displayAttr.DisplayName
				: BreakUpCamelCase(request.Accessor.Name);

			return new HtmlTag("label")
				.Attr("for", request.ElementId)
				.Text(title);
		}

		public static string BreakUpCamelCase(string fieldName)
		{
			// Each pattern puts a space between the two captured characters, and underscores
			// become spaces afterwards. For example, FirstName2Line_x becomes First Name 2 Line x.
			// Runs of capitals such as HTMLPage stay unsplit, because the first pattern needs a
			// lowercase letter before the capital.
			var regexes = new[]
			{
			  "([a-z])([A-Z])",
			  "([0-9])([a-zA-Z])",
			  "([a-zA-Z])([0-9])"
			};

			var name = regexes.Aggregate(fieldName, (current, pattern) =>
					Regex.Replace(current, pattern, "$1 $2", RegexOptions.IgnorePatternWhitespace));

			return name.Replace('_', ' ');
		}
	}
}
