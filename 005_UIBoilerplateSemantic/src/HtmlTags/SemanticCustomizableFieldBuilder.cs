/*
 * Builds the wrapping field div for an editable field. For users with write access it applies
 * stored customization and adds a settings link. Required or NotCustomizable fields return the
 * bare div, and without write access the stored metadata is not read at all.
 */
using UIBoilerplate.Attributes;
using UIBoilerplate.HtmlTags;
using UIBoilerplate.HtmlTags.Conventions;
using UIBoilerplate.HtmlTags.Conventions.Elements;
using UIBoilerplate.HtmlTags.Reflection;
using UIBoilerplate.HtmlTags.Security;

namespace UIBoilerplate.Semantic.HtmlTags
{
	public class SemanticCustomizableFieldBuilder : ElementTagBuilder
	{
		public override bool Matches(ElementRequest subject)
		{
			return true;
		}

		public override HtmlTag Build(ElementRequest request)
		{
			var div = new HtmlTag("div").AddClass("field");

			UIDefaultsAttribute uidefaults = request.Accessor.GetAttribute<UIDefaultsAttribute>();
			var required = uidefaults != null && uidefaults.Required;
			if(required)
				div.Required();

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
					// A missing entry is created with default values and saved, so each
					// customizable field gets an entry the first time a user with write access
					// renders it.
					metadata = new CustomizationMetadata { Key = key };
					store.Set(key, metadata);
				}

				if(metadata.Required)
				{
					div.AddClass("required");
				}

				if(metadata.Hidden)
				{
					div.Disabled();
				}

				// Unlike the display variant, this link also carries the required flag and uses
				// the customizable attribute.
				var settingsLink = new HtmlTag("a")
					.BooleanAttr("customizable")
					.Attr("href", "#")
					.Data("key", metadata.Key)
					.Data("required", metadata.Required)
					.Data("hidden", metadata.Hidden)
					.Append(new LiteralTag(" "))
					.Append(
						new HtmlTag("i")
							.AddClass("setting")
							.AddClass("icon")
					);

				div.Append(settingsLink);
			}

			return div;
		}
	}
}
