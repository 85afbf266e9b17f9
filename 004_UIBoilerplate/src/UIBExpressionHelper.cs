/*
 * Turns a property-access lambda into a dotted path such as "A.B", walking the member chain itself
 * when the body is a conversion and otherwise deferring to the MVC expression helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Web.Mvc;

namespace UIBoilerplate
{
    public class UIBExpressionHelper
    {
        public static string GetExpressionText<TModel, TValue>(Expression<Func<TModel, TValue>> expression)
        {
            var lambdaExpression = expression;
            // A lambda typed to return object over a value-type property compiles to
            // Convert(m.Prop), so the member chain is read from the conversion's operand.
            if (lambdaExpression.Body.NodeType == ExpressionType.Convert)
            {
                var unaryExpression = expression.Body as UnaryExpression;
                return string.Join(".", GetProperties(unaryExpression.Operand).Select(p => p.Name));
            }

            return ExpressionHelper.GetExpressionText(lambdaExpression);
        }

        /// <summary>
        /// Recurses into the inner expression before yielding, so m =&gt; m.A.B yields A then B;
        /// recursion ends at the lambda parameter, which is not a member expression.
        /// </summary>
        private static IEnumerable<PropertyInfo> GetProperties(Expression expression)
        {
            var memberExpression = expression as MemberExpression;
            if (memberExpression != null)
            {
                var propertyInfo = memberExpression.Member as PropertyInfo;

                foreach (PropertyInfo p in GetProperties(memberExpression.Expression))
                    yield return p;

                yield return propertyInfo;
            }
        }
    }
}
