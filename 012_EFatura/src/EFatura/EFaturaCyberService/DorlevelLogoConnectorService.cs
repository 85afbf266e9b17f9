// The client of the connector e-invoice web service, as its service reference generates it: the
// operations and types that CyberService calls.
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace EFatura.EFaturaCyberService
{
    /// <summary>
    /// Every operation except login takes the sessionId that login hands back through its out
    /// parameter.
    /// </summary>
    [ServiceContract(ConfigurationName = "EFaturaCyberService.DorlevelLogoConnectorService")]
    public interface DorlevelLogoConnectorService
    {
        [OperationContract]
        void login(loginType login, out string sessionId);

        [OperationContract]
        void logout(string sessionId);

        [OperationContract]
        bool sendEnvelope(documentType document, string sessionId);

        [OperationContract]
        bool sendInvoice(documentType document, string alias, string sessionId);

        /// <summary>
        /// The bool result and the document are separate: the document arrives only through the out
        /// parameter.
        /// </summary>
        [OperationContract]
        bool getApplicationResponse(string instanceIdentifier, string sessionId, out documentType document);

        [OperationContract]
        bool receiveDocument(string sessionId, out documentType document);

        [OperationContract]
        void receiveDone(string fileId, string sessionId);

        [OperationContract]
        void sendApplicationResponse(documentType document, string receiverAlias, string sessionId);
    }

    /// <summary>
    /// Each member forwards its arguments to ClientBase's Channel in the same order, with no checks
    /// or catching, so channel exceptions reach the caller unchanged. The binding and endpoint come
    /// from the constructor, not from configuration.
    /// </summary>
    public class DorlevelLogoConnectorServiceClient : ClientBase<DorlevelLogoConnectorService>, DorlevelLogoConnectorService
    {
        public DorlevelLogoConnectorServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public void login(loginType login, out string sessionId) { Channel.login(login, out sessionId); }

        public void logout(string sessionId) { Channel.logout(sessionId); }

        public bool sendEnvelope(documentType document, string sessionId) { return Channel.sendEnvelope(document, sessionId); }

        public bool sendInvoice(documentType document, string alias, string sessionId) { return Channel.sendInvoice(document, alias, sessionId); }

        public bool getApplicationResponse(string instanceIdentifier, string sessionId, out documentType document) { return Channel.getApplicationResponse(instanceIdentifier, sessionId, out document); }

        public bool receiveDocument(string sessionId, out documentType document) { return Channel.receiveDocument(sessionId, out document); }

        public void receiveDone(string fileId, string sessionId) { Channel.receiveDone(fileId, sessionId); }

        public void sendApplicationResponse(documentType document, string receiverAlias, string sessionId) { Channel.sendApplicationResponse(document, receiverAlias, sessionId); }
    }

    /// <summary>
    /// DataMember without Name serializes each property under its own spelling, so renaming a
    /// property changes the element sent on the wire.
    /// </summary>
    [DataContract]
    public class loginType
    {
        [DataMember] public string userName { get; set; }
        [DataMember] public string passWord { get; set; }
        [DataMember] public string versio { get; set; }
    }

    /// <summary>
    /// Unlike the PostBox DocumentType, binaryData here is a plain byte array rather than a wrapper
    /// that also carries a content type.
    /// </summary>
    [DataContract]
    public class documentType
    {
        [DataMember] public byte[] binaryData { get; set; }
        [DataMember] public string fileName { get; set; }
        [DataMember] public string hash { get; set; }
        /// <summary>
        /// currentDate is a non-nullable DateTime, so a value left unset is sent as
        /// DateTime.MinValue.
        /// </summary>
        [DataMember] public DateTime currentDate { get; set; }
    }
}
