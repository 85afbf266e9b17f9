using System.Xml.Serialization;

namespace Dorlevel.EFatura.Enums
{
    /// <summary>
    /// The ElementType of an envelope's package elements.
    /// </summary>
    public enum ElementType
    {
        [XmlEnum("INVOICE")]
        etInvoice,
        [XmlEnum("APPLICATIONRESPONSE")]
        etApplicationResponse,
        [XmlEnum("DESPATCHADVICE")]
        etDespatchAdvice,
        [XmlEnum("RECEIPTADVICE")]
        etReceiptAdvice
    }
}
