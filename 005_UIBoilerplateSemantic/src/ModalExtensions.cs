/*
 * Marks an existing tag to open a modal: ModalToAction adds the modal boolean attribute and the
 * action URL as data, and ModalHeader and OnHide store header text and a hide callback as data.
 */
using UIBoilerplate;
using UIBoilerplate.HtmlTags;

namespace UIBoilerplate.Semantic
{
    public static class ModalExtensions
    {
        public static HtmlTag ModalToAction(this HtmlTag tag, string actionUrl)
        {
            return tag.BooleanAttr("modal").Data("url", actionUrl);
        }

        public static HtmlTag ModalHeader(this HtmlTag tag, string header)
        {
            return tag.Data("header", header);
        }

        public static HtmlTag OnHide(this HtmlTag tag, string onCloseCallback)
        {
            return tag.Data("onhide", onCloseCallback);
        }
    }
}
