/*
 * Adds tooltip settings to an existing tag as data entries named tooltip, inverted and position.
 */
using System;
using System.Linq;
using UIBoilerplate.HtmlTags;

namespace UIBoilerplate.Semantic
{
    public static class TooltipExtensions
    {
        public static HtmlTag Tooltip(this HtmlTag tag, string tooltip)
        {
            return tag.Data("tooltip", tooltip);
        }

        public static HtmlTag TooltipInverted(this HtmlTag tag)
        {
            return tag.Data("inverted", "");
        }

        public static HtmlTag TooltipPosition(this HtmlTag tag, params Align[] aligns) 
        {
            // Values named Bottom and Center would give "bottom center"; passing no values gives
            // an empty string.
            return tag.Data("position", string.Join(" ", aligns.Select(i => i.ToString().ToLower())));
        }
    }
}
