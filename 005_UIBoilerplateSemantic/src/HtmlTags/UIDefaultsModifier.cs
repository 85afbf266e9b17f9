/*
 * Element convention that copies settings from a property's UIDefaults attribute onto its
 * generated input: a maximum length and either an input mask or the password type. It matches any
 * property that has the attribute but leaves tags that are not inputs alone.
 */
using UIBoilerplate.Attributes;
using UIBoilerplate.HtmlTags;
using UIBoilerplate.HtmlTags.Conventions;
using UIBoilerplate.HtmlTags.Conventions.Elements;
using UIBoilerplate.HtmlTags.Reflection;

namespace UIBoilerplate.Semantic.HtmlTags
{
    public class UIDefaultsModifier : IElementModifier
    {
        public bool Matches(ElementRequest token)
        {
            return token.Accessor.HasAttribute<UIDefaultsAttribute>();
        }

        public void Modify(ElementRequest request)
        {
            var tag = request.CurrentTag;
            if (!tag.IsInputElement()) return;

            var attribute = request.Accessor.GetAttribute<UIDefaultsAttribute>();

            // Zero or negative lengths add no maxlength attribute.
            if (attribute.MaxLength > 0)
            {
                tag.Attr("maxlength", attribute.MaxLength);
            }

            // A data-inputmask already on the tag is kept, DontApply skips the switch, and mask
            // values without a case leave the tag unchanged.
            if (attribute.Mask != InputMask.DontApply && !tag.HasAttr("data-inputmask"))
            {
                switch (attribute.Mask)
                {
                    case InputMask.Phone:
                        tag.Attr("data-inputmask", "'alias': 'phone'");
                        break;
                    case InputMask.Numeric:
                        tag.Attr("data-inputmask", "'alias': 'integer'");
                        break;
                    case InputMask.Decimal:
                        tag.Attr("data-inputmask", "'alias': 'decimal','groupSeparator': ',', 'autoGroup': true");
                        break;
                    case InputMask.Password:
                        // Password changes the input type instead of adding a mask attribute, but
                        // it is still skipped when a data-inputmask is already present.
                        tag.Attr("type", "password");
                        break;
                    case InputMask.Url:
                        tag.Attr("data-inputmask", "'alias': 'url'");
                        break;
                    case InputMask.Email:
                        tag.Attr("data-inputmask", "'alias': 'email'");
                        break;
                    case InputMask.Currency:
                        tag.Attr("data-inputmask", "'alias': 'currency'");
                        break;
                    case InputMask.Percentage:
                        tag.Attr("data-inputmask", "'alias': 'percentage'");
                        break;
                }
            }
        }
    }
}
