using System;
using UIBoilerplate.HtmlTags.Reflection;

namespace UIBoilerplate.HtmlTags.Conventions.Elements
{
    public interface IElementBuilder
    {
        HtmlTag Build(ElementRequest request);
    }

    public interface IElementModifier
    {
        bool Matches(ElementRequest token);
        void Modify(ElementRequest request);
    }

    public abstract class ElementTagBuilder : IElementBuilder
    {
        public abstract bool Matches(ElementRequest subject);
        public abstract HtmlTag Build(ElementRequest request);
    }

    /// <summary>
    /// Names an element by its property path joined with dots ("Address.City"), as model binding reads it.
    /// </summary>
    public class DotNotationElementNamingConvention
    {
        public string GetName(Type modelType, Accessor accessor)
        {
            return string.Join(".", accessor.PropertyNames);
        }
    }
}
