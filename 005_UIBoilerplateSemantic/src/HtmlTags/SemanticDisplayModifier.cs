/*
 * Adjusts an already built display tag. Enum values with a DisplayNameAttribute get that name as
 * the tag's text, and the tag is hidden when the stored customization metadata marks the field
 * hidden. Both steps run independently on every request.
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
  public class SemanticDisplayModifier : IElementModifier
	{
		public bool Matches(ElementRequest token)
		{
			return true;
		}

		public void Modify(ElementRequest request)
		{
			if((request.Accessor.PropertyType.IsEnum || request.Accessor.PropertyType.IsNullableEnum()) && request.RawValue != null)
			{
				var enumType = request.Accessor.PropertyType.IsNullable()
					 ? request.Accessor.PropertyType.GetInnerTypeFromNullable()
					 : request.Accessor.PropertyType;
				// A null member, which comes from an undefined or combined value, leaves the tag
				// text unchanged.
				var member = enumType.GetMember(request.RawValue.ToString()).FirstOrDefault();
				if(member != null && member.HasAttribute<DisplayNameAttribute>())
				{
					request.CurrentTag.Text(member.GetAttribute<DisplayNameAttribute>().DisplayName);
				}
			}

			ICustomizationMetadataStore store = IOC.MetadataStore;
			string key = IOC.CustomizationKeyStrategy.GetKey(request.Accessor);

			var metadataStoreContainsKey = store.Exists(key);
			// Without a metadata entry the tag keeps its visibility, and nothing is written to the
			// store.
			if(metadataStoreContainsKey)
			{
				CustomizationMetadata metadata = store.Get(key);
				if(metadata.Hidden)
				{
					request.CurrentTag.Hide();
				}
			}
		}
	}
}
