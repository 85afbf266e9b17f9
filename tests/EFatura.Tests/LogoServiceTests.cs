/*
 * Runs LogoService operations against a FakePostBox whose client is written into the service's
 * private _fClient field. Each test then checks both the calls the fake logged and the rows the
 * service wrote to the database. Incoming documents are zipped envelopes built with EnvelopeTests
 * helpers. Sent envelopes are inserted directly through EFatZarfRepository, so status queries have
 * rows to update. Every test gets a fresh fake, closed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.ServiceModel;
using Dorlevel.EFatura.DataObjects.Entity;
using Dorlevel.EFatura.DataObjects.Repository;
using Dorlevel.EFatura.MainDoc;
using EFatura.EFaturaLogoService;
using EFatura.Utility;
using EFatura.Utility.LogoServiceObjects;
using EFaturaContracts;
using EFaturaLibs.Tests;
using Microsoft.Win32;
using Xunit;

namespace EFatura.Tests
{
    // LogoService's own steps, with its client pointed at a local PostBox service.
    [Collection("Services")]
    public class LogoServiceTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance per test, so each test has its own host, port and
        /// call log.
        /// </summary>
        private readonly FakePostBox _postBox = new FakePostBox();

        public LogoServiceTests()
        {
            Database.Configure();
        }

        public void Dispose()
        {
            _postBox.Dispose();
        }

        private LogoService Service(bool sealUsage)
        {
            // Module 999 does not log in when the settings are set.
            var service = new LogoService(false, 999);
            // Reflection on a private field: if it is renamed, GetField returns null and this line
            // throws NullReferenceException at run time.
            typeof(LogoService).GetField("_fClient", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(service, _postBox.Client());
            // The password is stored encrypted as in real settings; a logged "Login kullanici
            // sifre" therefore shows the service decrypted it. SEAL_USAGE selects between reading
            // application responses and reading invoice statuses. Branch 7 is the default branch
            // the download test expects.
            service.SignatureSettings = new TBLEIMZAREG { INTEGRATOR_USER = "kullanici", INTEGRATOR_PASSWORD = NCipherUtility.Encrypt<AesManaged>("sifre"), SEAL_USAGE = sealUsage, INTEGRATOR_BRANCH = 7 };
            return service;
        }

        private static DocumentType Document(string envelopeId, string receiver, string elementType, BaseElement element)
        {
            // One envelope holding a single element of the given type, zipped.
            var zip = EnvelopeTests.Zip(EnvelopeTests.Envelope(envelopeId, receiver, Tuple.Create(elementType, element)));
            // A fixed date keeps the document independent of when the test runs.
            return new DocumentType { binaryData = new base64BinaryData { Value = zip, contentType = "application/zip" }, fileName = envelopeId + ".zip", currentDate = new DateTime(2026, 3, 5) };
        }

        private static TBLEFATZARF Sent(string id)
        {
            var envelope = new TBLEFATZARF { ZARFID = id, TIP = 1, ZARFTIP = 1, SUBE_KODU = 7, TARIH = DateTime.Now };
            new EFatZarfRepository().InsertEnvelope(envelope);
            return envelope;
        }

        [Fact]
        public void GetDownloadDocuments_FilesReceivedEnvelopesUnderTheirBranch_AndReturnsTheFailedOnes()
        {
            // A random code between 1000 and 32766 makes a collision with an existing branch
            // unlikely; short matches SUBE_KODU's type.
            short branch = (short)new Random().Next(1000, short.MaxValue);
            // Makes the code a real branch, so the alias mapped to it is honoured.
            Database.Execute("INSERT INTO DORLEVEL.TBLISLETMELER (SIRKET, ISLETME_KODU, ADI) VALUES (:P0, :P1, 'Şube')", "L" + branch, branch);
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Two aliases: one maps to the new branch, the other to "yok", which is no branch
            // code.
            File.WriteAllText(Path.Combine(folder, "branch.config"), "<branches><branch alias=\"urn:mail:defaultpk@sube.com.tr\" code=\"" + branch + "\" /><branch alias=\"urn:mail:defaultpk@eski.com.tr\" code=\"yok\" /></branches>");
            // The 32-bit registry view; the program directory value points at the temp folder so
            // branch.config is read from there.
            var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            using (var key = hklm.CreateSubKey(@"Software\Dorlevel\9.0\Ticari"))
                key.SetValue("ProgramDizini", folder);
            try
            {
                string mapped = Guid.NewGuid().ToString(), plain = Guid.NewGuid().ToString(), tooLong = new string('X', 150), unreadable = Guid.NewGuid().ToString();
                // Three bytes that are no zip; the expected Calls have no receiveDone for it, so
                // it is never acknowledged.
                _postBox.Inbox.Enqueue(new DocumentType { binaryData = new base64BinaryData { Value = new byte[] { 1, 2, 3 } }, fileName = "bozuk.zip" });
                // The receiver's case differs from the config's alias and still maps to the
                // branch, so the match ignores case.
                _postBox.Inbox.Enqueue(Document(mapped, "urn:mail:DefaultPK@sube.com.tr", "INVOICE", RepositoryTests.NewInvoice()));
                // A 150-character envelope id is acknowledged yet then marked unreceived as a
                // failed envelope, as the last expected call shows.
                _postBox.Inbox.Enqueue(Document(tooLong, "urn:mail:defaultpk@alici.com.tr", "INVOICE", RepositoryTests.NewInvoice()));
                _postBox.Inbox.Enqueue(Document(plain, "urn:mail:defaultpk@alici.com.tr", "INVOICE", RepositoryTests.NewInvoice()));
                _postBox.Inbox.Enqueue(Document(unreadable, "urn:mail:defaultpk@eski.com.tr", "INVOICE", RepositoryTests.NewInvoice()));

                Service(false).GetDownloadDocuments(0);

                var repository = new EFatZarfRepository();
                // An alias whose code is no branch keeps the default branch.
                Assert.Equal(new object[] { branch, (short)7, "1200", (short)7 }, new object[] { repository.GetEnvelope(mapped).SUBE_KODU, repository.GetEnvelope(plain).SUBE_KODU, repository.GetEnvelope(plain).DURUM, repository.GetEnvelope(unreadable).SUBE_KODU });
                // Acknowledgements come in inbox order, and the MarkAsUnreceived for the failed
                // envelope comes after all of them.
                Assert.Equal(new[] { "receiveDone " + mapped + ".zip", "receiveDone " + tooLong + ".zip", "receiveDone " + plain + ".zip", "receiveDone " + unreadable + ".zip", "MarkAsUnreceived " + tooLong + " DOCUMENTTYPE=ENVELOPE" }, _postBox.Calls);
            }
            finally
            {
                // Runs even on failure; passing false means a missing key throws nothing.
                hklm.DeleteSubKeyTree(@"Software\Dorlevel\9.0\Ticari", false);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void GetApplicationResponseInvoiceByList_KeepsEachEnvelopesOwnAnswer()
        {
            // Queries the given envelopes and returns, per envelope, its DURUM then whether
            // GUNCELLEMETARIHI is set, e.g. "1300 True".
            Func<bool, List<TBLEFATZARF>, IEnumerable<string>> run = (sealUsage, sent) =>
            {
                Service(sealUsage).GetApplicationResponseInvoiceByList(sent.Select(e => new EnvelopeParams { Inckeyno = e.INCKEYNO, InstanceIdentifier = e.ZARFID }).ToList(), false, false);
                return sent.Select(e => Database.Rows("SELECT DURUM AS C0, GUNCELLEMETARIHI AS C1 FROM DORLEVEL.TBLEFATZARF WHERE ZARFID=:P0", e.ZARFID).Single()).Select(r => r[0] + " " + (r[1] != null));
            };
            var envelopes = Enumerable.Range(0, 4).Select(i => Sent(Guid.NewGuid().ToString())).ToList();
            // Envelope 0 gets an answer 1300, envelope 1 an invoice instead of an answer, envelope
            // 2 nothing, and envelope 3 an answer 1230.
            _postBox.Responses[envelopes[0].ZARFID] = Document(Guid.NewGuid().ToString(), null, "APPLICATIONRESPONSE", EnvelopeTests.Response("1300", envelopes[0].ZARFID));
            _postBox.Responses[envelopes[1].ZARFID] = Document(Guid.NewGuid().ToString(), null, "INVOICE", RepositoryTests.NewInvoice());
            _postBox.Responses[envelopes[3].ZARFID] = Document(Guid.NewGuid().ToString(), null, "APPLICATIONRESPONSE", EnvelopeTests.Response("1230", envelopes[3].ZARFID));

            // Only the real answers are written. 1300 also sets the update date and 1230 leaves it
            // empty; the invoice and the missing answer change nothing.
            Assert.Equal(new[] { "1300 True", " False", " False", "1230 False" }, run(true, envelopes));

            // Without a seal each envelope's invoice status is written; a fault as -1.
            var unsealed = Enumerable.Range(0, 3).Select(i => Sent(Guid.NewGuid().ToString())).ToList();
            // unsealed[1] stays unseeded, so the fake faults on it.
            _postBox.InvoiceStatuses[unsealed[0].ZARFID] = InvoiceStatus.WAITING_RESPONSE;
            _postBox.InvoiceStatuses[unsealed[2].ZARFID] = InvoiceStatus.SUCCEED;
            // WAITING_RESPONSE is written as 1220, SUCCEED as 1300, and the fault as -1 without an
            // update date.
            Assert.Equal(new[] { "1220 True", "-1 False", "1300 True" }, run(false, unsealed));
        }

        [Fact]
        public void GetCancelGIBEArchiveStatus_LogsInAgainWhenTheSessionExpired_AndReadsTheAnswer()
        {
            int code;
            string description;

            // The service starts with no session, so the first query gets LoginExpired, logs in
            // and asks again with "S1".
            Service(false).GetCancelGIBEArchiveStatus(Guid.NewGuid().ToString(), out code, out description);

            // The status query itself is not logged by the fake, so the single Login entry shows
            // exactly one re-login.
            Assert.Equal(new object[] { 3, "İptal onaylandı", "Login kullanici sifre" }, new object[] { code, description, _postBox.Calls.Single() });
        }

        [Fact]
        public void StatusQueries_PassOnAFaultOtherThanAnExpiredSession_AndTheDocumentListItsError()
        {
            int code;
            string description, envelopeId, gibDocNo;

            // With no session, this first query logs in on LoginExpired, retries and then gets
            // DocumentNotFound passed on.
            Assert.Equal("DocumentNotFound", Assert.Throws<FaultException>(() => Service(false).GetCancelGIBEArchiveStatus("yok", out code, out description)).Code.Name);
            // The fake faults here before checking any session, so no further login happens.
            Assert.Equal("DocumentNotFound", Assert.Throws<FaultException>(() => Service(false).GetDocumentStatus(1, "yok", out envelopeId, out code, out description)).Code.Name);
            Assert.Equal("DocumentNotFound", Assert.Throws<FaultException>(() => Service(false).GetGIBDocumentStatus("yok", out code, out description, out gibDocNo)).Code.Name);
            // Assert.Throws needs the exact type, so the list's failure must be a plain Exception
            // carrying the service's resultMsg.
            Assert.Equal("Liste alınamadı", Assert.Throws<Exception>(() => Service(false).GetDocumentList(DateTime.Today, DateTime.Today, 0, 1)).Message);
            // Four separate services, yet one Login: only the first query hits the session check.
            Assert.Equal("Login kullanici sifre", _postBox.Calls.Single());
        }

        [Fact]
        public void GetApplicationResponseEnvelope_GivesTheInvoiceStatusWithoutASeal()
        {
            var invoice = RepositoryTests.NewInvoice();
            // The envelope id is the invoice UUID, and the document row links the invoice to that
            // envelope.
            var envelope = Sent(invoice.UUID.Value);
            new EFatZarfRepository().InsertDocument(new TBLEFATURA { ZARF_INCKEYNO = envelope.INCKEYNO, UUID = invoice.UUID.Value });
            _postBox.InvoiceStatuses[invoice.UUID.Value] = InvoiceStatus.SUCCEED;
            string code = null, description = null;

            Service(false).GetApplicationResponseEnvelope(invoice.UUID.Value, envelope.INCKEYNO, false, ref code, ref description);

            // Without a seal, the envelope's answer is the invoice status: SUCCEED becomes "1300",
            // and the description is the fake's text.
            Assert.Equal(new[] { "1300", "Durum SUCCEED" }, new[] { code, description });
        }

        [Fact]
        public void UpdateGIBUser_LogsInAndMatchesTheAliasesToTheServicesList()
        {
            string vkn = new Random().Next(100000, int.MaxValue).ToString();
            var company = new CompanyRepository();
            // A is active ("E") and B inactive ("H") before the update.
            company.Save(new TBLEFATCARI { IDENTIFIER = vkn, ALIAS = "A", TITLE = "T", TARIH = DateTime.Today, AKTIF = "E" });
            company.Save(new TBLEFATCARI { IDENTIFIER = vkn, ALIAS = "B", TITLE = "T", TARIH = DateTime.Today, AKTIF = "H" });
            // The service lists B and C for the same identifier.
            _postBox.GibUser = new GibUserType
            {
                InvoicePkList = new[] { "B", "C" }.Select(a => new GibUserInfoType { Identifier = vkn, Alias = a, Title = "T", Type = "Özel", FirstCreationTime = DateTime.Today }).ToArray(),
                DespatchAdvicePkList = new GibUserInfoType[0]
            };

            Assert.True(Service(false).UpdateGIBUser(true, vkn, true, false));

            // The session id "S1" appears where CheckGibUser logs appStr, so the service passes
            // its session there.
            Assert.Equal(new[] { "Login kullanici sifre", "CheckGibUser S1 " + vkn }, _postBox.Calls);
            // A, missing from the service's list, becomes inactive; B is reactivated; C is added
            // as active.
            Assert.Equal("A/H,B/E,C/E", string.Join(",", company.GetTblEfatCari(vkn).OrderBy(c => c.ALIAS).Select(c => c.ALIAS + "/" + c.AKTIF)));
        }
    }
}
