using System;
using System.Collections.Generic;
using System.Linq;
using UIBoilerplate.HtmlTags.Conventions.Elements;

namespace UIBoilerplate.HtmlTags.Conventions
{
    /// <summary>
    /// Builders and modifiers by category (labels, editors, displays, ...).
    /// </summary>
    public class HtmlConventionLibrary
    {
        private readonly Dictionary<string, ElementConventions> _categories = new Dictionary<string, ElementConventions>();

        public ElementConventions For(string category)
        {
            ElementConventions conventions;
            if (!_categories.TryGetValue(category, out conventions))
                _categories.Add(category, conventions = new ElementConventions());
            return conventions;
        }

        public HtmlTag Build(string category, ElementRequest request)
        {
            return For(category).Build(request);
        }
    }

    public class ElementConventions
    {
        private readonly List<Tuple<Func<ElementRequest, bool>, IElementBuilder>> _builders = new List<Tuple<Func<ElementRequest, bool>, IElementBuilder>>();
        private readonly List<IElementModifier> _modifiers = new List<IElementModifier>();

        /// <summary>
        /// Without a filter an ElementTagBuilder matches by its Matches and any other builder always.
        /// </summary>
        public ElementConventions Add(IElementBuilder builder, Func<ElementRequest, bool> matches = null)
        {
            var tagBuilder = builder as ElementTagBuilder;
            _builders.Add(Tuple.Create(matches ?? (tagBuilder != null ? tagBuilder.Matches : (Func<ElementRequest, bool>)(r => true)), builder));
            return this;
        }

        public ElementConventions Add(IElementModifier modifier)
        {
            _modifiers.Add(modifier);
            return this;
        }

        /// <summary>
        /// The first builder that matches builds the tag, then every modifier that matches changes it
        /// in the order they were added.
        /// </summary>
        public HtmlTag Build(ElementRequest request)
        {
            var builder = _builders.FirstOrDefault(b => b.Item1(request));
            request.ReplaceTag(builder == null ? new NoTag() : builder.Item2.Build(request));
            foreach (var modifier in _modifiers)
            {
                if (modifier.Matches(request))
                    modifier.Modify(request);
            }
            return request.CurrentTag;
        }
    }
}
