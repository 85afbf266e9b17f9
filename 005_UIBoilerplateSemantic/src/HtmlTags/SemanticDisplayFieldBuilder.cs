/*
 * Builds the field div for a display field and hides it when its stored customization metadata is
 * marked hidden. It reads the store without checking access rights and never adds entries.
 */
using UIBoilerplate.HtmlTags;
using UIBoilerplate.HtmlTags.Conventions;
using UIBoilerplate.HtmlTags.Conventions.Elements;

namespace UIBoilerplate.Semantic.HtmlTags
{
	// see https://github.com/DarthFubuMVC/fubumvc/wiki/HtmlTags
	public class SemanticDisplayFieldBuilder : ElementTagBuilder
	{
		public override bool Matches(ElementRequest subject)
		{
			return true;
		}

		public override HtmlTag Build(ElementRequest request)
		{
			var div = (new HtmlTag("div")).AddClass("field");

			ICustomizationMetadataStore store = IOC.MetadataStore;
			string key = IOC.CustomizationKeyStrategy.GetKey(request.Accessor);

			var metadataStoreContainsKey = store.Exists(key);
			// A field without an entry stays visible.
			if(metadataStoreContainsKey)
			{
				CustomizationMetadata metadata = store.Get(key);
				if(metadata.Hidden)
				{
					div.Hide();
				}
			}

			return div;
		}
	}
}
