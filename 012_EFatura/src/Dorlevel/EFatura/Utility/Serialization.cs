/*
 * Reads and writes UBL XML with XmlSerializer while keeping each aggregate's element order.
 * Reading loads the XML into a DOM and deserialises it. It then walks the objects and the elements
 * together and stores each aggregate's child names in ElementOrder. Writing serialises into a DOM
 * with fixed prefixes and walks it the same way to reorder the children. It then saves the DOM as
 * indented UTF-8.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Dorlevel.EFatura.Common;
using Dorlevel.EFatura.Envelope;

namespace Dorlevel.EFatura.Utility
{
    /// <summary>
    /// XML (de)serialisation of envelopes and documents.
    /// </summary>
    public static class Serialization
    {
        /// <summary>
        /// Fixed prefixes make the output use cac, cbc, sh and ef instead of generated prefixes.
        /// </summary>
        private static readonly XmlSerializerNamespaces Prefixes = new XmlSerializerNamespaces(new[]
        {
            new XmlQualifiedName("cac", UblNamespaces.Cac), new XmlQualifiedName("cbc", UblNamespaces.Cbc),
            new XmlQualifiedName("sh", Namespaces.Sh), new XmlQualifiedName("ef", Namespaces.Ef)
        });

        /// <summary>
        /// DTDs are prohibited and no external resources are resolved while reading.
        /// </summary>
        private static readonly XmlReaderSettings ReaderSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };

        public static object DeSerializeObject(byte[] data, Type type)
        {
            return Read(XmlReader.Create(new MemoryStream(data), ReaderSettings), type);
        }

        public static object DeSerializeObject(string xml, Type type)
        {
            return Read(XmlReader.Create(new StringReader(xml), ReaderSettings), type);
        }

        /// <summary>
        /// The object's XML as UTF-8 text with its declaration; the elements of a document that was read
        /// stand in the order they were read in.
        /// </summary>
        public static string SerializeObject(object value)
        {
            var xml = new XmlDocument();
            using (var writer = xml.CreateNavigator().AppendChild())
                new XmlSerializer(value.GetType()).Serialize(writer, value, Prefixes);
            // Restores, for each aggregate that was read, the element order recorded at read time
            // in place of the serializer's own order.
            Visit(value, xml.DocumentElement, Reorder);
            using (var stream = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true }))
                    xml.Save(writer);
                // UTF8Encoding(false) writes no byte-order mark, so the returned string does not
                // start with one.
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static object Read(XmlReader reader, Type type)
        {
            var xml = new XmlDocument { XmlResolver = null };
            using (reader)
                xml.Load(reader);
            // Deserialising from the loaded DOM lets the same element tree be walked afterwards.
            object value = new XmlSerializer(type).Deserialize(new XmlNodeReader(xml));
            // Distinct keeps each qualified name once, at its first position; children A, B, A, C
            // record [A, B, C].
            Visit(value, xml.DocumentElement, (aggregate, element) => aggregate.ElementOrder = Elements(element).Select(Name).Distinct().ToList());
            return value;
        }

        /// <summary>
        /// Calls the action on each aggregate of the object with the element that it is read from or written to.
        /// </summary>
        private static void Visit(object value, XmlElement element, Action<UblAggregate, XmlElement> action)
        {
            var aggregate = value as UblAggregate;
            if (aggregate == null)
                return;
            action(aggregate, element);
            foreach (var property in value.GetType().GetProperties())
            {
                var attribute = (XmlElementAttribute)Attribute.GetCustomAttribute(property, typeof(XmlElementAttribute));
                if (attribute == null)
                    continue;
                // The element name is the attribute's name or, if it has none, the property's
                // name.
                var name = new XmlQualifiedName(string.IsNullOrEmpty(attribute.ElementName) ? property.Name : attribute.ElementName, attribute.Namespace);
                var children = Elements(element).Where(child => Name(child) == name).ToList();
                // A single value is wrapped in a one-item array so lists and single values pair
                // the same way; a null item is ignored by Visit.
                var items = property.GetValue(value) as Array ?? new[] { property.GetValue(value) };
                // Items pair with same-named elements by position; any extra on either side is not
                // visited.
                for (int i = 0; i < Math.Min(children.Count, items.Length); i++)
                    Visit(items.GetValue(i), children[i], action);
            }
        }

        /// <summary>
        /// Puts the element's children in the order of the aggregate's elements as read; an element that was
        /// not read stays after the one it follows.
        /// </summary>
        private static void Reorder(UblAggregate aggregate, XmlElement element)
        {
            if (aggregate.ElementOrder == null)
                return;
            // Starting at -1 makes unknown elements that come before every known one sort first.
            int rank = -1;
            var ranked = new List<KeyValuePair<int, XmlElement>>();
            foreach (var child in Elements(element))
            {
                int index = aggregate.ElementOrder.IndexOf(Name(child));
                // An unknown element takes the rank of the nearest element before it; with order
                // [A, B], children B, X, A rank 1, 1, 0.
                ranked.Add(new KeyValuePair<int, XmlElement>(rank = index < 0 ? rank : index, child));
            }
            foreach (var item in ranked.OrderBy(item => item.Key))
                element.AppendChild(item.Value);
        }

        private static IEnumerable<XmlElement> Elements(XmlElement element)
        {
            // ToList takes a snapshot, so Reorder can move children while it iterates.
            return element.ChildNodes.OfType<XmlElement>().ToList();
        }

        private static XmlQualifiedName Name(XmlElement element)
        {
            return new XmlQualifiedName(element.LocalName, element.NamespaceURI);
        }
    }
}
