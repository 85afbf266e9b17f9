using System.Xml.Serialization;
using Dorlevel.EFatura.Enums;

namespace Dorlevel.EFatura.Common
{
    /// <summary>
    /// UBL namespaces of the documents' components.
    /// </summary>
    public static class UblNamespaces
    {
        public const string Cac = "urn:oasis:names:specification:ubl:schema:xsd:CommonAggregateComponents-2";
        public const string Cbc = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2";
    }

    public class TextType
    {
        [XmlText]
        public string Value { get; set; }
    }

    public class IdentifierType : TextType
    {
    }

    public class AmountType
    {
        [XmlAttribute]
        public CurrencyCodeContentType currencyID { get; set; }

        [XmlText]
        public double Value { get; set; }
    }

    public class TaxableAmountType : AmountType
    {
    }

    public class TaxAmountType : AmountType
    {
    }

    public class PercentType
    {
        [XmlText]
        public double Value { get; set; }
    }

    public class TaxTypeCodeType : TextType
    {
    }

    public class TaxSchemeType
    {
        [XmlElement(Namespace = UblNamespaces.Cbc)]
        public TextType Name { get; set; }

        [XmlElement(Namespace = UblNamespaces.Cbc)]
        public TaxTypeCodeType TaxTypeCode { get; set; }
    }

    public class TaxCategoryType
    {
        [XmlElement(Namespace = UblNamespaces.Cbc)]
        public TextType TaxExemptionReason { get; set; }

        [XmlElement(Namespace = UblNamespaces.Cac)]
        public TaxSchemeType TaxScheme { get; set; }
    }

    public class TaxSubtotalType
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

    public class TaxTotalType
    {
        [XmlElement(Namespace = UblNamespaces.Cbc)]
        public TaxAmountType TaxAmount { get; set; }

        [XmlElement("TaxSubtotal", Namespace = UblNamespaces.Cac)]
        public TaxSubtotalType[] TaxSubtotal { get; set; }
    }

    public class InvoiceLineType
    {
        [XmlElement(Namespace = UblNamespaces.Cbc)]
        public IdentifierType ID { get; set; }

        [XmlElement(Namespace = UblNamespaces.Cac)]
        public TaxTotalType TaxTotal { get; set; }
    }

    public class ResponseType
    {
        [XmlElement(Namespace = UblNamespaces.Cbc)]
        public TextType ResponseCode { get; set; }

        [XmlElement("Description", Namespace = UblNamespaces.Cbc)]
        public TextType[] Description { get; set; }
    }

    public class DocumentReferenceType
    {
        [XmlElement(Namespace = UblNamespaces.Cbc)]
        public IdentifierType ID { get; set; }
    }

    public class DocumentResponseType
    {
        [XmlElement(Namespace = UblNamespaces.Cac)]
        public ResponseType Response { get; set; }

        [XmlElement(Namespace = UblNamespaces.Cac)]
        public DocumentReferenceType DocumentReference { get; set; }
    }
}
