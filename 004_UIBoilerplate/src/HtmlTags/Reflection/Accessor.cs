using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace UIBoilerplate.HtmlTags.Reflection
{
    /// <summary>
    /// A property, or a chain of properties read one after the other from a model (m.Address.City).
    /// </summary>
    public class Accessor
    {
        private readonly PropertyInfo[] _chain;

        public Accessor(params PropertyInfo[] chain)
        {
            _chain = chain;
        }

        public static Accessor For<T>(Expression<Func<T, object>> expression)
        {
            // Strips the Convert node that boxing adds for value-typed properties, such as m =>
            // m.Age with an int Age.
            var body = expression.Body.NodeType == ExpressionType.Convert ? ((UnaryExpression)expression.Body).Operand : expression.Body;
            var chain = new List<PropertyInfo>();
            // Walks from the outermost member inward, inserting at the front, so m.Address.City
            // gives [Address, City].
            for (var member = body as MemberExpression; member != null; member = member.Expression as MemberExpression)
                chain.Insert(0, (PropertyInfo)member.Member);
            // Reached by expressions that read no member, such as m => m.
            if (chain.Count == 0)
                throw new ArgumentException("Expression must read a property: " + expression);
            return new Accessor(chain.ToArray());
        }

        public Type DeclaringType => _chain[0].DeclaringType;

        public PropertyInfo InnerProperty => _chain[_chain.Length - 1];

        public Type PropertyType => InnerProperty.PropertyType;

        /// <summary>
        /// Names are joined with no separator: Address then City gives "AddressCity".
        /// </summary>
        public string Name => string.Concat(PropertyNames);

        public IEnumerable<string> PropertyNames => _chain.Select(p => p.Name);

        public object GetValue(object model)
        {
            foreach (var property in _chain)
            {
                // A null partway along the chain returns null instead of throwing.
                if (model == null)
                    return null;
                model = property.GetValue(model, null);
            }
            return model;
        }
    }
}
