/*
 * Maps the envelope XML with XmlSerializer. The header carries the senders, the receivers and the
 * instance identifier. The package carries elements, each holding a type name and raw XML
 * documents. Package.ParseElements turns that raw XML into typed documents by looking the type
 * name up in a fixed table and deserialising each element through Serialization.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Dorlevel.EFatura.MainDoc;
using Dorlevel.EFatura.Utility;

namespace Dorlevel.EFatura.Envelope
{
    /// <summary>
    /// The envelope: a standard business document header and the package of UBL-TR documents.
    /// </summary>
    [XmlRoot("StandardBusinessDocument", Namespace = Namespaces.Sh)]
    [XmlType(Namespace = Namespaces.Sh)]
    public class StandardBusinessDocument
    {
        public StandardBusinessDocumentHeader StandardBusinessDocumentHeader { get; set; }

        /// <summary>
        /// The package is in the package namespace, while the rest of the envelope is in the header
        /// namespace.
        /// </summary>
        [XmlElement(Namespace = Namespaces.Ef)]
        public Package Package { get; set; }
    }

    public static class Namespaces
    {
        public const string Sh = "http://www.unece.org/cefact/namespaces/StandardBusinessDocumentHeader";
        public const string Ef = "http://www.efatura.gov.tr/package-namespace";
    }

    [XmlType(Namespace = Namespaces.Sh)]
    public class StandardBusinessDocumentHeader
    {
        /// <summary>
        /// Repeated Sender elements map straight onto the array, with no wrapping element.
        /// </summary>
        [XmlElement("Sender")]
        public Partner[] Sender { get; set; }

        [XmlElement("Receiver")]
        public Partner[] Receiver { get; set; }

        public DocumentIdentification DocumentIdentification { get; set; }
    }

    [XmlType(Namespace = Namespaces.Sh)]
    public class Partner
    {
        public Partner()
        {
        }

        /// <summary>
        /// Builds a partner whose identifier element has the given text.
        /// </summary>
        public Partner(string identifier)
        {
            Identifier = new PartnerIdentification { Value = identifier };
        }

        public PartnerIdentification Identifier { get; set; }
    }

    [XmlType(Namespace = Namespaces.Sh)]
    public class PartnerIdentification
    {
        /// <summary>
        /// The identifier is the element's text content.
        /// </summary>
        [XmlText]
        public string Value { get; set; }
    }

    [XmlType(Namespace = Namespaces.Sh)]
    public class DocumentIdentification
    {
        public string InstanceIdentifier { get; set; }
    }

    [XmlType(Namespace = Namespaces.Ef)]
    public class Package
    {
        /// <summary>
        /// An empty namespace makes Elements unqualified, unlike the package that contains it.
        /// </summary>
        [XmlElement("Elements", Namespace = "")]
        public PackageElements[] Elements { get; set; }

        /// <summary>
        /// The package's documents as objects, element by element; elements of other types are skipped.
        /// </summary>
        public List<BaseElement> ParseElements()
        {
            var documents = new List<BaseElement>();
            // An envelope without elements yields an empty list, not null.
            if (Elements == null) return documents;
            foreach (var element in Elements)
            {
                Type type;
                // The lookup is case-sensitive: "INVOICE" gives InvoiceType, but "invoice" or an
                // unlisted name skips the whole element.
                if (element.ElementList == null || element.ElementList.Any == null || element.ElementType == null || !Types.TryGetValue(element.ElementType, out type))
                    continue;
                // Each XML element is deserialised separately from its outer XML; every type in
                // Types derives from BaseElement, so the cast holds.
                foreach (XmlElement xml in element.ElementList.Any)
                    documents.Add((BaseElement)Serialization.DeSerializeObject(xml.OuterXml, type));
            }
            return documents;
        }

        /// <summary>
        /// The keys are the same as ElementType's XmlEnum names.
        /// </summary>
        private static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>
        {
            { "INVOICE", typeof(InvoiceType) },
            { "APPLICATIONRESPONSE", typeof(ApplicationResponseType) },
            { "DESPATCHADVICE", typeof(DespatchAdviceType) },
            { "RECEIPTADVICE", typeof(ReceiptAdviceType) }
        };
    }

    public class PackageElements
    {
        public string ElementType { get; set; }

        public ElementList ElementList { get; set; }
    }

    public class ElementList
    {
        /// <summary>
        /// Collects every child element unparsed, whatever its name or namespace.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Any { get; set; }
    }
}
