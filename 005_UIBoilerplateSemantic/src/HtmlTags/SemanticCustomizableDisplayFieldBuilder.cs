/*
 * Builds the wrapping field div for a display-mode field and applies per-field customization from
 * the metadata store. Fields marked required through UIDefaultsAttribute, or marked
 * NotCustomizable, skip customization. Users with write access get the stored settings applied,
 * created on first use, plus a settings link for toggling visibility. Other users have the field
 * left out of the output when its stored metadata says hidden.
 */
using UIBoilerplate.Attributes;
using UIBoilerplate.HtmlTags;
using UIBoilerplate.HtmlTags.Conventions;
using UIBoilerplate.HtmlTags.Conventions.Elements;
using UIBoilerplate.HtmlTags.Reflection;
using UIBoilerplate.HtmlTags.Security;

namespace UIBoilerplate.Semantic.HtmlTags
{
	public class SemanticCustomizableDisplayFieldBuilder : ElementTagBuilder
	{
		public override bool Matches(ElementRequest subject)
		{
			return true;
		}

		public override HtmlTag Build(ElementRequest request)
		{
			var div = new HtmlTag("div").AddClass("field").AddClass("inline");

			var uidefaults = request.Accessor.GetAttribute<UIDefaultsAttribute>();
			var required = uidefaults == null ? false : uidefaults.Required;
			if(required)
				div.Required();

			// Returning here leaves the store untouched, so such fields never get metadata
			// entries.
			if(required || request.Accessor.HasAttribute<NotCustomizableAttribute>())
				return div;

			AccessRight accessRight = IOC.AccessService.RightsFor(request);

			if(accessRight.Write)
			{
				ICustomizationMetadataStore store = IOC.MetadataStore;
				string key = IOC.CustomizationKeyStrategy.GetKey(request.Accessor);

				var metadataStoreContainsKey = store.Exists(key);
				CustomizationMetadata metadata;

				if(metadataStoreContainsKey)
				{
					metadata = store.Get(key);
				}
				else
				{
					// The first render by a user with write access registers default metadata
					// under the key, so later lookups find it.
					metadata = new CustomizationMetadata { Key = key };
					store.Set(key, metadata);
				}

				if(metadata.Required)
				{
					div.AddClass("required");
				}

				if(metadata.Hidden)
				{
					// Hidden fields stay in the output for users with write access, marked
					// disabled rather than removed.
					div.Disabled();
				}

				var settingsLink = new HtmlTag("a")
					.BooleanAttr("customizablehidden")
					.Attr("href", "#")
					.Data("key", metadata.Key)
					.Data("hidden", metadata.Hidden)
					.Append(new LiteralTag(" "))
					.Append(
						new HtmlTag("i")
							.AddClass("setting")
							.AddClass("icon")
					);

				div.Append(settingsLink);
			}
			else
			{
				ICustomizationMetadataStore store = IOC.MetadataStore;
				string key = IOC.CustomizationKeyStrategy.GetKey(request.Accessor);

				var metadataStoreContainsKey = store.Exists(key);

				if(metadataStoreContainsKey)
				{
					CustomizationMetadata metadata = store.Get(key);
					if(metadata.Hidden)
					{
						div.Render(false);
					}
				}
			}
			return div;
		}
	}
}
