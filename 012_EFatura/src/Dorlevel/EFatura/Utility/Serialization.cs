using System;
using System.IO;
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
        private static readonly XmlSerializerNamespaces Prefixes = new XmlSerializerNamespaces(new[]
        {
            new XmlQualifiedName("cac", UblNamespaces.Cac), new XmlQualifiedName("cbc", UblNamespaces.Cbc),
            new XmlQualifiedName("sh", Namespaces.Sh), new XmlQualifiedName("ef", Namespaces.Ef)
        });

        public static object DeSerializeObject(byte[] data, Type type)
        {
            using (var reader = XmlReader.Create(new MemoryStream(data), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                return new XmlSerializer(type).Deserialize(reader);
        }

        public static object DeSerializeObject(string xml, Type type)
        {
            using (var reader = XmlReader.Create(new StringReader(xml), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                return new XmlSerializer(type).Deserialize(reader);
        }

        /// <summary>
        /// The object's XML as UTF-8 text with its declaration.
        /// </summary>
        public static string SerializeObject(object value)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true }))
                    new XmlSerializer(value.GetType()).Serialize(writer, value, Prefixes);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }
    }
}
