/*
 * Element convention that turns date and time fields into a Semantic UI calendar widget. Matches
 * selects the field, and Modify replaces the generated input with a wrapper tree that carries the
 * calendar type as data.
 */
using UIBoilerplate.Attributes;
using UIBoilerplate.HtmlTags;
using UIBoilerplate.HtmlTags.Conventions;
using UIBoilerplate.HtmlTags.Conventions.Elements;
using UIBoilerplate.HtmlTags.Reflection;

namespace UIBoilerplate.Semantic.HtmlTags
{
    public class SemanticCalendarModifier : IElementModifier
    {
        public bool Matches(ElementRequest token)
        {
            // A DateTime property matches even when its UIDefaults attribute says DontApply,
            // because this check runs first.
            if (token.Accessor.IsDatetime()) return true;

            var attribute = token.Accessor.GetAttribute<UIDefaultsAttribute>();
            if (attribute != null && attribute.CalendarType != CalendarType.DontApply) return true;

            return false;
        }

        public void Modify(ElementRequest request)
        {
            var parent = new HtmlTag("div").AddClass("date-wrapper");
            var attribute = request.Accessor.GetAttribute<UIDefaultsAttribute>();

            if (attribute != null)
            {
                string type = null;
                // Calendar types other than the four listed leave type null.
                switch (attribute.CalendarType)
                {
                    case CalendarType.Date:
                        type = "date";
                        break;
                    case CalendarType.Time:
                        type = "time";
                        break;
                    case CalendarType.Month:
                        type = "month";
                        break;
                    case CalendarType.Year:
                        type = "year";
                        break;
                }

                parent.Data("type", type);
            }

            var calendarWrapper = new HtmlTag("div").AddClasses("ui", "calendar");
            // The input gets the element id as its name before it is wrapped, and the icon is
            // inserted first so it comes before the input.
            var inputWrapper = request.CurrentTag.Name(request.ElementId).WrapWith(new HtmlTag("div").AddClasses("ui", "tiny", "input", "right", "icon"));
            inputWrapper.InsertFirst(new HtmlTag("i").AddClasses("calendar", "icon"));

            parent.Append(calendarWrapper.Append(inputWrapper));
            // The whole tree is built before ReplaceTag swaps it in for the current tag.
            request.ReplaceTag(parent);
        }
    }
}
