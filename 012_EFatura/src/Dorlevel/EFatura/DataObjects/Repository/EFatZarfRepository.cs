/*
 * Reads and writes envelopes and the documents they carry. InsertEnvelope writes an envelope and
 * then reads it back by ZARFID to learn its key, which documents refer to in ZARF_INCKEYNO.
 * GetEnvelopeInvoices returns an envelope's documents ordered by their INCKEYNO, together with the
 * envelope's ZARFTIP. MapEnvelope is the row mapping for both GetEnvelope lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorlevel.EFatura.DataObjects.Entity;

namespace Dorlevel.EFatura.DataObjects.Repository
{
    /// <summary>
    /// Envelopes (TBLEFATZARF) and their documents (TBLEFATURA).
    /// </summary>
    public class EFatZarfRepository : BaseRepository
    {
        private const string EnvelopeColumns = "INCKEYNO, ZARFID, TIP, ZARFTIP, SUBE_KODU, GONDEREN, ALICI, DOSYAADI, TARIH, DURUM, ZARFXML";
        /// <summary>
        /// The statement ends with WHERE, so each GetEnvelope appends its own condition.
        /// </summary>
        private const string EnvelopeSql = "SELECT " + EnvelopeColumns + " FROM {0}TBLEFATZARF WHERE ";
        private const string InsertEnvelopeSql = "INSERT INTO {0}TBLEFATZARF (ZARFID, TIP, ZARFTIP, SUBE_KODU, GONDEREN, ALICI, DOSYAADI, TARIH, DURUM, ZARFXML)"
            + " VALUES ({1}ZARFID, {1}TIP, {1}ZARFTIP, {1}SUBE_KODU, {1}GONDEREN, {1}ALICI, {1}DOSYAADI, {1}TARIH, {1}DURUM, {1}ZARFXML)";
        private const string DocumentSql = "SELECT ZARF_INCKEYNO, UUID, FATIRS_NO, XMLVERI FROM {0}TBLEFATURA WHERE ZARF_INCKEYNO={1}ZARF_INCKEYNO ORDER BY INCKEYNO";
        private const string InsertDocumentSql = "INSERT INTO {0}TBLEFATURA (ZARF_INCKEYNO, UUID, FATIRS_NO, XMLVERI) VALUES ({1}ZARF_INCKEYNO, {1}UUID, {1}FATIRS_NO, {1}XMLVERI)";
        private const string UpdateResponseSql = "UPDATE {0}TBLEFATURA SET YANITKODU={1}YANITKODU, YANITACIKLAMA={1}YANITACIKLAMA WHERE UUID={1}UUID";
        private const string MigrateXmlVeriSql = "UPDATE {0}TBLEFATURA SET XMLVERI={1}XMLVERI WHERE UUID={1}UUID";

        public TBLEFATZARF GetEnvelope(int inckeyNo)
        {
            // FirstOrDefault gives null when no envelope has the key.
            return Query(EnvelopeSql + "INCKEYNO={1}INCKEYNO", new Dictionary<string, object> { { "INCKEYNO", inckeyNo } }, MapEnvelope).FirstOrDefault();
        }

        public TBLEFATZARF GetEnvelope(string zarfId)
        {
            // If several envelopes share the ZARFID, the first row returned is used; null comes
            // back when there is none.
            return Query(EnvelopeSql + "ZARFID={1}ZARFID", new Dictionary<string, object> { { "ZARFID", zarfId } }, MapEnvelope).FirstOrDefault();
        }

        /// <summary>
        /// Inserts the envelope and gives its key.
        /// </summary>
        public int InsertEnvelope(TBLEFATZARF envelope)
        {
            Execute(InsertEnvelopeSql, new Dictionary<string, object>
            {
                { "ZARFID", envelope.ZARFID }, { "TIP", envelope.TIP }, { "ZARFTIP", (short)envelope.ZARFTIP }, { "SUBE_KODU", envelope.SUBE_KODU },
                { "GONDEREN", envelope.GONDEREN }, { "ALICI", envelope.ALICI }, { "DOSYAADI", envelope.DOSYAADI }, { "TARIH", envelope.TARIH },
                { "DURUM", envelope.DURUM }, { "ZARFXML", envelope.ZARFXML }
            });
            // The key is learned by reading back by ZARFID, so it depends on that ZARFID naming
            // this envelope. If the read finds nothing, reading INCKEYNO throws
            // NullReferenceException. The entity is updated in place as well as returned.
            envelope.INCKEYNO = GetEnvelope(envelope.ZARFID).INCKEYNO;
            return envelope.INCKEYNO;
        }

        public void InsertDocument(TBLEFATURA document)
        {
            Execute(InsertDocumentSql, new Dictionary<string, object>
            {
                { "ZARF_INCKEYNO", document.ZARF_INCKEYNO }, { "UUID", document.UUID }, { "FATIRS_NO", document.FATIRS_NO }, { "XMLVERI", document.XMLVERI }
            });
        }

        /// <summary>
        /// Records the receiver's answer to the document with the UUID.
        /// </summary>
        public void UpdateResponse(string uuid, string code, string description)
        {
            // The match is by UUID alone, so every document row with the UUID gets the code and
            // description.
            Execute(UpdateResponseSql, new Dictionary<string, object> { { "YANITKODU", code }, { "YANITACIKLAMA", description }, { "UUID", uuid } });
        }

        public TBLEFATURA[] GetEnvelopeInvoices(int envelopeInckeyNo, out byte zarfTip)
        {
            var envelope = GetEnvelope(envelopeInckeyNo);
            // A missing envelope gives zarfTip 0, which is neither 1 nor 3, and the document query
            // still runs.
            zarfTip = envelope == null ? (byte)0 : envelope.ZARFTIP;
            // XMLVERI is read with as byte[], so a value that is not a byte array maps to null.
            return Query(DocumentSql, new Dictionary<string, object> { { "ZARF_INCKEYNO", envelopeInckeyNo } }, f => new TBLEFATURA
            {
                ZARF_INCKEYNO = Convert.ToInt32(f("ZARF_INCKEYNO")), UUID = f("UUID") as string, FATIRS_NO = f("FATIRS_NO") as string, XMLVERI = f("XMLVERI") as byte[]
            }).ToArray();
        }

        /// <summary>
        /// Keeps the envelope data as the document's data.
        /// </summary>
        public void MigrateXmlVeri(string uuid, byte[] data)
        {
            // The match is by UUID alone, so every document with that UUID gets the new data.
            Execute(MigrateXmlVeriSql, new Dictionary<string, object> { { "XMLVERI", data }, { "UUID", uuid } });
        }

        private static TBLEFATZARF MapEnvelope(Func<string, object> f)
        {
            return new TBLEFATZARF
            {
                INCKEYNO = Convert.ToInt32(f("INCKEYNO")), ZARFID = f("ZARFID") as string, TIP = Convert.ToInt16(f("TIP")), ZARFTIP = Convert.ToByte(f("ZARFTIP")),
                SUBE_KODU = Convert.ToInt16(f("SUBE_KODU")), GONDEREN = f("GONDEREN") as string, ALICI = f("ALICI") as string, DOSYAADI = f("DOSYAADI") as string,
                TARIH = f("TARIH") as DateTime?, DURUM = f("DURUM") as string, ZARFXML = f("ZARFXML") as string
            };
        }
    }
}
