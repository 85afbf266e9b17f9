/*
 * Checks CyberService against a fake connector service that the test class itself implements and
 * hosts over HTTP on a free local port. Service builds a CyberService whose private client is
 * swapped for one aimed at that host, then each test runs one CyberService step. The explicit
 * interface members at the end answer the service's calls from the queued inbox and the response
 * map, and record login, receiveDone and sendApplicationResponse in _calls for the asserts. xUnit
 * makes a new instance per test, so every test gets its own host, port, queues and call list, and
 * Dispose closes that host.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using System.Xml.Linq;
using Dorlevel.EFatura.DataObjects.Entity;
using Dorlevel.EFatura.DataObjects.Repository;
using Dorlevel.EFatura.MainDoc;
using Dorlevel.EFatura.Utility;
using EFatura.EFaturaCyberService;
using EFatura.Utility;
using EFaturaContracts;
using EFaturaLibs.Tests;
using Xunit;
using static Tests.StandIn;

namespace EFatura.Tests
{
    // CyberService's own steps, with its client pointed at a local connector service.
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    [Collection("Services")]
    public class CyberServiceTests : DorlevelLogoConnectorService, IDisposable
    {
        /// <summary>
        /// ServiceHost accepts this very object as the service only because the ServiceBehavior
        /// attribute makes it single-instance; the Services collection keeps these tests from
        /// running in parallel with the others in that collection.
        /// </summary>
        private readonly ServiceHost _host;
        private readonly string _address;
        private readonly Queue<documentType> _inbox = new Queue<documentType>();
        private readonly Dictionary<string, documentType> _responses = new Dictionary<string, documentType>();
        private readonly List<string> _calls = new List<string>();
        private documentType _sent;

        public CyberServiceTests()
        {
            Database.Configure();
            _address = "http://localhost:" + FreePort() + "/connector";
            _host = new ServiceHost(this);
            // MaxReceivedMessageSize is raised from the binding's default of 65536 bytes so that
            // zipped envelopes of any size get through; the client in Service uses the same
            // setting.
            _host.AddServiceEndpoint(typeof(DorlevelLogoConnectorService), new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, _address);
            _host.Open();
        }

        public void Dispose()
        {
            _host.Close();
        }

        private CyberService Service(bool sealUsage)
        {
            var service = new CyberService(false);
            // fClient is replaced by reflection, so every connector call the service makes lands
            // on this class's interface members.
            typeof(CyberService).GetField("fClient", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(service, new DorlevelLogoConnectorServiceClient(new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, new EndpointAddress(_address)));
            // The password is stored AES-encrypted, yet the first test expects the login to carry
            // "sifre", so the service decrypts it before logging in; INTEGRATOR_BRANCH 9 comes
            // back as the filed envelope's SUBE_KODU.
            service.SignatureSettings = new TBLEIMZAREG { INTEGRATOR_USER = "kullanici", INTEGRATOR_PASSWORD = NCipherUtility.Encrypt<AesManaged>("sifre"), INTEGRATOR_VERSION = "2", SEAL_USAGE = sealUsage, INTEGRATOR_BRANCH = 9 };
            return service;
        }

        private static documentType Document(string envelopeId, string elementType, BaseElement element)
        {
            return new documentType { binaryData = EnvelopeTests.Zip(EnvelopeTests.Envelope(envelopeId, "urn:mail:defaultgb@alici.com.tr", Tuple.Create(elementType, element))), fileName = envelopeId + ".zip", currentDate = new DateTime(2026, 3, 5) };
        }

        [Fact]
        public void GetApplicationResponseEnvelope_FilesTheReceivedEnvelopes_ThenReadsTheAnswer()
        {
            string received = Guid.NewGuid().ToString(), sent = Guid.NewGuid().ToString();
            _inbox.Enqueue(Document(received, "INVOICE", RepositoryTests.NewInvoice()));
            // A document that cannot be filed is not acknowledged, so the service keeps it.
            _inbox.Enqueue(new documentType { binaryData = new byte[] { 1, 2, 3 }, fileName = "BAD.zip" });
            // The answer is keyed by sent, the id passed to GetApplicationResponseEnvelope, so its
            // code 1300 and text "Yanıt 1300" are what come back through code and description.
            _responses[sent] = Document(Guid.NewGuid().ToString(), "APPLICATIONRESPONSE", EnvelopeTests.Response("1300", sent));
            string code = null, description = null;

            Service(false).GetApplicationResponseEnvelope(sent, 1, true, ref code, ref description);

            var envelope = new EFatZarfRepository().GetEnvelope(received);
            // The expected values are cast to short because a boxed int 9 does not equal a boxed
            // short 9 when Assert.Equal compares the object arrays element by element.
            Assert.Equal(new object[] { (short)9, "1300", (short)2 }, new object[] { envelope.SUBE_KODU, envelope.DURUM, envelope.TIP });
            // The exact list shows that only the good document is acknowledged, that BAD.zip gets
            // no receiveDone, and that no logout is made.
            Assert.Equal(new[] { "login kullanici sifre 2", "receiveDone " + received + ".zip" }, _calls);
            Assert.Equal(new[] { "1300", "Yanıt 1300" }, new[] { code, description });
        }

        [Fact]
        public void SendIntegratorApplicationResponse_SendsOnlyTheAnswerUnderItsFileName()
        {
            string xml = EnvelopeTests.DataFile("ApplicationResponse.xml");
            var answer = (ApplicationResponseType)Serialization.DeSerializeObject(xml, typeof(ApplicationResponseType));
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".zip");
            File.WriteAllBytes(file, Document("ENV-A", "APPLICATIONRESPONSE", answer).binaryData);
            try
            {
                Service(false).SendIntegratorApplicationResponse(file);

                Assert.Equal("sendApplicationResponse urn:mail:defaultgb@alici.com.tr", _calls[1]);
                Assert.Equal(new[] { Path.GetFileName(file), MD5Hash.GetMD5Hash(file) }, new[] { _sent.fileName, _sent.hash });
                // The sent zip holds only the answer's XML, not the envelope it was read from.
                EnvelopeTests.AssertSameXml(XElement.Parse(xml), Encoding.UTF8.GetString(ZipOperations.Extract(_sent.binaryData)));
            }
            finally
            {
                File.Delete(file);
            }
        }

        void DorlevelLogoConnectorService.login(loginType login, out string sessionId) { _calls.Add("login " + login.userName + " " + login.passWord + " " + login.versio); sessionId = "S2"; }

        void DorlevelLogoConnectorService.logout(string sessionId) { _calls.Add("logout"); }

        /// <summary>
        /// Returns false with a null document when no answer was registered for the identifier.
        /// </summary>
        bool DorlevelLogoConnectorService.getApplicationResponse(string instanceIdentifier, string sessionId, out documentType document) { return _responses.TryGetValue(instanceIdentifier, out document); }

        bool DorlevelLogoConnectorService.receiveDocument(string sessionId, out documentType document)
        {
            // Hands out the queued documents in order, then reports false with null once the queue
            // is empty.
            document = _inbox.Count > 0 ? _inbox.Dequeue() : null;
            return document != null;
        }

        void DorlevelLogoConnectorService.receiveDone(string fileId, string sessionId) { _calls.Add("receiveDone " + fileId); }

        void DorlevelLogoConnectorService.sendApplicationResponse(documentType document, string receiverAlias, string sessionId) { _calls.Add("sendApplicationResponse " + receiverAlias); _sent = document; }

        /// <summary>
        /// Neither test expects these sends; a call would reach the service as a fault.
        /// </summary>
        bool DorlevelLogoConnectorService.sendEnvelope(documentType document, string sessionId) { throw new NotSupportedException(); }

        bool DorlevelLogoConnectorService.sendInvoice(documentType document, string alias, string sessionId) { throw new NotSupportedException(); }
    }
}
