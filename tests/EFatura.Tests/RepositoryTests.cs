/*
 * Runs the envelope helper and the repositories against the database that Database.Configure
 * prepares. NewInvoice and Received build the inputs: the sample invoice under a fresh UUID,
 * wrapped in a zipped envelope as a received documentType. The first test files a received
 * envelope twice and checks the single stored record, its document and XML, and the lookups. It
 * then checks an answer envelope, the status and reference updates, and a log entry. The second
 * test covers list replacement, branch lookup, the date filter of the e-archive reports, signed
 * XML updates, company records and a bulk user insert. Random numbers and GUIDs keep each run's
 * rows apart, since nothing here deletes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Dorlevel.EFatura.Common;
using Dorlevel.EFatura.DataObjects;
using Dorlevel.EFatura.DataObjects.Entity;
using Dorlevel.EFatura.DataObjects.Repository;
using Dorlevel.EFatura.MainDoc;
using Dorlevel.EFatura.Utility;
using EFatura.EFaturaWebService;
using EFatura.Enums;
using EFatura.Utility.LogoServiceObjects;
using EFaturaLibs.Tests;
using Xunit;

namespace EFatura.Tests
{
    public class RepositoryTests
    {
        public RepositoryTests()
        {
            // Runs once per process even though xUnit builds a new instance for every test; see
            // the lock in Database.Configure.
            Database.Configure();
        }

        /// <summary>
        /// The example invoice under a new UUID.
        /// </summary>
        internal static InvoiceType NewInvoice()
        {
            // Deserialized anew on each call, so callers can change the result freely.
            var invoice = (InvoiceType)Serialization.DeSerializeObject(EnvelopeTests.DataFile("invoice.xml"), typeof(InvoiceType));
            // A fresh UUID lets the same sample file be filed many times, once per call.
            invoice.UUID.Value = Guid.NewGuid().ToString();
            return invoice;
        }

        /// <summary>
        /// The envelope carries the given element under the given type name, with the receiving
        /// alias the envelope assertions expect. The fileName is what is read back later as
        /// DOSYAADI.
        /// </summary>
        internal static documentType Received(string envelopeId, string elementType, BaseElement element)
        {
            var zip = EnvelopeTests.Zip(EnvelopeTests.Envelope(envelopeId, "urn:mail:defaultpk@alici.com.tr", Tuple.Create(elementType, element)));
            return new documentType { binaryData = new base64Binary { Value = zip, contentType = "application/zip" }, fileName = envelopeId + ".zip" };
        }

        [Fact]
        public void ReceivedEnvelopes_AreFiledOnceWithTheirDocuments_AndTheirStatusesKept()
        {
            var helper = EnvelopeHelper.Instance;
            var repository = new EFatZarfRepository();
            var invoice = NewInvoice();
            string id = Guid.NewGuid().ToString();
            var date = new DateTime(2026, 3, 5, 10, 30, 0);
            // The same envelope id is processed a second time with another invoice and branch 5;
            // the assertions expect SUBE_KODU 4 and a single document, so the first filing is the
            // one kept.
            helper.ProcessDocumentWithoutResponse(Received(id, "INVOICE", invoice), 4, null, date, StateCodeType.stSuccessful, 2);
            helper.ProcessDocumentWithoutResponse(Received(id, "INVOICE", NewInvoice()), 5, null, date, StateCodeType.stSuccessful, 2);

            var envelope = repository.GetEnvelope(id);
            // Comparing object arrays checks all fields at once, element by element with object
            // equality, so the casts to short and byte are needed: a boxed int 2 would not equal a
            // short 2.
            Assert.Equal(new object[] { (short)2, (byte)1, (short)4, "1300", date, "urn:mail:defaultgb@gonderen.com.tr", "urn:mail:defaultpk@alici.com.tr", id + ".zip" },
                new object[] { envelope.TIP, envelope.ZARFTIP, envelope.SUBE_KODU, envelope.DURUM, envelope.TARIH, envelope.GONDEREN, envelope.ALICI, envelope.DOSYAADI });
            Assert.Equal(envelope.INCKEYNO, helper.GetEnvelope(envelope.INCKEYNO).INCKEYNO);
            Assert.Contains(id, helper.GetEnvelopeXmlByZarfInckeyno(envelope.INCKEYNO));
            byte zarfTip;
            // The out parameter returns the envelope type along with the documents.
            var document = Assert.Single(repository.GetEnvelopeInvoices(envelope.INCKEYNO, out zarfTip));
            Assert.Equal(new object[] { (byte)1, invoice.UUID.Value, invoice.ID.Value }, new object[] { zarfTip, document.UUID, document.FATIRS_NO });
            // The expected XML is the sample file with its UUID replaced by the new one, compared
            // with the stored bytes read as UTF-8.
            var received = XElement.Parse(EnvelopeTests.DataFile("invoice.xml"));
            received.Element(XName.Get("UUID", UblNamespaces.Cbc)).Value = invoice.UUID.Value;
            EnvelopeTests.AssertSameXml(received, Encoding.UTF8.GetString(document.XMLVERI));
            Assert.True(EFaturaRepository.GetInvoiceWithSameUuid(invoice.UUID.Value));
            // An unknown UUID gives InckeyNo -1 rather than null or an exception.
            Assert.Equal(-1, EFaturaRepository.GetEFaturaInckeyNo(Guid.NewGuid().ToString()).InckeyNo);

            // An answer to the invoice is filed as an application-response envelope and recorded on the invoice.
            string answerId = Guid.NewGuid().ToString();
            // A response pointing at the invoice's UUID; it is expected to be stored as envelope
            // type 3 and to write its code and description onto the invoice row.
            helper.ProcessDocumentWithoutResponse(Received(answerId, "APPLICATIONRESPONSE", EnvelopeTests.Response("RED", invoice.UUID.Value)), 4, null, date, StateCodeType.stEnvelopeHandledSuccessfully, 2);
            Assert.Equal(new object[] { (byte)3, "1200" }, new object[] { repository.GetEnvelope(answerId).ZARFTIP, repository.GetEnvelope(answerId).DURUM });
            // Columns are aliased C0, C1 and so on because Database.Rows reads them by those
            // names.
            const string documentSql = "SELECT YANITKODU AS C0, YANITACIKLAMA AS C1, YANITREFZARFID AS C2, XMLVERI AS C3 FROM DORLEVEL.TBLEFATURA WHERE UUID=:P0";
            Assert.Equal(new object[] { "RED", "Yanıt RED" }, Database.Rows(documentSql, invoice.UUID.Value).Single().Take(2));

            EFaturaRepository.UpdateZarfDurum("1230", "Alıcıdan hata döndü", id);
            EFaturaRepository.UpdateZarfGuncellemeTarihi(id);
            EFaturaRepository.UpdateYanitRefZarfId("REF-1", invoice.UUID.Value);
            // The bytes 1, 2, 3 are 24 bits, which encode in base64 as the four characters AQID
            // checked below.
            repository.MigrateXmlVeri(invoice.UUID.Value, new byte[] { 1, 2, 3 });
            var row = Database.Rows("SELECT DURUM AS C0, DURUMACIKLAMA AS C1, GUNCELLEMETARIHI AS C2 FROM DORLEVEL.TBLEFATZARF WHERE ZARFID=:P0", id).Single();
            var documentRow = Database.Rows(documentSql, invoice.UUID.Value).Single();
            // The update time is only checked for being set, so the assertion does not depend on
            // the clock.
            Assert.Equal(new object[] { "1230", "Alıcıdan hata döndü", true, "REF-1", "AQID" },
                new object[] { row[0], row[1], row[2] != null, documentRow[2], Convert.ToBase64String((byte[])documentRow[3]) });

            string message = "Log " + id;
            EFaturaRepository.InsertLog(message, LogEDocType.ldtEInvoice);
            // An e-invoice log entry is expected to be stored with BELGETIP 1.
            Assert.Equal((short)1, Database.Rows("SELECT BELGETIP AS C0 FROM DORLEVEL.TBLEFATLOG WHERE MESAJ=:P0", message).Single()[0]);
        }

        [Fact]
        public void Lists_AreReplacedSavedAndReadBack()
        {
            // A random user id keeps this run's rows apart from rows that earlier runs left in the
            // table.
            int user = new Random().Next(100000, int.MaxValue);
            EFaturaRepository.UpdateEntegEFat(new List<TBLENTEGEFAT> { new TBLENTEGEFAT { ZARFID = "Z1", UUID = "U1", USERID = user }, new TBLENTEGEFAT { ZARFID = "Z2", UUID = "U2", USERID = user } }, user);
            // The second call replaces the user's list: only Z3/U3 remains, not three rows.
            EFaturaRepository.UpdateEntegEFat(new List<TBLENTEGEFAT> { new TBLENTEGEFAT { ZARFID = "Z3", UUID = "U3", USERID = user } }, user);
            Assert.Equal("Z3/U3", string.Join(",", Database.Rows("SELECT ZARFID AS C0, UUID AS C1 FROM DORLEVEL.TBLENTEGEFAT WHERE USERID=:P0", user).Select(r => r[0] + "/" + r[1])));

            // Random.Next excludes its upper bound, so the value is at most 32766 and fits a
            // short.
            short branch = (short)new Random().Next(1000, short.MaxValue);
            Assert.False(EFaturaRepository.BranchExists(branch));
            // BranchExists is expected to read the branch table that this insert writes.
            Database.Execute("INSERT INTO DORLEVEL.TBLISLETMELER (SIRKET, ISLETME_KODU, ADI) VALUES (:P0, :P1, 'Şube')", "T" + branch, branch);
            Assert.True(EFaturaRepository.BranchExists(branch));

            var archive = new EArsivRepository();
            // Two reports, both at 14:00, on consecutive days.
            foreach (var day in new[] { 5, 6 })
                archive.InsertIVDEArsiv(new TBLEARSIVIVD { SUBE_KODU = branch, GIB_FATIRS_NO = "GIB" + day, TARIH = new DateTime(2026, 3, day, 14, 0, 0), UNVAN = "Alıcı A.Ş.", VKNTCKN = "1234567890", VERGIDAHILTUTAR = 118.5m, VERGITUTAR = 18.5m, ODENECEKTUTAR = 118.5m, PARABIRIMI = "TRY", GONDERIMSEKLI = 1, KAYITTARIHI = DateTime.Now, KAYITYAPANKUL = "SERVIS" });
            // A range whose start and end are the same day still returns that day's 14:00 report,
            // so the end date is expected to include its whole day.
            var ivd = Assert.Single(EFaturaRepository.GetIVDEArchiveDocs(new DateTime(2026, 3, 5), new DateTime(2026, 3, 5), branch));
            Assert.Equal(new object[] { "GIB5", 118.5m, (short)1, "Alıcı A.Ş." }, new object[] { ivd.GIB_FATIRS_NO, ivd.VERGIDAHILTUTAR, ivd.GONDERIMSEKLI, ivd.UNVAN });
            Assert.Equal(2, EFaturaRepository.GetIVDEArchiveDocs(new DateTime(2026, 3, 5), new DateTime(2026, 3, 6), branch).Count);

            int key = new Random().Next(100000, int.MaxValue);
            // Rows are inserted directly with only a key and UUID, enough for UpdateSignedXml to
            // find them.
            Database.Execute("INSERT INTO DORLEVEL.TBLEARSIV (INCKEYNO, UUID) VALUES (:P0, 'U')", key);
            Database.Execute("INSERT INTO DORLEVEL.TBLEMUSTAHSIL (INCKEYNO, UUID) VALUES (:P0, 'U')", key);
            archive.UpdateSignedXml(key, new byte[] { 7 });
            // Each repository writes IMZALIXML in its own table; the reads below show neither
            // write touched the other table.
            new EMustahsilRepository().UpdateSignedXml(key, new byte[] { 8 });
            Assert.Equal(new byte[] { 7 }, (byte[])Database.Rows("SELECT IMZALIXML AS C0 FROM DORLEVEL.TBLEARSIV WHERE INCKEYNO=:P0", key).Single()[0]);
            Assert.Equal(new byte[] { 8 }, (byte[])Database.Rows("SELECT IMZALIXML AS C0 FROM DORLEVEL.TBLEMUSTAHSIL WHERE INCKEYNO=:P0", key).Single()[0]);

            var company = new CompanyRepository();
            string vkn = key.ToString();
            company.Save(new TBLEFATCARI { IDENTIFIER = vkn, ALIAS = "urn:mail:defaultpk@a.com", TITLE = "A", EFATTYPE = "Özel", TARIH = new DateTime(2020, 1, 2), AKTIF = "E" });
            company.Save(new TBLEIRSCARI { IDENTIFIER = vkn, ALIAS = "urn:mail:irsaliyepk@a.com", TITLE = "A", EFATTYPE = "Özel", TARIH = new DateTime(2020, 1, 2), AKTIF = "E" });
            // Only the e-invoice record changes to H; the dispatch record with the same identifier
            // is expected to stay E.
            company.UpdateEFatCariAktif(vkn, "urn:mail:defaultpk@a.com", "H");
            Assert.Equal("urn:mail:defaultpk@a.com/H", string.Join(",", company.GetTblEfatCari(vkn).Select(c => c.ALIAS + "/" + c.AKTIF)));
            Assert.Equal("urn:mail:irsaliyepk@a.com/E", string.Join(",", company.GetTblEIrsCari(vkn).Select(c => c.ALIAS + "/" + c.AKTIF)));

            var users = new List<FatIrsUser>
            {
                new FatIrsUser { Identifier = vkn, Alias = "urn:mail:defaultpk@a.com", Title = "A\tB", Type = "Özel", RegisterTime = new DateTime(2020, 1, 2, 3, 4, 5), FatIrsUserType = IrsFatUserEnum.Fatura },
                new FatIrsUser { Identifier = vkn, Alias = "urn:mail:irsaliyepk@a.com", Title = "A", Type = "Özel", RegisterTime = new DateTime(2020, 1, 2), FatIrsUserType = IrsFatUserEnum.Irsaliye }
            };
            // The return value is a message carrying the number of users saved.
            Assert.Equal("2 kullanıcı kaydedildi.", new UserListRepository().CreateFileForBulkInsert(users));
            Assert.Equal("urn:mail:defaultpk@a.com A B 1 2020-01-02 03:04:05,urn:mail:irsaliyepk@a.com A 2 2020-01-02 00:00:00",
                string.Join(",", Database.Rows("SELECT ALIAS AS C0, TITLE AS C1, BELGETIP AS C2, REGISTERTIME AS C3 FROM DORLEVEL.TBLGIBKULLANICI ORDER BY ALIAS").Select(r => string.Format("{0} {1} {2} {3:yyyy-MM-dd HH:mm:ss}", r))));
        }
    }
}
