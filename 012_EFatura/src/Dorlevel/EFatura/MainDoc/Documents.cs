/*
 * Declares the UBL-TR documents an envelope carries. They all inherit ID and UUID from
 * BaseElement, and from UblAggregate the element order that Serialization records and restores.
 * Application responses add accessors that read the first document response and give an empty
 * string wherever the chain is missing.
 */
using System.Linq;
using System.Xml.Serialization;
using Dorlevel.EFatura.Common;

namespace Dorlevel.EFatura.MainDoc
{
    /// <summary>
    /// A UBL-TR document that an envelope's package carries.
    /// </summary>
    public abstract class BaseElement : UblAggregate
    {
        /// <summary>
        /// ID and UUID are in the common basic components namespace, not in the document's own
        /// namespace.
        /// </summary>
        [XmlElement(Namespace = UblNamespaces.Cbc)]
        public IdentifierType ID { get; set; }

        [XmlElement(Namespace = UblNamespaces.Cbc)]
        public IdentifierType UUID { get; set; }
    }

    [XmlRoot("Invoice", Namespace = Namespace)]
    [XmlType(Namespace = Namespace)]
    public class InvoiceType : BaseElement
    {
        public const string Namespace = "urn:oasis:names:specification:ubl:schema:xsd:Invoice-2";

        [XmlElement("TaxTotal", Namespace = UblNamespaces.Cac)]
        public TaxTotalType[] TaxTotal { get; set; }

        [XmlElement("InvoiceLine", Namespace = UblNamespaces.Cac)]
        public InvoiceLineType[] InvoiceLine { get; set; }
    }

    [XmlRoot("ApplicationResponse", Namespace = Namespace)]
    [XmlType(Namespace = Namespace)]
    public class ApplicationResponseType : BaseElement
    {
        public const string Namespace = "urn:oasis:names:specification:ubl:schema:xsd:ApplicationResponse-2";

        [XmlElement("DocumentResponse", Namespace = UblNamespaces.Cac)]
        public DocumentResponseType[] DocumentResponse { get; set; }

        public string GetResponseCode()
        {
            var response = Response();
            // Empty when there is no response or no response code.
            return response == null || response.ResponseCode == null ? string.Empty : response.ResponseCode.Value;
        }

        public string GetResponseDesc()
        {
            var response = Response();
            // All descriptions of the first response are joined with spaces; for example, "a" and
            // "b" give "a b".
            return response == null || response.Description == null ? string.Empty : string.Join(" ", response.Description.Select(d => d.Value));
        }

        /// <summary>
        /// The ID of the document the response answers.
        /// </summary>
        public string GetReferenceId()
        {
            var first = DocumentResponse == null ? null : DocumentResponse.FirstOrDefault();
            // Only the first document response counts; the result is empty when any link of the
            // chain is null.
            return first == null || first.DocumentReference == null || first.DocumentReference.ID == null ? string.Empty : first.DocumentReference.ID.Value;
        }

        /// <summary>
        /// Shared by the code and description accessors; null when DocumentResponse is null or
        /// empty.
        /// </summary>
        private ResponseType Response()
        {
            var first = DocumentResponse == null ? null : DocumentResponse.FirstOrDefault();
            return first == null ? null : first.Response;
        }
    }

    [XmlRoot("DespatchAdvice", Namespace = Namespace)]
    [XmlType(Namespace = Namespace)]
    public class DespatchAdviceType : BaseElement
    {
        public const string Namespace = "urn:oasis:names:specification:ubl:schema:xsd:DespatchAdvice-2";
    }

    [XmlRoot("ReceiptAdvice", Namespace = Namespace)]
    [XmlType(Namespace = Namespace)]
    public class ReceiptAdviceType : BaseElement
    {
        public const string Namespace = "urn:oasis:names:specification:ubl:schema:xsd:ReceiptAdvice-2";
    }
}
