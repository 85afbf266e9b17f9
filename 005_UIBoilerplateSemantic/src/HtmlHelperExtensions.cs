using System;
using System.Linq;
using System.Linq.Expressions;
using System.Web.Mvc;

namespace UIBoilerplate.Semantic
{
    public static class HtmlHelperExtensions
    {
        /// <summary>
        /// The member's display name, else its property name, as plain text; a boxed value-type
        /// member is read through its Convert node.
        /// </summary>
        public static string DisplayNameFor<TModel>(this HtmlHelper<TModel> helper, Expression<Func<TModel, object>> expression)
        {
            var expressionText = UIBExpressionHelper.GetExpressionText(expression);
            var metadata = ModelMetadata.FromStringExpression(expressionText, helper.ViewData);
            var name = metadata.DisplayName ?? metadata.PropertyName ?? expressionText.Split('.').Last();
            return name;
        }

        /// <summary>
        /// True when the customization store holds the key ("type full name.property") as hidden.
        /// </summary>
        public static bool IsHidden(this HtmlHelper helper, string modelName)
        {
            var store = IOC.MetadataStore;
            return store.Exists(modelName) && store.Get(modelName).Hidden;
        }
    }
}
