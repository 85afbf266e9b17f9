// The client of the PostBox e-invoice web service, as its service reference generates it: the
// operations and types that LogoService calls.
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace EFatura.EFaturaLogoService
{
    /// <summary>
    /// Parameter order is not uniform across operations. Some put out parameters and data first and
    /// the session id last, while others, such as GetDocumentStatus1 and MarkAsUnreceived, take
    /// sessionID first, so each signature must be checked.
    /// </summary>
    [ServiceContract(ConfigurationName = "EFaturaLogoService.IPostBoxService")]
    public interface IPostBoxService
    {
        /// <summary>
        /// Login returns a bool and hands back the session id through its first parameter. Every
        /// other operation takes that sessionID, except getUserListNew, which takes the credentials
        /// again, and CheckGibUser.
        /// </summary>
        [OperationContract]
        bool Login(out string sessionID, LoginType login);

        [OperationContract]
        bool Logout(string sessionID);

        [OperationContract]
        bool sendEnvelope(DocumentType document, string sessionID);

        [OperationContract]
        bool sendInvoice(DocumentType invoice, string alias, string sessionID);

        /// <summary>
        /// The alias parameter here and in sendInvoice is passed through as given; the contract
        /// puts no rule on it.
        /// </summary>
        [OperationContract]
        bool sendApplicationResponse(DocumentType appResp, string alias, string sessionID);

        [OperationContract]
        bool receiveDocument(out DocumentType document, string sessionID);

        [OperationContract]
        bool receiveDone(string fileID, string sessionID);

        [OperationContract]
        bool getApplicationResponse(out DocumentType appResp, string instanceIdentifier, string sessionID);

        /// <summary>
        /// The three status operations return nothing: status, description and envelope identifier
        /// all come back through out parameters.
        /// </summary>
        [OperationContract]
        void getInvoiceStatus(out InvoiceStatus status, out string statusDescription, out string envelopeIdentifier, string invoiceUuid, string sessionID);

        [OperationContract]
        void getAppRespStatus(out AppRespStatus status, out string statusDescription, out string envelopeIdentifier, string appRespUuid, string sessionID);

        /// <summary>
        /// Unlike the two enum-typed status calls above, getDocumentStatus reports status as a
        /// plain int and picks the document by an int documentType plus a uuid and a long id.
        /// </summary>
        [OperationContract]
        void getDocumentStatus(out int status, out string statusDescription, out string envelopeIdentifier, int documentType, string uuid, long id, string sessionID);

        /// <summary>
        /// The operations from here on that return eFaturaWebServiceResultType report their outcome
        /// in that object rather than in a bool. Most of them also take a string array named
        /// paramList.
        /// </summary>
        [OperationContract]
        eFaturaWebServiceResultType GetDocumentStatus1(string sessionID, string uuid, string[] paramList, out DocumentStatusType documentStatus);

        /// <summary>
        /// GetDocument yields an ElementType, which has the same members as DocumentType but is a
        /// separate type.
        /// </summary>
        [OperationContract]
        eFaturaWebServiceResultType GetDocument(out ElementType document, string sessionID, string[] paramList);

        [OperationContract]
        eFaturaWebServiceResultType GetDocumentDone(string sessionID, string uuid, string[] paramList);

        [OperationContract]
        eFaturaWebServiceResultType GetDocumentData1(string sessionID, string uuid, string[] paramList, out DocumentType document);

        [OperationContract]
        eFaturaWebServiceResultType GetDocumentList(out Document[] documents, string sessionID, string[] paramList);

        /// <summary>
        /// getEnvelope returns the DocumentType directly, not through an out parameter or a result
        /// wrapper.
        /// </summary>
        [OperationContract]
        DocumentType getEnvelope(string instanceIdentifier, string sessionID);

        [OperationContract]
        DocumentType getUserListNew(LoginType login, UserListType listType);

        [OperationContract]
        eFaturaWebServiceResultType MarkAsUnreceived(string sessionID, string uuid, string[] paramList);

        /// <summary>
        /// The new instance id comes back through the out parameter, while the outcome is in the
        /// returned result object.
        /// </summary>
        [OperationContract]
        eFaturaWebServiceResultType SendDocument(out long instanceId, string sessionID, string[] paramList, DocumentType document);

        /// <summary>
        /// Returns a long directly. EArchiveDocumentTypes has only INVOICE, so INVOICE is the only
        /// named value that can be passed.
        /// </summary>
        [OperationContract]
        long sendEArchiveDocument(DocumentType document, EArchiveDocumentTypes documentType, bool signed, string sessionID, string reserved);

        [OperationContract]
        eFaturaWebServiceResultType Get5K30KCancelObjectionStatus(string sessionID, string uuid);

        [OperationContract]
        eFaturaWebServiceResultType Get2FACode(string sessionID, string reserved);

        /// <summary>
        /// appStr is passed here directly, while Login receives it inside LoginType. The found
        /// users come back through the out array.
        /// </summary>
        [OperationContract]
        eFaturaWebServiceResultType CheckGibUser(out GibUserType[] users, string appStr, string[] vknTcknList);
    }

    /// <summary>
    /// As with the connector client, each member forwards to Channel unchanged, and the binding and
    /// address come only from the constructor.
    /// </summary>
    public class PostBoxServiceClient : ClientBase<IPostBoxService>, IPostBoxService
    {
        public PostBoxServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public bool Login(out string sessionID, LoginType login) { return Channel.Login(out sessionID, login); }

        public bool Logout(string sessionID) { return Channel.Logout(sessionID); }

        public bool sendEnvelope(DocumentType document, string sessionID) { return Channel.sendEnvelope(document, sessionID); }

        public bool sendInvoice(DocumentType invoice, string alias, string sessionID) { return Channel.sendInvoice(invoice, alias, sessionID); }

        public bool sendApplicationResponse(DocumentType appResp, string alias, string sessionID) { return Channel.sendApplicationResponse(appResp, alias, sessionID); }

        public bool receiveDocument(out DocumentType document, string sessionID) { return Channel.receiveDocument(out document, sessionID); }

        public bool receiveDone(string fileID, string sessionID) { return Channel.receiveDone(fileID, sessionID); }

        public bool getApplicationResponse(out DocumentType appResp, string instanceIdentifier, string sessionID) { return Channel.getApplicationResponse(out appResp, instanceIdentifier, sessionID); }

        public void getInvoiceStatus(out InvoiceStatus status, out string statusDescription, out string envelopeIdentifier, string invoiceUuid, string sessionID) { Channel.getInvoiceStatus(out status, out statusDescription, out envelopeIdentifier, invoiceUuid, sessionID); }

        public void getAppRespStatus(out AppRespStatus status, out string statusDescription, out string envelopeIdentifier, string appRespUuid, string sessionID) { Channel.getAppRespStatus(out status, out statusDescription, out envelopeIdentifier, appRespUuid, sessionID); }

        public void getDocumentStatus(out int status, out string statusDescription, out string envelopeIdentifier, int documentType, string uuid, long id, string sessionID) { Channel.getDocumentStatus(out status, out statusDescription, out envelopeIdentifier, documentType, uuid, id, sessionID); }

        public eFaturaWebServiceResultType GetDocumentStatus1(string sessionID, string uuid, string[] paramList, out DocumentStatusType documentStatus) { return Channel.GetDocumentStatus1(sessionID, uuid, paramList, out documentStatus); }

        public eFaturaWebServiceResultType GetDocument(out ElementType document, string sessionID, string[] paramList) { return Channel.GetDocument(out document, sessionID, paramList); }

        public eFaturaWebServiceResultType GetDocumentDone(string sessionID, string uuid, string[] paramList) { return Channel.GetDocumentDone(sessionID, uuid, paramList); }

        public eFaturaWebServiceResultType GetDocumentData1(string sessionID, string uuid, string[] paramList, out DocumentType document) { return Channel.GetDocumentData1(sessionID, uuid, paramList, out document); }

        public eFaturaWebServiceResultType GetDocumentList(out Document[] documents, string sessionID, string[] paramList) { return Channel.GetDocumentList(out documents, sessionID, paramList); }

        public DocumentType getEnvelope(string instanceIdentifier, string sessionID) { return Channel.getEnvelope(instanceIdentifier, sessionID); }

        public DocumentType getUserListNew(LoginType login, UserListType listType) { return Channel.getUserListNew(login, listType); }

        public eFaturaWebServiceResultType MarkAsUnreceived(string sessionID, string uuid, string[] paramList) { return Channel.MarkAsUnreceived(sessionID, uuid, paramList); }

        public eFaturaWebServiceResultType SendDocument(out long instanceId, string sessionID, string[] paramList, DocumentType document) { return Channel.SendDocument(out instanceId, sessionID, paramList, document); }

        public long sendEArchiveDocument(DocumentType document, EArchiveDocumentTypes documentType, bool signed, string sessionID, string reserved) { return Channel.sendEArchiveDocument(document, documentType, signed, sessionID, reserved); }

        public eFaturaWebServiceResultType Get5K30KCancelObjectionStatus(string sessionID, string uuid) { return Channel.Get5K30KCancelObjectionStatus(sessionID, uuid); }

        public eFaturaWebServiceResultType Get2FACode(string sessionID, string reserved) { return Channel.Get2FACode(sessionID, reserved); }

        public eFaturaWebServiceResultType CheckGibUser(out GibUserType[] users, string appStr, string[] vknTcknList) { return Channel.CheckGibUser(out users, appStr, vknTcknList); }
    }

    /// <summary>
    /// This LoginType adds appStr and spells its version member differently from the connector's
    /// loginType, so the two cannot be exchanged.
    /// </summary>
    [DataContract]
    public class LoginType
    {
        [DataMember] public string userName { get; set; }
        [DataMember] public string passWord { get; set; }
        [DataMember] public string version { get; set; }
        [DataMember] public string appStr { get; set; }
    }

    /// <summary>
    /// Wraps the raw bytes in Value together with their contentType. DocumentType and ElementType
    /// both carry their data in this wrapper.
    /// </summary>
    [DataContract]
    public class base64BinaryData
    {
        [DataMember] public string contentType { get; set; }
        [DataMember] public byte[] Value { get; set; }
    }

    [DataContract]
    public class DocumentType
    {
        [DataMember] public base64BinaryData binaryData { get; set; }
        [DataMember] public string fileName { get; set; }
        [DataMember] public string hash { get; set; }
        [DataMember] public DateTime currentDate { get; set; }
    }

    /// <summary>
    /// ElementType has the same four members as DocumentType. Moving data between the two needs a
    /// member-by-member copy, not a cast.
    /// </summary>
    [DataContract]
    public class ElementType
    {
        [DataMember] public base64BinaryData binaryData { get; set; }
        [DataMember] public string fileName { get; set; }
        [DataMember] public string hash { get; set; }
        [DataMember] public DateTime currentDate { get; set; }
    }

    /// <summary>
    /// Both resultCode and errorCode are plain ints. outputList can carry extra string values of a
    /// call.
    /// </summary>
    [DataContract]
    public class eFaturaWebServiceResultType
    {
        [DataMember] public int resultCode { get; set; }
        [DataMember] public string resultMsg { get; set; }
        [DataMember] public int errorCode { get; set; }
        [DataMember] public string[] outputList { get; set; }
    }

    /// <summary>
    /// statusDetail is an array of strings next to the numeric code and its description.
    /// </summary>
    [DataContract]
    public class DocumentStatusType
    {
        [DataMember] public int code { get; set; }
        [DataMember] public string description { get; set; }
        [DataMember] public string[] statusDetail { get; set; }
    }

    /// <summary>
    /// Each listed document carries its uuid, a string array docInfo and a JSON text, which is left
    /// unparsed at this level.
    /// </summary>
    [DataContract]
    public class Document
    {
        [DataMember] public string documentUuid { get; set; }
        [DataMember] public string[] docInfo { get; set; }
        [DataMember] public string documentJSon { get; set; }
    }

    /// <summary>
    /// Invoice and despatch-advice aliases come in two separate lists of the same GibUserInfoType.
    /// </summary>
    [DataContract]
    public class GibUserType
    {
        [DataMember] public GibUserInfoType[] InvoicePkList { get; set; }
        [DataMember] public GibUserInfoType[] DespatchAdvicePkList { get; set; }
    }

    [DataContract]
    public class GibUserInfoType
    {
        [DataMember] public string Identifier { get; set; }
        [DataMember] public string Alias { get; set; }
        [DataMember] public string Title { get; set; }
        [DataMember] public string Type { get; set; }
        /// <summary>
        /// FirstCreationTime is non-nullable, so a missing value shows up as DateTime.MinValue.
        /// </summary>
        [DataMember] public DateTime FirstCreationTime { get; set; }
    }

    /// <summary>
    /// The values are explicit and not contiguous. HANDLED 1200 and SUCCEED 1300 match
    /// StateCodeType's two numbers, so casting keeps those numbers. The data contract serializer
    /// rejects an enum value received on the wire that is not listed here.
    /// </summary>
    [DataContract]
    public enum InvoiceStatus
    {
        [EnumMember] RAW = 0,
        [EnumMember] PROCESSING = 1000,
        [EnumMember] HANDLED = 1200,
        [EnumMember] WAITING_RESPONSE = 1220,
        [EnumMember] FAILED = 1230,
        [EnumMember] SUCCEED = 1300
    }

    /// <summary>
    /// Has the same names and numbers as InvoiceStatus, but it is a distinct type, so converting
    /// between the two needs a cast.
    /// </summary>
    [DataContract]
    public enum AppRespStatus
    {
        [EnumMember] RAW = 0,
        [EnumMember] PROCESSING = 1000,
        [EnumMember] HANDLED = 1200,
        [EnumMember] WAITING_RESPONSE = 1220,
        [EnumMember] FAILED = 1230,
        [EnumMember] SUCCEED = 1300
    }

    [DataContract]
    public enum EArchiveDocumentTypes
    {
        /// <summary>
        /// INVOICE is the only member, with the implicit value 0.
        /// </summary>
        [EnumMember] INVOICE
    }

    [DataContract]
    public enum UserListType
    {
        /// <summary>
        /// PKLIST is the only member, with the implicit value 0.
        /// </summary>
        [EnumMember] PKLIST
    }
}
