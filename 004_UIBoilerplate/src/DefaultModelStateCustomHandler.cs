/*
 * Looks up the first model-state error message for one field of a view model, after running each
 * registered model validator against the current model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web.Mvc;

namespace UIBoilerplate
{
    public class DefaultModelStateCustomHandler : IModelStateCustomHandler
    {
        public string GetModelStateValidationErrorTextForField<TModel>(HtmlHelper<TModel> helper, Expression<Func<TModel, object>> expression)
        {
            IEnumerable<ModelValidator> validators = ModelValidatorProviders.Providers.GetValidators(helper.ViewData.ModelMetadata, helper.ViewContext);
            foreach (ModelValidator validator in validators)
            {
                validator.Validate(helper.ViewData.Model);
            }

            var completeKey = UIBExpressionHelper.GetExpressionText(expression);
            // The expression text gets the template's HTML field prefix, so the key matches how
            // model state names fields inside nested templates.
            var fieldName = helper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldName(completeKey);

            // A field with no model-state entry yields null, not an empty string.
            if (!helper.ViewData.ModelState.ContainsKey(fieldName))
                return null;

            var modelErrorCollection = helper.ViewData.ModelState[fieldName]?.Errors;
            // Prefers the first error with a non-empty message; if every message is empty it falls
            // back to the first error, and no errors gives null.
            var modelError = modelErrorCollection != null && modelErrorCollection.Count > 0 ? modelErrorCollection.FirstOrDefault(m => !string.IsNullOrEmpty(m.ErrorMessage)) ?? modelErrorCollection[0] : null;

            return modelError?.ErrorMessage;
        }
    }
}
