using System;
using System.Linq.Expressions;
using System.Web.Mvc;

namespace UIBoilerplate
{
    public interface IModelStateCustomHandler
    {
        /// <summary>
        /// Returns the model-state error text for the field the expression selects.
        /// </summary>
        string GetModelStateValidationErrorTextForField<TModel>(HtmlHelper<TModel> helper, Expression<Func<TModel, object>> expression);
    }
}
