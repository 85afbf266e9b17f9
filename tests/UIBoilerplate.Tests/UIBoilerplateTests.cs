/*
 * Exercises UIBoilerplate's HTML building against the sample Person and Address types. Four areas
 * are covered: the semantic HtmlHelper extensions, an HtmlConventionLibrary with builders and
 * modifiers registered per category, customization metadata and write rights, and the reflection
 * and label helpers. The constructor sets the invariant culture and installs an MVC
 * DependencyResolver that serves an in-memory metadata store, an access service reading the
 * mutable canWrite flag, and the default key strategy and model-state handler. The builders fill
 * and read that store as they render. The resolver and thread culture are process-wide settings,
 * so the assembly runs its tests one at a time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using UIBoilerplate;
using UIBoilerplate.Attributes;
using UIBoilerplate.HtmlTags;
using UIBoilerplate.HtmlTags.Conventions;
using UIBoilerplate.HtmlTags.Conventions.Elements.Builders;
using UIBoilerplate.HtmlTags.Reflection;
using UIBoilerplate.HtmlTags.Security;
using UIBoilerplate.Semantic;
using UIBoilerplate.Semantic.HtmlTags;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UIBoilerplate.Tests
{
    /// <summary>
    /// Limited to fields so it can name enum members; being a DisplayNameAttribute, it is found
    /// when asking for that base type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class MemberNameAttribute : DisplayNameAttribute
    {
        public MemberNameAttribute(string name) : base(name) { }
    }

    /// <summary>
    /// OnLeave carries a display name and an icon, so the dropdown shows "On leave" with a plane
    /// icon, while the other members show their member names.
    /// </summary>
    public enum Status { Active, [MemberName("On leave"), Icon("plane")] OnLeave, Retired }

    public enum Answer { Yes, No }

    public class Address
    {
        /// <summary>
        /// ModelTable labels this property with the Display name, while DisplayNameLabelBuilder on
        /// Person.Address.PostCode2B ignores it and splits the property path.
        /// </summary>
        [Display(Name = "Posta kodu")]
        public string PostCode2B { get; set; }
    }

    public class Person
    {
        /// <summary>
        /// Required adds the "required" class to the field wrapper, and StringLength(20) becomes
        /// maxlength="20".
        /// </summary>
        [UIDefaults(Required = true), StringLength(20)]
        public string FullName { get; set; }
        /// <summary>
        /// The editor gets the phone input mask and maxlength="11".
        /// </summary>
        [DataType(DataType.PhoneNumber), UIDefaults(Mask = InputMask.Numeric, MaxLength = 11)]
        public string Phone { get; set; }
        /// <summary>
        /// The name holds an ampersand so the header output shows it encoded as &amp;amp;.
        /// </summary>
        [Display(Name = "Yaş & boy")]
        public int Age { get; set; }
        public decimal? Salary { get; set; }
        [UIDefaults(CalendarType = CalendarType.Month)]
        public DateTime? Start { get; set; }
        public Status? Status { get; set; }
        [RadioGroup]
        public Answer Married { get; set; }
        /// <summary>
        /// NotCustomizable gives a plain field wrapper with no customize link, and the password
        /// editor renders without a value.
        /// </summary>
        [NotCustomizable, DataType(DataType.Password)]
        public string Secret { get; set; }
        [DataType(DataType.MultilineText)]
        public string Notes { get; set; }
        public Address Address { get; set; }
    }

    public class UIBoilerplateTests
    {
        /// <summary>
        /// Keyed by the customization key, which is a type's full name plus a property path;
        /// builders add entries here as they render customizable fields.
        /// </summary>
        private readonly Dictionary<string, CustomizationMetadata> store = new Dictionary<string, CustomizationMetadata>();
        /// <summary>
        /// Read through a delegate on every rights query, so changing it in the middle of a test
        /// affects every later build.
        /// </summary>
        private bool canWrite = true;
        private readonly HtmlConventionLibrary library = new HtmlConventionLibrary();
        /// <summary>
        /// Text values contain angle brackets to check encoding, and Status and Married are set to
        /// non-first members to check selection.
        /// </summary>
        private readonly Person person = new Person { FullName = "A<b>", Notes = "Not <1>", Age = 30, Salary = 2.5m, Status = Tests.Status.OnLeave, Married = Answer.No };

        /// <summary>
        /// Get uses the dictionary indexer and throws on a missing key, so callers must check
        /// Exists first.
        /// </summary>
        private class Store : ICustomizationMetadataStore
        {
            public Dictionary<string, CustomizationMetadata> Items;
            public bool Exists(string key) => Items.ContainsKey(key);
            public CustomizationMetadata Get(string key) => Items[key];
            public void Set(string key, CustomizationMetadata metadata) => Items[key] = metadata;
        }

        private class Access : IFieldAccessService
        {
            public Func<bool> CanWrite;
            /// <summary>
            /// Every request gets the same write right, taken from the current canWrite value.
            /// </summary>
            public AccessRight RightsFor(ElementRequest request) => new AccessRight(CanWrite());
        }

        public UIBoilerplateTests()
        {
            // Keeps the decimal separator a dot, so Salary renders as "2.5".
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            var services = new Dictionary<Type, object>
            {
                { typeof(ICustomizationMetadataStore), new Store { Items = store } },
                { typeof(IFieldAccessService), new Access { CanWrite = () => canWrite } },
                { typeof(ICustomizationKeyStrategy), new DefaultCustomizationKeyStrategy() },
                { typeof(IModelStateCustomHandler), new DefaultModelStateCustomHandler() },
            };
            // Unregistered types resolve to null, and multi-service lookups return nothing.
            DependencyResolver.SetResolver(t => services.TryGetValue(t, out var s) ? s : null, t => Enumerable.Empty<object>());
            // Each category is a named set of builders and modifiers that Build selects by name;
            // Editors combines two builders with modifiers for numbers, data types, lengths,
            // UIDefaults, enums and calendars.
            library.For("Fields").Add(new SemanticCustomizableFieldBuilder());
            library.For("Editors").Add(new SemanticRadioGroupBuilder()).Add(new TextboxBuilder())
                .Add(new AddNumericModifier()).Add(new AddDataTypeModifier()).Add(new AddLengthModifier()).Add(new UIDefaultsModifier())
                .Add(new SemanticEnumModifier()).Add(new SemanticCalendarModifier());
            library.For("DisplayFields").Add(new SemanticCustomizableDisplayFieldBuilder());
            library.For("Displays").Add(new SemanticDisplayInputBuilder());
            library.For("Texts").Add(new SpanDisplayBuilder()).Add(new SemanticDisplayModifier());
        }

        /// <summary>
        /// Renders one category for a property of the shared person and returns the markup as a
        /// string.
        /// </summary>
        private string Build(string category, System.Linq.Expressions.Expression<Func<Person, object>> property)
        {
            return library.Build(category, ElementRequest.For(person, property)).ToHtmlString();
        }

        /// <summary>
        /// Builds an HtmlHelper over an in-memory request and null writers, enough for extensions
        /// that need a ViewContext and ViewData; output is read only through ToHtmlString.
        /// </summary>
        private static HtmlHelper<T> Helper<T>(T model)
        {
            var viewData = new ViewDataDictionary<T>(model);
            var http = new HttpContextWrapper(new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null)));
            return new HtmlHelper<T>(new ViewContext { HttpContext = http, ViewData = viewData, Writer = TextWriter.Null }, new ViewPage { ViewData = viewData });
        }

        [Fact]
        public void SemanticHelpersRenderTheirMarkup()
        {
            var html = Helper(person);
            Assert.Equal("<div class=\"ui buttons\"><div class=\"ui button\" id=\"cancel\">Cancel</div><div class=\"or\"></div><div class=\"ui button\" id=\"save\">Save</div></div>", html.CancelSaveButton().ToHtmlString());
            Assert.Equal("<div class=\"ui icon button red huge\"><i class=\"edit icon\"></i>Edit</div>", html.IconButton("edit", "Edit").Color(Color.Red).Size(Size.Huge).ToHtmlString());
            Assert.Equal("<div class=\"ui checkbox slider\"><input type=\"checkbox\" name=\"On\" value=\"true\" /><input type=\"hidden\" name=\"On\" value=\"false\" /><label for=\"On\">&nbsp;</label></div>", new SemanticCheckboxTag("On", "On", false).Slider().ToHtmlString());
            // Width adds its word after "fields" for a Fields block, and as "six wide" for a plain
            // div.
            Assert.Equal("<div class=\"fields three\"></div><div class=\"six wide\"></div>", html.Fields().Width(Width.Three).ToHtmlString() + html.Div().Width(Width.Six));
            Assert.Equal("<div class=\"ui divider horizontal\"></div><i class=\"flag\"></i><i class=\"us flag\"></i>", html.Divider().Horizontal().ToHtmlString() + html.Flag() + html.USFlag());
            // The header text comes from the Display name and is HTML-encoded; Address has no
            // Display attribute, so its property name is used.
            Assert.Equal("<h2 class=\"ui header\">Yaş &amp; boy</h2><h4 class=\"ui header\">Address</h4>", html.FormMenuFor(m => m.Age).ToHtmlString() + html.FormMenuItemFor(m => m.Address));
            Assert.Equal("<a href=\"#x\"></a><h3 class=\"left aligned\" id=\"x\"><i class=\"add icon\"></i> Add</h3>", new HtmlTag("h3").Id("x").Align(Align.Left).AddClass("aligned").Text("Add").Icon("add").PrependAnchor().ToHtmlString());
            // On a div the dimmer is placed inside the tag, whereas a span with Loading renders
            // empty.
            Assert.Equal("<div><div class=\"ui active dimmer\"><div class=\"ui text loader\">Wait</div></div></div><span></span>", html.Div().MakeLoaderDimmer("Wait").ToHtmlString() + new HtmlTag("span").MakeLoaderDimmer().Loading());
            // ProfileImage turns the three bytes into a jpg data URI of four base64 characters.
            Assert.Equal("<img class=\"ui avatar image\" src=\"a.png\" /><span>Ali</span><img class=\"ui image\" src=\"data:image/jpg;base64,AQID\" /><a class=\"ui image\" href=\"/p\"><img src=\"p.png\" /></a>",
                html.Avatar("a.png", "Ali").ToHtmlString() + html.ProfileImage(new byte[] { 1, 2, 3 }) + html.ImageLink("/p", "p.png"));
            // With no image bytes, FrameImage falls back to a png data URI.
            Assert.StartsWith("<img class=\"ui image\" src=\"data:image/png;base64,iVBOR", html.FrameImage(null).ToHtmlString());
            Assert.Equal("<a class=\"ui image label\"><img />Ali<div class=\"detail\">Admin</div></a>", html.Label("Ali", "Admin").ToHtmlString());
            Assert.Equal("<div class=\"ui active dimmer\"><div class=\"ui loader\">Wait</div></div><div class=\"ui message\"><p>Body</p></div>", html.Loader("Wait").ToHtmlString() + html.Message("Body"));
            // The ampersand in the modal URL is encoded, TooltipInverted adds an empty attribute,
            // and the two alignments join as "bottom right".
            Assert.Equal("<div class=\"ui button\" modal data-url=\"/e?a=1&amp;b=2\" data-header=\"Edit\" data-onhide=\"reload\" data-tooltip=\"T\" data-inverted=\"\" data-position=\"bottom right\">Open</div>",
                html.Button("Open").ModalToAction("/e?a=1&b=2").ModalHeader("Edit").OnHide("reload").Tooltip("T").TooltipInverted().TooltipPosition(Align.Bottom, Align.Right).ToHtmlString());
            // Rich-text formatting marks a textarea with the quill attribute but leaves a div
            // unchanged.
            Assert.Equal("<textarea quill></textarea><div></div>", new HtmlTag("textarea").FormatAsRichTextEditor().ToHtmlString() + html.Div().FormatAsRichTextEditor());
            Assert.Equal("<div class=\"ui loading search\"><div class=\"ui icon input\"><input class=\"prompt\" placeholder=\"Find\" /><i class=\"search icon\"></i></div></div>", html.Search("Find").ToHtmlString());
        }

        [Fact]
        public void TablesRenderModelPropertiesAndSkipHiddenOnes()
        {
            var form = Helper(new Address());
            // The model-state error makes ModelTable add the error class to the input and append
            // the message span; rows are separated by CRLF.
            form.ViewContext.ViewData.ModelState.AddModelError("PostCode2B", "bad");
            Assert.Equal("<p><div class=\"editor-label\">Posta kodu</div>\r\n<div class=\"editor-field\"><input class=\"input-validation-error\" id=\"PostCode2B\" name=\"PostCode2B\" type=\"text\" value=\"\" /> <span class=\"field-validation-error\">bad</span></div>\r\n</p>", form.ModelTable().ToHtmlString());
            var html = Helper(new List<Address> { new Address { PostCode2B = "34" } });
            // DisplayTable over a list renders each item's property value in a p element.
            Assert.Equal("<table><p>34</p></table>", html.DisplayTable(m => m).ToHtmlString());
            // Marking the property Hidden under Address's key removes it from the table.
            store[typeof(Address).FullName + ".PostCode2B"] = new CustomizationMetadata { Hidden = true };
            Assert.Equal("<table></table>", html.DisplayTable(m => m).ToHtmlString());
        }

        [Fact]
        public void ConventionsTurkPropertiesIntoFields()
        {
            // FullName's value is encoded, and its Required flag shows on the field wrapper.
            Assert.Equal("<div class=\"field required\"></div><input type=\"text\" name=\"FullName\" value=\"A&lt;b&gt;\" maxlength=\"20\" />", Build("Fields", m => m.FullName) + Build("Editors", m => m.FullName));
            Assert.Equal("<input type=\"text\" name=\"Phone\" data-inputmask=\"'alias': 'phone'\" maxlength=\"11\" />", Build("Editors", m => m.Phone));
            Assert.Equal("<input type=\"text\" name=\"Age\" value=\"30\" data-inputmask=\"'alias': 'integer'\" />", Build("Editors", m => m.Age));
            // Nullable decimal gets the decimal mask with group separator settings.
            Assert.Equal("<input type=\"text\" name=\"Salary\" value=\"2.5\" data-inputmask=\"'alias': 'decimal','groupSeparator': ',', 'autoGroup': true\" />", Build("Editors", m => m.Salary));
            Assert.Equal("<input type=\"password\" name=\"Secret\" /><div class=\"field\"></div>", Build("Editors", m => m.Secret) + Build("Fields", m => m.Secret));
            Assert.Equal("<textarea type=\"text\" name=\"Notes\">Not &lt;1&gt;</textarea>", Build("Editors", m => m.Notes));
            // CalendarType.Month ends up as data-type="month" on the date wrapper.
            Assert.Equal("<div class=\"date-wrapper\" data-type=\"month\"><div class=\"ui calendar\"><div class=\"ui tiny input right icon\"><i class=\"calendar icon\"></i><input type=\"text\" name=\"Start\" /></div></div></div>", Build("Editors", m => m.Start));
            // The hidden inputs carry the numeric member value 1, and data-text holds the display
            // name.
            Assert.Equal("<div class=\"enumDropdown\" data-text=\"On leave\"><div class=\"ui fluid selection dropdown\" name=\"Status\"><input type=\"hidden\" name=\"Status\" value=\"1\" /><input type=\"hidden\" name=\"tags\" value=\"1\" /><i class=\"dropdown icon\"></i><i class=\"remove icon\"></i><div class=\"default text\"></div><div class=\"menu\">"
                + "<div class=\"item\" data-value=\"0\">Active</div><div class=\"item\" data-value=\"1\"><i class=\"plane icon\"> </i>On leave</div><div class=\"item\" data-value=\"2\">Retired</div></div></div></div>", Build("Editors", m => m.Status));
            // RadioGroup renders one radio per member, checking the one that matches Married (No,
            // value 1).
            Assert.Equal("<div class=\"ui form\"><div class=\"inline fields\"><div class=\"field\"><div class=\"ui radio checkbox\"><input type=\"radio\" name=\"Married\" value=\"0\" /><label for=\"Married\">Yes</label></div></div>"
                + "<div class=\"field\"><div class=\"ui checked radio checkbox\"><input type=\"radio\" checked=\"checked\" name=\"Married\" value=\"1\" /><label for=\"Married\">No</label></div></div></div></div>", Build("Editors", m => m.Married));
            // Nested properties get dotted names, and the label splits the path's camel case
            // instead of using the Display name.
            Assert.Equal("<input type=\"text\" name=\"Address.PostCode2B\" /><label for=\"Address.PostCode2B\">Address Post Code 2 B</label>", Build("Editors", m => m.Address.PostCode2B)
                + new DisplayNameLabelBuilder().Build(ElementRequest.For(person, m => m.Address.PostCode2B)));
            // The inline validator points at the dotted name through data-valmsg-for.
            Assert.Equal("<div class=\"ui pointing red basic label\" data-valmsg-for=\"Address.PostCode2B\"></div>", new SemanticInlineValidatorBuilder().Build(ElementRequest.For(person, m => m.Address.PostCode2B)).ToHtmlString());
        }

        [Fact]
        public void CustomizableFieldsFollowStoreAndRights()
        {
            // Age has no entry yet; rendering its field creates one stored under this key.
            var key = typeof(Person).FullName + ".Age";
            Assert.Equal("<div class=\"field\"><a customizable href=\"#\" data-key=\"" + key + "\" data-required=\"false\" data-hidden=\"false\"> <i class=\"setting icon\"></i></a></div>", Build("Fields", m => m.Age));
            Assert.Equal(key, store[key].Key);
            // Setting both flags on the stored entry adds "required disabled" and sets both data
            // attributes to true.
            store[key].Required = store[key].Hidden = true;
            Assert.StartsWith("<div class=\"field required disabled\"><a customizable href=\"#\" data-key=\"" + key + "\" data-required=\"true\" data-hidden=\"true\">", Build("Fields", m => m.Age));
            // DisplayFields uses a customizablehidden link for a hidden field and adds the inline
            // class.
            Assert.StartsWith("<div class=\"field inline required disabled\"><a customizablehidden href=\"#\" data-key=\"" + key + "\" data-hidden=\"true\">", Build("DisplayFields", m => m.Age));
            // Hidden metadata adds display:none to the field wrapper and the text span.
            Assert.Equal("<div class=\"field\" style=\"display:none\"></div><span style=\"display:none\">30</span>", new SemanticDisplayFieldBuilder().Build(ElementRequest.For(person, m => m.Age)).ToHtmlString() + Build("Texts", m => m.Age));
            Assert.Equal("<div class=\"field required\" style=\"display:none\"></div>", new SemanticInputFieldBuilder().Build(ElementRequest.For(person, m => m.Age)).ToHtmlString());

            // Without write rights, the customize link disappears from Fields, and the hidden Age
            // display field renders nothing at all.
            canWrite = false;
            Assert.Equal("<div class=\"field\"></div>", Build("Fields", m => m.Age));
            Assert.Equal("", Build("DisplayFields", m => m.Age));
            // Salary and FullName still render as inline display fields, FullName keeping its
            // Required class.
            Assert.Equal("<div class=\"field inline\"></div><div class=\"field inline required\"></div>", Build("DisplayFields", m => m.Salary) + Build("DisplayFields", m => m.FullName));
            // Rendering Salary's display field without write rights adds no store entry.
            Assert.False(store.ContainsKey(typeof(Person).FullName + ".Salary"));
            // Displays renders a read-only input with the enum display name, and Texts renders it
            // in a span.
            Assert.Equal("<input type=\"text\" name=\"Status\" value=\"On leave\" readonly=\"\" /><span>On leave</span><input type=\"text\" name=\"Salary\" value=\"2.5\" readonly=\"\" />",
                Build("Displays", m => m.Status) + Build("Texts", m => m.Status) + Build("Displays", m => m.Salary));
        }

        [Fact]
        public void ModelStateErrorTextAndCustomizationKey()
        {
            var html = Helper(person);
            // The first error carries only an exception, so the expected text is the second
            // error's message.
            html.ViewData.ModelState.AddModelError("Age", new Exception("x"));
            html.ViewData.ModelState.AddModelError("Age", "Age is wrong");
            html.ViewData.ModelState.AddModelError("Address.PostCode2B", "");
            var handler = IOC.ModelStateCustomHandler;
            Assert.Equal("Age is wrong", handler.GetModelStateValidationErrorTextForField(html, m => m.Age));
            // An error with an empty message gives "", while a property with no error gives null.
            Assert.Equal("", handler.GetModelStateValidationErrorTextForField(html, m => m.Address.PostCode2B));
            Assert.Null(handler.GetModelStateValidationErrorTextForField(html, m => m.FullName));
            // With the field prefix set, FullName is looked up as "Address.FullName".
            html.ViewData.TemplateInfo.HtmlFieldPrefix = "Address";
            html.ViewData.ModelState.AddModelError("Address.FullName", "inner");
            Assert.Equal("inner", handler.GetModelStateValidationErrorTextForField(html, m => m.FullName));

            // The key joins the root type's full name with the full property path, so the same
            // property gets different keys from Person and from Address.
            Assert.Equal("UIBoilerplate.Tests.Person.Address.PostCode2B", IOC.CustomizationKeyStrategy.GetKey(Accessor.For<Person>(m => m.Address.PostCode2B)));
            Assert.Equal("UIBoilerplate.Tests.Address.PostCode2B", IOC.CustomizationKeyStrategy.GetKey(Accessor.For<Address>(m => m.PostCode2B)));
        }

        [Fact]
        public void ReflectionAndLabelRules()
        {
            var salary = Accessor.For<Person>(m => m.Salary);
            var age = Accessor.For<Person>(m => m.Age);
            var start = Accessor.For<Person>(m => m.Start);
            // Expected results in order: Salary is numeric but not integer, Age is integer, Start
            // is a datetime, Age is not, FullName is not numeric, and Status? is a nullable enum.
            Assert.Equal(new[] { true, false, true, true, false, false, true }, new[] { salary.IsNumeric(), salary.IsInteger(), age.IsInteger(), start.IsDatetime(), age.IsDatetime(), Accessor.For<Person>(m => m.FullName).IsNumeric(), typeof(Status?).IsNullableEnum() });
            Assert.Equal(new[] { false, true }, new[] { typeof(Status).IsNullableEnum(), typeof(Status).GetMember("OnLeave")[0].HasAttribute<DisplayNameAttribute>() });
            Assert.Equal(typeof(Status), typeof(Status?).GetInnerTypeFromNullable());
            // For a nested accessor, DeclaringType is the root type Person, not Address.
            Assert.Equal(typeof(Person), Accessor.For<Person>(m => m.Address.PostCode2B).DeclaringType);
            // Both label builders must split these sample names the same way.
            foreach (var name in new[] { "PostCode2B", "first_name", "HTMLParser", "maxValue10x", "iPhone" })
                Assert.Equal(DisplayNameLabelBuilder.BreakUpCamelCase(name), DefaultLabelBuilder.BreakUpCamelCase(name));
            // Digits and capitals start new words, underscores become spaces, and an all-capitals
            // run stays whole.
            Assert.Equal("Post Code 2 B|first name|HTMLParser", string.Join("|", new[] { "PostCode2B", "first_name", "HTMLParser" }.Select(DefaultLabelBuilder.BreakUpCamelCase)));
        }

        [Fact]
        public void HtmlTagEncodesAndRendersItsParts()
        {
            // Attribute values and text are encoded, AppendHtml is added raw, and a child set not
            // to render is left out.
            var tag = new HtmlTag("p").Attr("title", "a \"b\" & <c>").Text("x < y & z").Append(new HtmlTag("b").Render(false)).AppendHtml("<br/>");
            Assert.Equal("<p title=\"a &quot;b&quot; &amp; &lt;c&gt;\">x &lt; y &amp; z<br/></p>", tag.ToHtmlString());
            // AddClasses drops null, empty and repeated names; Data writes true as "true"; Attr
            // with null removes the attribute.
            Assert.Equal("<i>&amp;</i><p class=\"a b\" data-on=\"true\"></p>", new HtmlTag("i").Text("&").ToHtmlString() + new HtmlTag("p").AddClasses("a b", null, "", "a").Data("on", true).Attr("x", 1).Attr("x", null));
            // WrapWith returns the wrapper, which contains the span.
            Assert.Equal("<div></div>", new HtmlTag("span").WrapWith(new DivTag()).ToHtmlString().Replace("<span></span>", ""));
            // NoTag renders as an empty string, even with children appended.
            Assert.Equal("", new NoTag().Append(new DivTag()).ToHtmlString());
        }
    }
}
