/*
 * Registers a convention library, an in-memory customization store and a single-user access
 * service in MVC's DependencyResolver. It then renders a Person through the library's named
 * categories and the Semantic helpers, writing every tag to the console. Customization keys are
 * the type's full name, a dot and the property name. All services are registered before the first
 * Build call, and the model error is added before the validators and the model-state handler read
 * it. Passing --writer switches the one user to write access.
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

namespace UIBoilerplateExample
{
    /// <summary>DisplayName for enum members, which the framework's attribute does not allow.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class MemberNameAttribute : DisplayNameAttribute
    {
        public MemberNameAttribute(string name) : base(name) { }
    }

    /// <summary>
    /// UnitedStates carries MemberName, so it gets a display text with a space; Turkey has only its
    /// icon.
    /// </summary>
    public enum Country { [Icon("tr", IsFlag = true)] Turkey, [Icon("us", IsFlag = true), MemberName("United States")] UnitedStates }

    public enum Gender { Female, Male }

    public class Person
    {
        /// <summary>
        /// Marked required and capped at 40 characters.
        /// </summary>
        [UIDefaults(Required = true), StringLength(40)]
        public string FullName { get; set; }
        [DataType(DataType.PhoneNumber)]
        public string Phone { get; set; }
        [UIDefaults(Mask = InputMask.Email, MaxLength = 60)]
        public string Email { get; set; }
        public int Age { get; set; }
        public DateTime? BirthDate { get; set; }
        public Country Country { get; set; }
        [RadioGroup]
        public Gender Gender { get; set; }
        [NotCustomizable, DataType(DataType.MultilineText)]
        public string Notes { get; set; }
    }

    /// <summary>The host's customization store, kept in memory here.</summary>
    public class MemoryMetadataStore : ICustomizationMetadataStore
    {
        /// <summary>
        /// Keyed by the customization key; there is one entry per key.
        /// </summary>
        private readonly Dictionary<string, CustomizationMetadata> _items = new Dictionary<string, CustomizationMetadata>();

        public bool Exists(string key) => _items.ContainsKey(key);
        /// <summary>
        /// Indexes the dictionary directly, so a key that was never Set throws
        /// KeyNotFoundException; Exists answers the same question without throwing.
        /// </summary>
        public CustomizationMetadata Get(string key) => _items[key];
        /// <summary>
        /// Overwrites an existing key, so the last metadata set for a key wins.
        /// </summary>
        public void Set(string key, CustomizationMetadata metadata) => _items[key] = metadata;
    }

    /// <summary>The host's user rights: one user who may or may not write.</summary>
    public class UserAccessService : IFieldAccessService
    {
        public bool CanWrite { get; set; }
        /// <summary>
        /// Gives the same answer for every element, since there is one user and no per-field
        /// rights.
        /// </summary>
        public AccessRight RightsFor(ElementRequest request) => new AccessRight(CanWrite);
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            var store = new MemoryMetadataStore();
            // The key is "UIBoilerplateExample.Person.Phone". This marks Phone as required through
            // customization, although the class puts no required attribute on it.
            store.Set(typeof(Person).FullName + ".Phone", new CustomizationMetadata { Key = typeof(Person).FullName + ".Phone", Required = true });
            // Hides Age through the store rather than through an attribute on the class.
            store.Set(typeof(Person).FullName + ".Age", new CustomizationMetadata { Key = typeof(Person).FullName + ".Age", Hidden = true });
            // Without --writer the user is a reader and cannot write.
            var access = new UserAccessService { CanWrite = args.Contains("--writer") };

            var library = new HtmlConventionLibrary();
            // Each For name is a category that Build looks up later by the same string, so the
            // names must match exactly.
            library.For("Fields").Add(new SemanticCustomizableFieldBuilder());
            library.For("Labels").Add(new DisplayNameLabelBuilder());
            // The textbox builder makes the tag, and the modifiers are added after it in the order
            // written.
            library.For("Editors").Add(new TextboxBuilder())
                .Add(new AddNumericModifier()).Add(new AddDataTypeModifier()).Add(new AddLengthModifier()).Add(new UIDefaultsModifier())
                .Add(new SemanticEnumModifier()).Add(new SemanticCalendarModifier());
            library.For("Validators").Add(new SemanticInlineValidatorBuilder());
            library.For("DisplayFields").Add(new SemanticCustomizableDisplayFieldBuilder());
            library.For("Displays").Add(new SemanticDisplayInputBuilder());
            library.For("Texts").Add(new SpanDisplayBuilder()).Add(new SemanticDisplayModifier());

            var services = new Dictionary<Type, object>
            {
                { typeof(IFieldAccessService), access },
                { typeof(ICustomizationMetadataStore), store },
                { typeof(ICustomizationKeyStrategy), new DefaultCustomizationKeyStrategy() },
                { typeof(IModelStateCustomHandler), new DefaultModelStateCustomHandler() },
                { typeof(HtmlConventionLibrary), library },
            };
            // Returns the registered instance, or null for any type not in the map; the
            // multi-service lookup always gives an empty sequence.
            DependencyResolver.SetResolver(t => services.TryGetValue(t, out var service) ? service : null, t => Enumerable.Empty<object>());

            // Email, Notes and the Country icon paths depend on what is left unset here, so Email
            // and Notes render from null values.
            var person = new Person { FullName = "Ayşe Yılmaz", Phone = "5321234567", Age = 34, BirthDate = new DateTime(1990, 5, 17), Country = Country.UnitedStates, Gender = Gender.Female };
            var html = CreateHelper(person);
            // Gives FullName an error, so the validator output and the model-state query below
            // have a message to show.
            html.ViewData.ModelState.AddModelError("FullName", "Full name is too long.");

            Console.WriteLine("== Edit form (" + (access.CanWrite ? "writer" : "reader") + ")");
            // Runs over every public property, including Age, which the store hides, and Notes.
            foreach (var property in typeof(Person).GetProperties())
            {
                // Each Build call gets a fresh ElementRequest over the same person and property.
                var field = IOC.ConventionLibrary.Build("Fields", Request(person, property));
                field.Append(IOC.ConventionLibrary.Build("Labels", Request(person, property)))
                    .Append(IOC.ConventionLibrary.Build("Editors", Request(person, property)))
                    .Append(IOC.ConventionLibrary.Build("Validators", Request(person, property)));
                Console.WriteLine(field);
            }

            Console.WriteLine("== Display");
            // Take(6) keeps the first six properties in the order GetProperties returns them, and
            // .NET does not promise declaration order for that call.
            foreach (var property in typeof(Person).GetProperties().Take(6))
            {
                var field = IOC.ConventionLibrary.Build("DisplayFields", Request(person, property));
                Console.WriteLine(field.Append(IOC.ConventionLibrary.Build("Displays", Request(person, property))));
                Console.WriteLine(IOC.ConventionLibrary.Build("Texts", Request(person, property)));
            }

            Console.WriteLine("== Model state and customization key");
            // Reads back the FullName error added above.
            Console.WriteLine(IOC.ModelStateCustomHandler.GetModelStateValidationErrorTextForField(html, m => m.FullName));
            // Prints the key that the strategy derives for BirthDate, in the same form as the keys
            // stored above.
            Console.WriteLine(IOC.CustomizationKeyStrategy.GetKey(Accessor.For<Person>(m => m.BirthDate)));

            Console.WriteLine("== Semantic helpers");
            Console.WriteLine(html.FormMenuFor(m => m.FullName));
            Console.WriteLine(html.Button("Send").Primary().Size(Size.Large).Tooltip("Sends the form").TooltipPosition(Align.Top, Align.Left));
            Console.WriteLine(html.CancelSaveButton());
            Console.WriteLine(html.IconButton("edit").Color(UIBoilerplate.Semantic.Color.Blue));
            Console.WriteLine(html.Fields().Width(Width.Equal));
            Console.WriteLine(html.TurkeyFlag());
            Console.WriteLine(html.Label("Ayşe", "Owner", "teal", "/avatar.png"));
            Console.WriteLine(html.Message("The record was saved.", "Saved").Success());
            Console.WriteLine(html.Search("Search people"));
            Console.WriteLine(html.Div().Id("panel").MakeLoaderDimmer("Loading"));
            Console.WriteLine(new SemanticCheckboxTag("Active", "Active", true).Toggle());
            Console.WriteLine(html.Button("Open").ModalToAction("/people/1").ModalHeader("Person"));
        }

        private static ElementRequest Request(Person person, System.Reflection.PropertyInfo property)
        {
            return new ElementRequest(person, new Accessor(property));
        }

        /// <summary>
        /// Builds a helper with no real request behind it. The view and the response write to
        /// TextWriter.Null, so all visible output comes from the returned tags printed by Main.
        /// </summary>
        private static HtmlHelper<Person> CreateHelper(Person person)
        {
            var viewData = new ViewDataDictionary<Person>(person);
            var httpContext = new HttpContextWrapper(new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null)));
            var viewContext = new ViewContext { HttpContext = httpContext, ViewData = viewData, Writer = TextWriter.Null };
            return new HtmlHelper<Person>(viewContext, new ViewPage { ViewData = viewData });
        }
    }
}
