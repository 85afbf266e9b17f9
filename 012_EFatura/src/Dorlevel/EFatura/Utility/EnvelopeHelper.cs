/*
 * Unzips a received envelope, deserializes it into a StandardBusinessDocument, keeps its XML text
 * and splits its package into elements, then files it. ProcessDocumentWithoutResponse first checks
 * TBLEFATZARF for the instance identifier and then inserts the envelope row. It then walks the
 * elements, inserting TBLEFATURA rows under the new key or updating the document an application
 * response refers to. Repositories are created per call, and the helper keeps no state of its own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Dorlevel.EFatura.DataObjects.Entity;
using Dorlevel.EFatura.DataObjects.Repository;
using Dorlevel.EFatura.Envelope;
using Dorlevel.EFatura.MainDoc;
using EFatura.Enums;

namespace Dorlevel.EFatura.Utility
{
    /// <summary>
    /// A received envelope: its XML, the envelope object and its documents.
    /// </summary>
    public class InsertEnvelopeRequest
    {
        /// <summary>
        /// Text of the unzipped bytes, read as UTF-8 unless a byte order mark says otherwise; it is
        /// stored as ZARFXML.
        /// </summary>
        public string XmlString { get; set; }

        public StandardBusinessDocument StandardBusinessDocument { get; set; }

        /// <summary>
        /// An empty list, not null, when the envelope has no Package.
        /// </summary>
        public List<BaseElement> PackageElements { get; set; }
    }

    /// <summary>
    /// Reads envelopes and files received ones into TBLEFATZARF and TBLEFATURA.
    /// </summary>
    public class EnvelopeHelper
    {
        /// <summary>
        /// The helper has no fields, so this one shared instance can serve every caller.
        /// </summary>
        public static readonly EnvelopeHelper Instance = new EnvelopeHelper();

        public TBLEFATZARF GetEnvelope(int inckeyNo)
        {
            return new EFatZarfRepository().GetEnvelope(inckeyNo);
        }

        public string GetEnvelopeXmlByZarfInckeyno(int inckeyNo)
        {
            var envelope = GetEnvelope(inckeyNo);
            // Null when no envelope has that key, as well as when its ZARFXML is null.
            return envelope == null ? null : envelope.ZARFXML;
        }

        public void InsertLog(string message)
        {
            EFaturaRepository.InsertLog(message, LogEDocType.ldtEInvoice);
        }

        /// <summary>
        /// Opens a zipped envelope.
        /// </summary>
        public InsertEnvelopeRequest GetInsertEnvelopeRequest(byte[] zip)
        {
            // The same extracted bytes feed both the deserialized object and XmlString, so the
            // stored XML is exactly what was parsed.
            byte[] data = ZipOperations.Extract(zip);
            var document = (StandardBusinessDocument)Serialization.DeSerializeObject(data, typeof(StandardBusinessDocument));
            return new InsertEnvelopeRequest
            {
                XmlString = new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd(),
                StandardBusinessDocument = document,
                PackageElements = document.Package == null ? new List<BaseElement>() : document.Package.ParseElements()
            };
        }

        /// <summary>
        /// Files a received envelope under the branch with the state, without answering it: the envelope
        /// (TIP tip; ZARFTIP 3 for an application or receipt advice, else 1) and each invoice or despatch
        /// it carries; an application response records its code on the document it answers. An envelope
        /// filed before is left as it is.
        /// </summary>
        public void ProcessDocumentWithoutResponse(global::EFatura.EFaturaWebService.documentType document, short branchCode, string oldData, DateTime date, StateCodeType state, int tip)
        {
            var repository = new EFatZarfRepository();
            var request = GetInsertEnvelopeRequest(document.binaryData.Value);
            var header = request.StandardBusinessDocument.StandardBusinessDocumentHeader;
            string zarfId = header.DocumentIdentification.InstanceIdentifier;
            // A second arrival of the same envelope is only logged, and returns before any row is
            // written.
            if (repository.GetEnvelope(zarfId) != null)
            {
                InsertLog(string.Format("{0} zarfı daha önce kaydedilmiş.", zarfId));
                return;
            }

            // One application response or receipt advice anywhere in the package gives ZARFTIP 3;
            // invoices alone give 1.
            bool response = request.PackageElements.Any(e => e is ApplicationResponseType || e is ReceiptAdviceType);
            var envelope = new TBLEFATZARF
            {
                ZARFID = zarfId, TIP = (short)tip, ZARFTIP = (byte)(response ? 3 : 1), SUBE_KODU = branchCode,
                GONDEREN = Identifier(header.Sender), ALICI = Identifier(header.Receiver), DOSYAADI = document.fileName, TARIH = date,
                DURUM = ((int)state).ToString(), ZARFXML = request.XmlString
            };
            // The returned key ties each TBLEFATURA row to this envelope, so the envelope must be
            // inserted before the loop.
            int inckeyNo = repository.InsertEnvelope(envelope);

            foreach (var element in request.PackageElements)
            {
                var answer = element as ApplicationResponseType;
                // A response gets no row of its own. Receipt advices and other element types are
                // neither inserted nor used for updates.
                if (answer != null)
                    repository.UpdateResponse(answer.GetReferenceId(), answer.GetResponseCode(), answer.GetResponseDesc());
                else if (element is InvoiceType || element is DespatchAdviceType)
                    repository.InsertDocument(new TBLEFATURA
                    {
                        ZARF_INCKEYNO = inckeyNo, UUID = element.UUID == null ? null : element.UUID.Value, FATIRS_NO = element.ID == null ? null : element.ID.Value,
                        XMLVERI = Encoding.UTF8.GetBytes(Serialization.SerializeObject(element))
                    });
            }
        }

        /// <summary>
        /// The first partner's identifier. It is null for a null or empty array, or when that
        /// partner has no Identifier.
        /// </summary>
        private static string Identifier(Partner[] partners)
        {
            var partner = partners == null ? null : partners.FirstOrDefault();
            return partner == null || partner.Identifier == null ? null : partner.Identifier.Value;
        }
    }
}
