/*
 * Pairs a model with a property accessor and carries the tag being built for that property. The
 * element id comes from the property path, and values are read through the accessor.
 */
using System;
using System.Linq.Expressions;
using UIBoilerplate.HtmlTags.Conventions.Elements;
using UIBoilerplate.HtmlTags.Reflection;

namespace UIBoilerplate.HtmlTags.Conventions
{
    /// <summary>
    /// One property of a model on its way to markup: the builders set its tag, the modifiers change
    /// or replace it.
    /// </summary>
    public class ElementRequest
    {
        public ElementRequest(object model, Accessor accessor)
        {
            Model = model;
            Accessor = accessor;
            // The convention joins the accessor's property names with dots and ignores the type,
            // so the id is a path like "Address.City".
            ElementId = new DotNotationElementNamingConvention().GetName(accessor.DeclaringType, accessor);
        }

        public static ElementRequest For<T>(T model, Expression<Func<T, object>> expression)
        {
            return new ElementRequest(model, Accessor.For(expression));
        }

        public object Model { get; private set; }

        public Accessor Accessor { get; private set; }

        public string ElementId { get; set; }

        public object RawValue => Model == null ? null : Accessor.GetValue(Model);

        public HtmlTag CurrentTag { get; private set; }

        public void ReplaceTag(HtmlTag tag)
        {
            CurrentTag = tag;
        }

        public string StringValue()
        {
            return RawValue?.ToString();
        }

        public T Value<T>()
        {
            // A null RawValue casts to null for reference types but throws for a non-nullable
            // value type. A value of another type throws InvalidCastException.
            return (T)RawValue;
        }
    }
}
