/*
 * Hosts an in-process WCF PostBox service on a local HTTP address, so a real generated client can
 * be pointed at it. Tests seed its queue and dictionaries before a call and read Calls afterwards.
 * The host serves this one object with single concurrency, so every request sees the same fields
 * and touches them one at a time. The object is also its own service behavior and error handler,
 * so a FaultException thrown by an operation reaches the client with its code. Operations with no
 * canned answer throw NotSupportedException or a DocumentNotFound fault. The constructor opens the
 * host and Dispose closes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using EFatura.EFaturaLogoService;
using static Tests.StandIn;

namespace EFatura.Tests
{
    // A PostBox service on a free local port that answers from what the test puts in it and keeps the calls.
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single)]
    internal class FakePostBox : IPostBoxService, IServiceBehavior, IErrorHandler, IDisposable
    {
        /// <summary>
        /// Owned by this object: it is opened in the constructor and closed in Dispose.
        /// </summary>
        private readonly ServiceHost _host;
        public readonly string Address;
        /// <summary>
        /// receiveDocument takes one document per call in enqueue order; an empty queue answers a
        /// null document and false.
        /// </summary>
        public readonly Queue<DocumentType> Inbox = new Queue<DocumentType>();
        /// <summary>
        /// Keyed by instance identifier; an unseeded key makes getApplicationResponse answer false
        /// with a null document.
        /// </summary>
        public readonly Dictionary<string, DocumentType> Responses = new Dictionary<string, DocumentType>();
        /// <summary>
        /// getInvoiceStatus indexes this directly, so an unseeded uuid raises KeyNotFoundException
        /// inside the service. ProvideFault leaves that as the host's default fault, not a
        /// FaultException with a code.
        /// </summary>
        public readonly Dictionary<string, InvoiceStatus> InvoiceStatuses = new Dictionary<string, InvoiceStatus>();
        /// <summary>
        /// CheckGibUser returns this as the only element of its array, so if it is left unset the
        /// array holds a single null.
        /// </summary>
        public GibUserType GibUser;
        /// <summary>
        /// Only Login, Logout, receiveDone, getApplicationResponse, MarkAsUnreceived and
        /// CheckGibUser write here, in call order. Tests compare the whole list, so logging another
        /// operation changes their expectations.
        /// </summary>
        public readonly List<string> Calls = new List<string>();

        public FakePostBox()
        {
            // FreePort comes from the statically imported StandIn class; each instance gets its
            // own address.
            Address = "http://localhost:" + FreePort() + "/PostBoxService.svc";
            // Passing an instance rather than a type needs InstanceContextMode.Single, which the
            // class attribute sets.
            _host = new ServiceHost(this);
            // Without the raised limit, WCF's 64 KB default would reject zipped documents larger
            // than that; the client in Client() uses the same setting.
            _host.AddServiceEndpoint(typeof(IPostBoxService), new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, Address);
            // Must come before Open: behaviors apply when the host opens, which is when
            // ApplyDispatchBehavior installs this object as error handler.
            _host.Description.Behaviors.Add(this);
            _host.Open();
        }

        public PostBoxServiceClient Client()
        {
            // A new client per call over the same binding; the caller owns it.
            return new PostBoxServiceClient(new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, new EndpointAddress(Address));
        }

        public void Dispose()
        {
            _host.Close();
        }

        // Mono's service answers every exception as an internal fault: a fault of the service's own is sent with its code.
        public void ApplyDispatchBehavior(ServiceDescription description, ServiceHostBase host)
        {
            // Registered on every channel dispatcher so faults from any endpoint pass through
            // ProvideFault.
            foreach (ChannelDispatcher dispatcher in host.ChannelDispatchers)
                dispatcher.ErrorHandlers.Add(this);
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            // Only FaultException is rewritten; any other exception keeps the fault the host
            // built.
            var own = error as FaultException;
            if (own != null)
                fault = Message.CreateMessage(version, MessageFault.CreateFault(own.Code, own.Reason), own.Action);
        }

        public bool HandleError(Exception error) { return true; }
        public void AddBindingParameters(ServiceDescription description, ServiceHostBase host, Collection<ServiceEndpoint> endpoints, BindingParameterCollection parameters) { }
        public void Validate(ServiceDescription description, ServiceHostBase host) { }

        /// <summary>
        /// Accepts any credentials and answers session "S1". The log shows the user and password as
        /// received, so tests can see whether the caller decrypted the password.
        /// </summary>
        public bool Login(out string sessionID, LoginType login) { Calls.Add("Login " + login.userName + " " + login.passWord); sessionID = "S1"; return true; }

        public bool Logout(string sessionID) { Calls.Add("Logout"); return true; }

        public bool receiveDocument(out DocumentType document, string sessionID)
        {
            // A null document is what tells the caller nothing is left.
            document = Inbox.Count > 0 ? Inbox.Dequeue() : null;
            return document != null;
        }

        public bool receiveDone(string fileID, string sessionID) { Calls.Add("receiveDone " + fileID); return true; }

        public bool getApplicationResponse(out DocumentType appResp, string instanceIdentifier, string sessionID)
        {
            Calls.Add("getApplicationResponse " + instanceIdentifier);
            return Responses.TryGetValue(instanceIdentifier, out appResp);
        }

        public void getInvoiceStatus(out InvoiceStatus status, out string statusDescription, out string envelopeIdentifier, string invoiceUuid, string sessionID)
        {
            status = InvoiceStatuses[invoiceUuid];
            // Tests compare this text, e.g. "Durum SUCCEED" for InvoiceStatus.SUCCEED.
            statusDescription = "Durum " + status;
            envelopeIdentifier = string.Empty;
        }

        public eFaturaWebServiceResultType MarkAsUnreceived(string sessionID, string uuid, string[] paramList)
        {
            // Logs only the first parameter, so paramList must hold at least one element.
            Calls.Add("MarkAsUnreceived " + uuid + " " + paramList[0]);
            return new eFaturaWebServiceResultType { resultCode = 1 };
        }

        public eFaturaWebServiceResultType CheckGibUser(out GibUserType[] users, string appStr, string[] vknTcknList)
        {
            Calls.Add("CheckGibUser " + appStr + " " + string.Join(",", vknTcknList));
            users = new[] { GibUser };
            return new eFaturaWebServiceResultType { resultCode = 1 };
        }

        /// <summary>
        /// These operations have no canned answer; a call to one reaches the client as the host's
        /// default fault.
        /// </summary>
        public bool sendEnvelope(DocumentType document, string sessionID) { throw new NotSupportedException(); }
        public bool sendInvoice(DocumentType invoice, string alias, string sessionID) { throw new NotSupportedException(); }
        public bool sendApplicationResponse(DocumentType appResp, string alias, string sessionID) { throw new NotSupportedException(); }
        public void getAppRespStatus(out AppRespStatus status, out string statusDescription, out string envelopeIdentifier, string appRespUuid, string sessionID) { throw new NotSupportedException(); }
        /// <summary>
        /// Unlike its neighbours, this fails with DocumentNotFound for any input, letting status
        /// tests see a fault passed on.
        /// </summary>
        public void getDocumentStatus(out int status, out string statusDescription, out string envelopeIdentifier, int documentType, string uuid, long id, string sessionID) { throw NotFound(); }
        public eFaturaWebServiceResultType GetDocumentStatus1(string sessionID, string uuid, string[] paramList, out DocumentStatusType documentStatus) { throw NotFound(); }
        public eFaturaWebServiceResultType GetDocument(out ElementType document, string sessionID, string[] paramList) { throw new NotSupportedException(); }
        public eFaturaWebServiceResultType GetDocumentDone(string sessionID, string uuid, string[] paramList) { throw new NotSupportedException(); }
        public eFaturaWebServiceResultType GetDocumentData1(string sessionID, string uuid, string[] paramList, out DocumentType document) { throw new NotSupportedException(); }
        public eFaturaWebServiceResultType GetDocumentList(out Document[] documents, string sessionID, string[] paramList)
        {
            // A failed list: result code 0 with a message and no documents.
            documents = null;
            return new eFaturaWebServiceResultType { resultCode = 0, resultMsg = "Liste alınamadı" };
        }
        public DocumentType getEnvelope(string instanceIdentifier, string sessionID) { throw new NotSupportedException(); }
        public DocumentType getUserListNew(LoginType login, UserListType listType) { throw new NotSupportedException(); }
        public eFaturaWebServiceResultType SendDocument(out long instanceId, string sessionID, string[] paramList, DocumentType document) { throw new NotSupportedException(); }
        public long sendEArchiveDocument(DocumentType document, EArchiveDocumentTypes documentType, bool signed, string sessionID, string reserved) { throw new NotSupportedException(); }
        // The first question finds the session expired; a document "yok" is not found.
        public eFaturaWebServiceResultType Get5K30KCancelObjectionStatus(string sessionID, string uuid)
        {
            // Any session but "S1" is refused with LoginExpired; once the caller logs in again,
            // Login hands out "S1" and the retry passes this check.
            if (sessionID != "S1")
                throw new FaultException(new FaultReason("Oturum süresi doldu"), new FaultCode("LoginExpired"));
            if (uuid == "yok")
                throw NotFound();
            // The answer comes as "key=value" strings; the caller is expected to read Code=3 and
            // the description from them.
            return new eFaturaWebServiceResultType { outputList = new[] { "Code=3", "Description=İptal onaylandı" } };
        }

        /// <summary>
        /// Tests match this fault by its code name "DocumentNotFound".
        /// </summary>
        private static FaultException NotFound() { return new FaultException(new FaultReason("Belge bulunamadı"), new FaultCode("DocumentNotFound")); }

        public eFaturaWebServiceResultType Get2FACode(string sessionID, string reserved) { throw new NotSupportedException(); }
    }
}
