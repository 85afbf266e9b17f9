/*
 * Builds the field div for an input field. It marks the field required from UIDefaultsAttribute or
 * from stored metadata, and hides it when stored metadata says hidden. Unlike the customizable
 * builders, it checks no access rights, adds no settings link and never creates store entries.
 */
using UIBoilerplate.Attributes;
using UIBoilerplate.HtmlTags;
using UIBoilerplate.HtmlTags.Conventions;
using UIBoilerplate.HtmlTags.Conventions.Elements;
using UIBoilerplate.HtmlTags.Reflection;

namespace UIBoilerplate.Semantic.HtmlTags
{
	// see https://github.com/DarthFubuMVC/fubumvc/wiki/HtmlTags
	public class SemanticInputFieldBuilder : ElementTagBuilder
	{
		public override bool Matches(ElementRequest subject)
		{
			return true;
		}

		public override HtmlTag Build(ElementRequest request)
		{
			var div = new HtmlTag("div").AddClass("field");

			UIDefaultsAttribute uidefaults = request.Accessor.GetAttribute<UIDefaultsAttribute>();
			// A missing UIDefaultsAttribute counts as not required.
			if(uidefaults != null && uidefaults.Required)
				div.Required();

			ICustomizationMetadataStore store = IOC.MetadataStore;
			string key = IOC.CustomizationKeyStrategy.GetKey(request.Accessor);

			var metadataStoreContainsKey = store.Exists(key);
			if(metadataStoreContainsKey)
			{
				CustomizationMetadata metadata = store.Get(key);
				if(metadata.Required)
				{
					div.AddClass("required");
				}

				if(metadata.Hidden)
				{
					div.Hide();
				}
			}

			return div;
		}
	}
}
