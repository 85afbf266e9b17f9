/*
 * Maps UBL invoice-line tax and document-response parts for XmlSerializer. Aggregate types sit in
 * the cac namespace and hold basic values from the cbc namespace. Any attribute or element the
 * classes do not model is gathered into AnyAttr or Any so it is not lost. Leaf values are text or
 * numbers, and numbers keep the exact text they were read with. Amounts add a currencyID
 * attribute, and a tax total holds repeated subtotals, each with a category and a scheme.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Dorlevel.EFatura.Enums;

namespace Dorlevel.EFatura.Common
{
    /// <summary>
    /// UBL namespaces of the documents' components.
    /// </summary>
    public static class UblNamespaces
    {
        /// <summary>
        /// Every Cac-qualified property in these classes has a UblAggregate type, and every Cbc one
        /// has a leaf type.
        /// </summary>
        public const string Cac = "urn:oasis:names:specification:ubl:schema:xsd:CommonAggregateComponents-2";
        public const string Cbc = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2";
    }

    /// <summary>
    /// A UBL component: keeps the attributes that its type does not model.
    /// </summary>
    public abstract class UblComponent
    {
        /// <summary>
        /// XmlSerializer fills this only with attributes that no other member claims; currencyID on
        /// amounts is therefore never in it.
        /// </summary>
        [XmlAnyAttribute]
        public XmlAttribute[] AnyAttr { get; set; }
    }

    /// <summary>
    /// A UBL aggregate: keeps the elements that its type does not model and the order of the elements
    /// it was read with, in which Serialization writes them back.
    /// </summary>
    public abstract class UblAggregate : UblComponent
    {
        [XmlAnyElement]
        public XmlElement[] Any { get; set; }

        [XmlIgnore]
        internal List<XmlQualifiedName> ElementOrder { get; set; }
    }

    public class TextType : UblComponent
    {
        [XmlText]
        public string Value { get; set; }
    }

    /// <summary>
    /// A number that is written as it was read while its value is unchanged.
    /// </summary>
    public abstract class NumberType : UblComponent
    {
        /// <summary>
        /// This is the raw text last read. It stays null for a number built in code that never had
        /// Text set.
        /// </summary>
        private string text;

        [XmlIgnore]
        public double Value { get; set; }

        [XmlText]
        public string Text
        {
            // The text is re-parsed on each get. For example, read "100.00" gives Value 100, and
            // while Value stays 100 the output is "100.00". After Value is set to 118, the text no
            // longer equals it, so XmlConvert writes "118".
            get { return text != null && XmlConvert.ToDouble(text) == Value ? text : XmlConvert.ToString(Value); }
            set { text = value; Value = XmlConvert.ToDouble(value); }
        }
    }

    public class IdentifierType : TextType
    {
    }

    public class AmountType : NumberType
    {
        /// <summary>
        /// The property is an enum, so XmlSerializer fails on a currency code the enum does not
        /// define.
        /// </summary>
        [XmlAttribute]
        public CurrencyCodeContentType currencyID { get; set; }
    }

    public class TaxableAmountType : AmountType
    {
    }

    public class TaxAmountType : AmountType
    {
    }

    public class PercentType : NumberType
    {
    }

    public class TaxTypeCodeType : TextType
    {
    }

    public class TaxSchemeType : UblAggregate
    {
        [XmlElement(Namespace = UblNamespaces.Cbc)]
        public TextType Name { get; set; }

        [XmlElement(Namespace = UblNamespaces.Cbc)]
        public TaxTypeCodeType TaxTypeCode { get; set; }
    }

    public class TaxCategoryType : UblAggregate
    {
        [XmlElement(Namespace = UblNamespaces.Cbc)]
        public TextType TaxExemptionReason { get; set; }

        [XmlElement(Namespace = UblNamespaces.Cac)]
        public TaxSchemeType TaxScheme { get; set; }
    }

    public class TaxSubtotalType : UblAggregate
    {
        [XmlElement(Namespace = UblNamespaces.Cbc)]
        public TaxableAmountType TaxableAmount { get; set; }

        [XmlElement(Namespace = UblNamespaces.Cbc)]
        public TaxAmountType TaxAmount { get; set; }

        [XmlElement(Namespace = UblNamespaces.Cbc)]
        public PercentType Percent { get; set; }

        [XmlElement(Namespace = UblNamespaces.Cac)]
        public TaxCategoryType TaxCategory { get; set; }
    }

    public class TaxTotalType : UblAggregate
    {
        [XmlElement(Namespace = UblNamespaces.Cbc)]
        public TaxAmountType TaxAmount { get; set; }

        /// <summary>
        /// An array marked with XmlElement is written as repeated TaxSubtotal elements with no
        /// wrapper element, in array order.
        /// </summary>
        [XmlElement("TaxSubtotal", Namespace = UblNamespaces.Cac)]
        public TaxSubtotalType[] TaxSubtotal { get; set; }
    }

    public class InvoiceLineType : UblAggregate
    {
        [XmlElement(Namespace = UblNamespaces.Cbc)]
        public IdentifierType ID { get; set; }

        [XmlElement(Namespace = UblNamespaces.Cac)]
        public TaxTotalType TaxTotal { get; set; }
    }

    public class ResponseType : UblAggregate
    {
        [XmlElement(Namespace = UblNamespaces.Cbc)]
        public TextType ResponseCode { get; set; }

        /// <summary>
        /// Each entry becomes its own Description element in array order, without a wrapper.
        /// </summary>
        [XmlElement("Description", Namespace = UblNamespaces.Cbc)]
        public TextType[] Description { get; set; }
    }

    public class DocumentReferenceType : UblAggregate
    {
        [XmlElement(Namespace = UblNamespaces.Cbc)]
        public IdentifierType ID { get; set; }
    }

    public class DocumentResponseType : UblAggregate
    {
        [XmlElement(Namespace = UblNamespaces.Cac)]
        public ResponseType Response { get; set; }

        [XmlElement(Namespace = UblNamespaces.Cac)]
        public DocumentReferenceType DocumentReference { get; set; }
    }
}
