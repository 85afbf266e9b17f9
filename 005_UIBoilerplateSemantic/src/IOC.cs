/*
 * Static shortcuts that fetch framework services from the current MVC dependency resolver. Each
 * property reads DependencyResolver.Current on every access and caches nothing, so it reflects
 * whichever resolver is set at the moment it is read.
 */
using System.Web.Mvc;
using UIBoilerplate.HtmlTags.Conventions;
using UIBoilerplate.HtmlTags.Security;

namespace UIBoilerplate.Semantic
{
    public class IOC
    {
        public static IFieldAccessService AccessService => DependencyResolver.Current.GetService<IFieldAccessService>();

        public static ICustomizationMetadataStore MetadataStore => DependencyResolver.Current.GetService<ICustomizationMetadataStore>();

        public static IRenderModeService RenderModeService => DependencyResolver.Current.GetService<IRenderModeService>();

        public static IModelStateCustomHandler ModelStateCustomHandler => DependencyResolver.Current.GetService<IModelStateCustomHandler>();

        public static ICustomizationKeyStrategy CustomizationKeyStrategy => DependencyResolver.Current.GetService<ICustomizationKeyStrategy>();

        public static HtmlConventionLibrary ConventionLibrary => DependencyResolver.Current.GetService<HtmlConventionLibrary>();
    }
}
