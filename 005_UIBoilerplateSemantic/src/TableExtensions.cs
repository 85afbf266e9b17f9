/*
 * Renders model data for views in two ways. ModelTable walks the current view's metadata and
 * writes a label, text box and validation message for each property that passes ShouldShow.
 * DisplayTable instead reflects over the items of a collection property and emits one paragraph
 * per non-null property value that IsHidden does not report as hidden.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using UIBoilerplate.HtmlTags;
using System.Globalization;

namespace UIBoilerplate.Semantic
{
    public static class TableExtensions
    {
        public static HtmlTag ModelTable<TModel>(this HtmlHelper<TModel> html)
        {
            var viewData = html.ViewContext.ViewData;
            var templateInfo = viewData.TemplateInfo;

            var metadata = viewData.ModelMetadata;
            var sb = new StringBuilder();
            // ShouldShow drops read-only, complex and already-visited properties, so nested
            // objects are never recursed into here.
            foreach (var pm in metadata.Properties.Where(pm => ShouldShow(pm, templateInfo)))
            {
                // Don't display this if the developer has specifically asked for this to be hidden
                if (!pm.HideSurroundingHtml)
                {
                    var label = pm.DisplayName;
                    if (!string.IsNullOrEmpty(label))
                    {
                        sb.AppendFormat(CultureInfo.InvariantCulture, "<div class=\"editor-label\">{0}</div>\r\n", label);
                    }

                    sb.Append("<div class=\"editor-field\">");
                }

                // The text box is written even when HideSurroundingHtml is set; only the label,
                // wrapper div and validation message are left out.
                sb.Append(html.TextBox(pm.PropertyName, pm.Model));

                if (!pm.HideSurroundingHtml)
                {
                    sb.Append(" ");
                    sb.Append(html.ValidationMessage(pm.PropertyName));
                    sb.Append("</div>\r\n");
                }
            }

            // The accumulated string goes in as HTML, not text, so the divs and inputs render as
            // elements inside one p.
            return new HtmlTag("p").AppendHtml(sb.ToString());
        }

        public static HtmlTag DisplayTableRow<TModel, TValue>(this HtmlHelper<TModel> html,
            System.Linq.Expressions.Expression<System.Func<TModel, TValue>> itemExpression)
        {
            return new NoTag();
        }

        /// <summary>
        /// TemplateInfo.Visited is true for metadata already rendered in the current template
        /// chain, which stops self-referencing models from looping.
        /// </summary>
        private static bool ShouldShow(ModelMetadata metadata, TemplateInfo templateInfo)
        {
            return metadata.ShowForEdit
                && !metadata.IsComplexType
                && !templateInfo.Visited(metadata);
        }

        public static HtmlTag DisplayTable<TModel, TValue>(this HtmlHelper<TModel> html, System.Linq.Expressions.Expression<System.Func<TModel, IEnumerable<TValue>>> propertyExpression) where TModel : class
        {
            // The expression is compiled on every call and then run against the view's model.
            var items = propertyExpression.Compile().Invoke(html.ViewData.Model);
            TableTag tableTag = new TableTag();
            if (items == null)
            {
                return new NoTag();
            }

            foreach (var item in items)
            {
                // Properties come from each item's runtime type, so items of different subtypes
                // can contribute different sets of values.
                PropertyInfo[] properties = item.GetType().GetProperties();
                string fullName = item.GetType().FullName;
                for (int j = 0; j < properties.Length; j++)
                {
                    var propertyInfo = properties[j];
                    var propertyValue = propertyInfo.GetValue(item, null);
                    // Example: a Demo.Order item with Id 5 and Note null yields the keys
                    // "Demo.Order.Id" and "Demo.Order.Note", but only one p reading "5", because
                    // null values are skipped.
                    var modelName = fullName + '.' + propertyInfo.Name;
                    bool isHidden = html.IsHidden(modelName);
                    if (!isHidden)
                    {
                        if (propertyValue != null)
                        {
                            tableTag.Append(new HtmlTag("p").Text(propertyValue.ToString()));
                        }
                    }
                }

            }

            return tableTag;
        }
    }
}
