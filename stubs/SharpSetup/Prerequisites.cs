// Stand-in for SharpSetup's prerequisite plug-in API (SharpSetup.Prerequisites.Base): the base class the
// prerequisite manager calls, its id attribute and status, and the configuration it hands each prerequisite:
// an XML document (root and id from the class's attributes) holding the translatable strings, which a
// translator may change, and the folder the prerequisite archives its files in. The download namespaces
// are there only because prerequisites import them; nothing in them is called.
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace SharpSetup.Prerequisites.Base
{
    [AttributeUsage(AttributeTargets.Class)]
    public class PrerequisiteIdAttribute : Attribute
    {
        public PrerequisiteIdAttribute(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; private set; }

        public string Name { get; private set; }
    }

    public enum PrerequisiteStatusType
    {
        Satisfied,
        NotSatisfied,
        NotNeeded
    }

    public class PrerequisiteStatus
    {
        public PrerequisiteStatusType Type { get; set; }

        public string Description { get; set; }
    }

    public class PrerequisiteContext
    {
        public string ArchiveDirectory { get; set; }
    }

    public class PrerequisiteConfiguration
    {
        public PrerequisiteConfiguration(PrerequisiteBase prerequisite, PrerequisiteContext context)
        {
            var type = prerequisite.GetType();
            var id = (PrerequisiteIdAttribute)Attribute.GetCustomAttribute(type, typeof(PrerequisiteIdAttribute));
            var root = (XmlRootAttribute)Attribute.GetCustomAttribute(type, typeof(XmlRootAttribute));
            Name = id.Id;
            Context = context;
            Xml = new XmlDocument();
            var element = (XmlElement)Xml.AppendChild(Xml.CreateElement(root.ElementName, root.Namespace));
            element.SetAttribute("id", id.Id);
            element.SetAttribute("name", id.Name);
            element.SetAttribute("type", type.AssemblyQualifiedName);
            foreach (var text in prerequisite.TranslatableStrings)
            {
                var translation = (XmlElement)element.AppendChild(Xml.CreateElement("translation", root.Namespace));
                translation.SetAttribute("key", text.Key);
                translation.InnerText = text.Value;
            }
            prerequisite.Configuration = this;
        }

        public string Name { get; private set; }

        public XmlDocument Xml { get; private set; }

        public PrerequisiteContext Context { get; private set; }

        /// <summary>
        /// The text kept in the configuration under the key, or the key itself when there is none.
        /// </summary>
        public string GetTranslationOrDefault(string key)
        {
            foreach (XmlElement translation in Xml.DocumentElement.ChildNodes)
                if (translation.GetAttribute("key") == key)
                    return translation.InnerText;
            return key;
        }
    }

    public abstract class PrerequisiteBase
    {
        [XmlIgnore]
        public PrerequisiteConfiguration Configuration { get; set; }

        public abstract string Name { get; }

        public virtual IDictionary<string, string> TranslatableStrings
        {
            get { return new Dictionary<string, string>(); }
        }

        public abstract void Download();

        public abstract void Install();

        public abstract PrerequisiteStatus GetStatus();

        public abstract void Prepare();
    }
}

namespace SharpSetup.Prerequisites.Download
{
    internal static class Namespace
    {
    }
}

namespace SharpSetup.Prerequisites.Download.Core
{
    internal static class Namespace
    {
    }
}
