/*
 * Connects the e-invoice workflow to a SOAP connector service over HTTPS with Windows credentials,
 * implementing the base service's send, receive and response operations. The constructor builds
 * the binding and client for either the test or the live endpoint. Assigning SignatureSettings
 * stores the integrator settings and logs in at once, so the session id that every later call
 * passes exists only after that assignment. Outgoing files are read whole into memory, hashed and
 * handed to the connector. GetApplicationResponseEnvelope can first drain the incoming queue
 * through ReceiveFirst, which files each document via ProcessDocument before acknowledging it with
 * ReceiveDone, and then looks up the application response for one instance identifier.
 */
namespace EFatura.Utility
{
    using Base;
    using EFatura;
    using EFatura.EArchiveLogoService;
    using EFatura.Enums;
    using EFatura.EFaturaCyberService;
    using EFatura.EFaturaWebService;
    using EFaturaContracts;
    using Enums;
    using Dorlevel.EFatura.MainDoc;
    using Dorlevel.EFatura.DataObjects;
    using Dorlevel.EFatura.DataObjects.Entity;
    using Dorlevel.EFatura.DataObjects.Repository;
    using Dorlevel.EFatura.Enums;
    using Dorlevel.EFatura.Utility;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Security.Principal;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Xml;
    using documentType = EFatura.EFaturaCyberService.documentType;
    using Envelope = Dorlevel.EFatura.Envelope;

    [System.Runtime.InteropServices.ComVisible(false)]
    internal class CyberService : EFaturaServiceBase, IDisposable
    {
        #region Private Constants 

        /// <summary>
        /// MIME type given to every outgoing base64Binary and to the wrapper built in
        /// ProcessDocument.
        /// </summary>
        private const string Contenttype = "application/zip";

        #endregion

        #region Private Fields

        /// <summary>
        /// Created once in the constructor and shared by every call; released in Dispose.
        /// </summary>
        private readonly DorlevelLogoConnectorServiceClient fClient = null;
        /// <summary>
        /// Filled by Login through the out parameter and emptied by Logout; passed with every
        /// connector call, so calls made before SignatureSettings is assigned send a null session.
        /// </summary>
        private string _sessionId;
        private TBLEIMZAREG _signatureSettings;
        #endregion

        #region Public Properties 

        public TBLEIMZAREG SignatureSettings
        {
            get => _signatureSettings;
            // Assigning triggers a login with the new credentials, so a failed login is logged and
            // rethrown out of this assignment, with the new settings already stored.
            set
            {
                _signatureSettings = value;
                Login();
            }
        }
        #endregion

        #region Constructors

        public CyberService(bool test)
        {
            BasicHttpBinding binding = new BasicHttpBinding();

            // Set Explicit Transport as Security Mode
            // which will later result in https binding
            binding.Security.Mode = BasicHttpSecurityMode.Transport;

            // Set Http Client Credential Type as Windows
            // which will make the client to use Windows Authentication
            binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Windows;

            // Set Tranport Proxy Credential type
            binding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.None;
            // Every reader quota is raised to Int32.MaxValue so large zipped envelopes and deeply
            // nested XML are not rejected by the default limits.
            XmlDictionaryReaderQuotas WSQuota = new XmlDictionaryReaderQuotas();
            WSQuota.MaxStringContentLength = Int32.MaxValue;
            WSQuota.MaxArrayLength = Int32.MaxValue;
            WSQuota.MaxBytesPerRead = Int32.MaxValue;
            WSQuota.MaxDepth = Int32.MaxValue;
            WSQuota.MaxNameTableCharCount = Int32.MaxValue;
            // The quotas and the maximum received message size are set through reflection by
            // property name; if a property were absent, GetProperty would return null and this
            // line would throw.
            binding.GetType().GetProperty("ReaderQuotas").SetValue(binding, WSQuota, null);
            binding.GetType().GetProperty("MaxReceivedMessageSize").SetValue(binding, Int32.MaxValue, null);

            // The same test-or-live choice feeds ConfigureProxy and the endpoint below, so both
            // addresses must change together.
            ConfigureProxy(test ? "https://connectortest.efinans.com.tr/connector/ws/dorlevelLogoConnectorService" : "https://connector.efinans.com.tr/connector/ws/dorlevelLogoConnectorService");

            EndpointAddress endpointAddress = new EndpointAddress(new Uri(test ? "https://connectortest.efinans.com.tr/connector/ws/dorlevelLogoConnectorService" : "https://connector.efinans.com.tr/connector/ws/dorlevelLogoConnectorService"), new AddressHeader[0]);
            fClient = new DorlevelLogoConnectorServiceClient(binding, endpointAddress);
            // Delegation lets the caller's Windows identity be passed on beyond the first server.
            if (fClient.ClientCredentials != null)
                fClient.ClientCredentials.Windows.AllowedImpersonationLevel = TokenImpersonationLevel.Delegation;


        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Reads the whole file into a buffer of its length, looping because FileStream.Read may
        /// return fewer bytes than asked for; a read of zero ends the loop early. The hash comes
        /// from MD5Hash.GetMD5Hash given the same path.
        /// </summary>
        public override documentReturnType SendDocument(string fileName)
        {
            var md5Hash = MD5Hash.GetMD5Hash(fileName);
            using (var sourceFile = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                var content = new byte[sourceFile.Length];
                int bytesRead;
                int bytesRemaining = (int)sourceFile.Length;
                var totalReadBytes = 0;
                while (bytesRemaining > 0 && (bytesRead = sourceFile.Read(content, totalReadBytes, bytesRemaining)) != 0)
                {
                    totalReadBytes += bytesRead;
                    bytesRemaining -= bytesRead;
                }
                var binaryData = new base64Binary { Value = content, contentType = Contenttype };
                return SendDocument(binaryData, fileName, md5Hash);
            }
        }

        /// <summary>
        /// Same reading as the file-based SendDocument, but the bytes go through the invoice
        /// overload together with the receiver alias.
        /// </summary>
        public override documentReturnType SendInvoice(string fileName, string alias)
        {
            var md5Hash = MD5Hash.GetMD5Hash(fileName);
            using (var sourceFile = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                var content = new byte[sourceFile.Length];
                int bytesRead;
                int bytesRemaining = (int)sourceFile.Length;
                int totalReadBytes = 0;
                while (bytesRemaining > 0 && (bytesRead = sourceFile.Read(content, totalReadBytes, bytesRemaining)) != 0)
                {
                    totalReadBytes += bytesRead;
                    bytesRemaining -= bytesRead;
                }
                var binaryData = new base64Binary { Value = content, contentType = Contenttype };
                return SendInvoice(binaryData, fileName, md5Hash, alias);
            }
        }

        public override documentReturnType SendDocument(base64Binary binaryData, string fileName, string hash)
        {
            // Only the file-name part of the path is sent, so C:\out\env.zip goes as env.zip. The
            // connector's bool result becomes one of two fixed status messages; no other field of
            // documentReturnType is filled.
            var result = fClient.sendEnvelope(new documentType { binaryData = binaryData.Value, fileName = Path.GetFileName(fileName), hash = hash }, _sessionId);
            var documentResult = new documentReturnType { msg = (result ? "ZARF(ENVELOPE) BASARIYLA ALINDI" : "ZARF(ENVELOPE) GONDERIMINDE HATA OLUSTU") };
            return documentResult;
        }
 
        public override documentReturnType SendInvoice(base64Binary binaryData, string fileName, string hash, string alias)
        {
            // Same as SendDocument but through sendInvoice, which also takes the alias.
            var result = fClient.sendInvoice(new documentType { binaryData = binaryData.Value, fileName = Path.GetFileName(fileName), hash = hash }, alias, _sessionId);
            var documentResult = new documentReturnType { msg = (result ? "ZARF(INVOICE) BASARIYLA ALINDI" : "ZARF(INVOICE) GONDERIMINDE HATA OLUSTU") };
            return documentResult;
        }

        /// <summary>
        /// Both ref outputs stay unchanged when nothing is found, when the returned document is
        /// null, or when the first package element is not an application response.
        /// </summary>
        public override void GetApplicationResponseEnvelope(string instanceIdentifier, int inckeyno, bool downloadEnvelopes, ref string responseCode, ref string responseDesc)
        {
            // The download runs before the -1 check, so with -1 ReceiveFirst still files incoming
            // documents, using the integrator branch or 0, and only the response lookup is
            // skipped.
            if (downloadEnvelopes)
                ReceiveFirst(inckeyno);
            if (inckeyno == -1)
                return;

            documentType documentType = null;

            try
            {

                var found = fClient.getApplicationResponse(instanceIdentifier, _sessionId, out documentType);

                if (!found)
                    return;

                if (documentType == null)
                    return;

                // The response arrives zipped; the unzipped bytes are read as a standard business
                // document and only its first package element is examined.
                byte[] extract = ZipOperations.Extract(documentType.binaryData);

                Envelope.StandardBusinessDocument standardBusinessDocument = (Envelope.StandardBusinessDocument)Serialization.DeSerializeObject(extract, typeof(Envelope.StandardBusinessDocument));

                if (standardBusinessDocument.Package.Elements[0].ElementType.GetXmlEnumFromString<ElementType>() != ElementType.etApplicationResponse)
                    return;

                string data = standardBusinessDocument.Package.Elements[0].ElementList.Any[0].OuterXml;
                ApplicationResponseType applicationResponse = (ApplicationResponseType)Serialization.DeSerializeObject(data, typeof(ApplicationResponseType));
                responseCode = applicationResponse.GetResponseCode();
                responseDesc = applicationResponse.GetResponseDesc();
            }
            catch (FaultException ex)
            {
                // Errors come back through the ref pair as code "-1" instead of being thrown; a
                // SOAP fault with detail supplies its reason text, any other exception its
                // message.
                responseCode = "-1";
                var messageFault = ex.CreateMessageFault();
                responseDesc = messageFault.HasDetail ? ex.Reason.ToString() : ex.Message;
            }
            catch (Exception ex)
            {
                responseCode = "-1";
                responseDesc = ex.Message;
            }
        }
        /// <summary>
        /// Needs _signatureSettings to be set first; the stored password is decrypted with AES
        /// through NCipherUtility before sending. On success the session id is copied to the
        /// base-class SessionId, on failure the exception is logged and rethrown.
        /// </summary>
        public override sealed void Login()
        {

            loginType loginParam = new loginType
            { userName = _signatureSettings.INTEGRATOR_USER, passWord = NCipherUtility.Decrypt<AesManaged>(_signatureSettings.INTEGRATOR_PASSWORD), versio = _signatureSettings.INTEGRATOR_VERSION };
            try
            {
                fClient.login(loginParam, out _sessionId);
               
                SessionId = _sessionId;
            }
            catch (Exception ex)
            {
                EFaturaRepository.InsertLog(string.Format("Login failed:{0}", ex), LogEDocType.ldtEInvoice);
                throw;
            }

        }

        /// <summary>
        /// Both session ids are cleared only after the remote logout returns; if that call throws
        /// they keep their values.
        /// </summary>
        public override void Logout()
        {
            fClient.logout(_sessionId);
            _sessionId = string.Empty;
            SessionId = string.Empty;
        }

        /// <summary>
        /// Rewraps the connector's document as the web-service document type that EnvelopeHelper
        /// takes, filing it as successful under the given branch; the final 2 is passed as it
        /// stands. Any failure is logged and rethrown, so ReceiveFirst does not acknowledge that
        /// document.
        /// </summary>
        public void ProcessDocument(documentType documentRequest, short branchCode, string oldData)
        {
            try
            {
                EnvelopeHelper.Instance.ProcessDocumentWithoutResponse(new EFatura.EFaturaWebService.documentType
                {
                    binaryData = new EFatura.EFaturaWebService.base64Binary { Value = documentRequest.binaryData, contentType = Contenttype },
                    fileName = documentRequest.fileName,
                    hash = documentRequest.hash
                }, branchCode, oldData, documentRequest.currentDate, StateCodeType.stSuccessful, 2);
            }
            catch (Exception ex)
            {

                EFaturaRepository.InsertLog(string.Format("Exception on LogoService.ProcessDocument:{0}", ex), LogEDocType.ldtEInvoice);
                throw;
            }
        }

        /// <summary>
        /// Without seal usage, the zipped file is opened to find the first receiver identifier,
        /// with "defaultgb" when the header lists none. With seal usage the file goes unchanged
        /// through SendDocument.
        /// </summary>
        public override void SendIntegratorApplicationResponse(string fileName)
        {

            if (!_signatureSettings.SEAL_USAGE)
            {
                byte[] extract = ZipOperations.Extract(File.ReadAllBytes(fileName));
                Envelope.StandardBusinessDocument standardBusinessDocument = (Envelope.StandardBusinessDocument)Serialization.DeSerializeObject(extract, typeof(Envelope.StandardBusinessDocument));
                var receiverGb = standardBusinessDocument.StandardBusinessDocumentHeader.Receiver.DefaultIfEmpty(new Envelope.Partner("defaultgb")).First().Identifier.Value;

                List<BaseElement> elements = standardBusinessDocument.Package.ParseElements();
                // When the first parsed element is an application response, the file is replaced
                // by a zip of just that response's XML, so the hash and bytes sent below come from
                // the rewritten file.
                if (elements.Count > 0 && elements[0].GetType() == typeof(ApplicationResponseType))
                {
                    var data = (ApplicationResponseType)elements[0];
                    var xml = Serialization.SerializeObject(data);
                    // The original is deleted before the new zip is written under the same name.
                    File.Delete(fileName);
                    ZipOperations.ZipContent(xml, fileName);
                }

                var md5Hash = MD5Hash.GetMD5Hash(fileName);
                using (var sourceFile = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    var content = new byte[sourceFile.Length];
                    int bytesRead;
                    int bytesRemaining = (int)sourceFile.Length;
                    var totalReadBytes = 0;
                    while (bytesRemaining > 0 && (bytesRead = sourceFile.Read(content, totalReadBytes, bytesRemaining)) != 0)
                    {
                        totalReadBytes += bytesRead;
                        bytesRemaining -= bytesRead;
                    }

                    fClient.sendApplicationResponse(new documentType { binaryData = content, fileName = Path.GetFileName(fileName), hash = md5Hash }, receiverGb, _sessionId);
                }
            }
            else
            {
                SendDocument(fileName);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Chooses the branch code used for filing: the integrator branch if set, otherwise 0,
        /// unless no integrator branch is set and a key is given, in which case the stored envelope
        /// for that key supplies it. A null envelope returns before anything is received; an
        /// exception from the lookup is ignored and branch 0 is kept.
        /// </summary>
        private void ReceiveFirst(int inckeyno)
        {
            documentType documentType = null;
            TBLEFATZARF envelope;

            // For example, INTEGRATOR_BRANCH 5 gives SUBE_KODU 5 and null gives 0.
            TBLEFATZARF temp = new TBLEFATZARF { SUBE_KODU = _signatureSettings.INTEGRATOR_BRANCH != null ? (short)_signatureSettings.INTEGRATOR_BRANCH : (short)0 };
            envelope = temp;
            if (_signatureSettings.INTEGRATOR_BRANCH == null && inckeyno != -1)
            {
                try
                {
                    envelope = EnvelopeHelper.Instance.GetEnvelope(inckeyno);
                    if (envelope == null)
                        return;

                }
                catch
                {

                }
            }

            // Loops until the service reports no more documents. Each one is filed and then
            // acknowledged. A failure is logged and ends the loop, leaving the document
            // unacknowledged for a later run.
            while (fClient.receiveDocument(_sessionId, out documentType))
            {

                try
                {
                    EFaturaRepository.InsertLog(string.Format("Document Received:{0}", documentType.fileName), LogEDocType.ldtEInvoice);

                    EFaturaRepository.InsertLog(string.Format("Processing document:{0}", documentType.fileName), LogEDocType.ldtEInvoice);
                    // A configured integrator branch always wins over the branch of the looked-up
                    // envelope.
                    ProcessDocument(documentType, _signatureSettings.INTEGRATOR_BRANCH != null ? (short)_signatureSettings.INTEGRATOR_BRANCH : envelope.SUBE_KODU, _signatureSettings.INTEGRATOR_OLDDATA);


                    // Acknowledgement comes only after filing. ProcessDocument logs and rethrows
                    // its errors, so a document that failed to file is not acknowledged.
                    ReceiveDone(documentType.fileName);
                    EFaturaRepository.InsertLog(string.Format("Receive Done Send:{0}", documentType.fileName), LogEDocType.ldtEInvoice);

                }
                catch (Exception ex)
                {
                    EFaturaRepository.InsertLog(string.Format("Exception on Receive First:{0}", ex), LogEDocType.ldtEInvoice);
                    break;
                }
            }
        }

        /// <summary>
        /// Acknowledges a received document by its file name within the current session.
        /// </summary>
        private void ReceiveDone(string fileId)
        {
            fClient.receiveDone(fileId, _sessionId);
        }

        #endregion


        /// <summary>
        /// Only the client is disposed; the session is not logged out here.
        /// </summary>
        public void Dispose()
        {
            ((IDisposable)fClient)?.Dispose();
        }
    }
}
