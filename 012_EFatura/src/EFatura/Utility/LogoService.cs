/*
 * Connects the e-document base service to a SOAP PostBox client. It sends envelopes, invoices,
 * despatch and receipt advices, e-archive and producer-receipt documents, polls their statuses,
 * and downloads incoming envelopes. The constructor builds the binding and endpoint. Assigning
 * SignatureSettings logs in and stores the session id that most later client calls pass along.
 * Incoming documents go from ReceiveFirst or ReceiveFirstDespatch through ProcessDocument into the
 * envelope store. Any that throw are queued in failedDocList until MarkAsUnreceived reports them
 * back and empties the list. Several e-archive and status calls catch a LoginExpired fault, call
 * Login and run again.
 */
using EFatura.Base;
using EFatura.Enums;
using EFatura.EFaturaLogoService;
using EFatura.Utility.LogoServiceObjects;
using EFaturaContracts;
using Dorlevel.EFatura.DataObjects;
using Dorlevel.EFatura.DataObjects.Entity;
using Dorlevel.EFatura.DataObjects.Repository;
using Dorlevel.EFatura.DataObjects.Utility;
using Dorlevel.EFatura.Envelope;
using Dorlevel.EFatura.MainDoc;
using Dorlevel.EFatura.Utility;
using Dorlevel.Framework.Utils.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace EFatura.Utility
{
    /// <summary>
    /// Holds one client, one session and one settings record per instance. SignatureSettings must
    /// be assigned before any send, receive or status method, because those read _signatureSettings
    /// directly. Dispose releases only the client.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    class LogoService: EFaturaServiceBase,IDisposable
    {
        /// <summary>
        /// Created once in the constructor and shared by every call. It is used both for the
        /// boolean-result operations and for the generic SendDocument, GetDocumentStatus1 and
        /// GetDocumentList operations that return a result object.
        /// </summary>
        private readonly EFaturaLogoService.PostBoxServiceClient _fClient = null;
        /// <summary>
        /// MIME type attached to every outgoing binary payload, whether it comes from a file on
        /// disk or from a byte array passed in.
        /// </summary>
        private const string Contenttype = "application/zip";
        /// <summary>
        /// Filled by Login and cleared by Logout. Login also copies it into the base-class
        /// SessionId, and some methods pass that copy instead of this field, so both must be
        /// updated together.
        /// </summary>
        private string _sessionId;
        /// <summary>
        /// Integrator user, encrypted password, version, branch, old-data flag and seal flag. Login
        /// reads it, and so do the receive and status paths that choose between sealed and unsealed
        /// handling.
        /// </summary>
        private TBLEIMZAREG _signatureSettings;
        /// <summary>
        /// Format string with two slots, session id first and document uuid second.
        /// GetSignedDocument fills it to build the download address of a signed e-archive zip.
        /// </summary>
        private readonly string _signedDocUrl;
        /// <summary>
        /// Read only by the SignatureSettings setter, to decide whether assigning settings also
        /// logs in.
        /// </summary>
        private int _moduleId;
        /// <summary>
        /// Incoming documents whose processing threw. ProcessDocument and both receive loops add a
        /// document only if the list does not already contain it. MarkAsUnreceived(list) reports
        /// every entry and then clears the list, so each entry is reported once.
        /// </summary>
        private List<StandardBusinessDocument> failedDocList;

        /// <summary>
        /// Builds a transport-secured basic HTTP binding with Windows client credentials and points
        /// the client at either the test or the production endpoint. With test true, the host gets
        /// a "test" suffix only when IsTestAddress agrees; otherwise it gets a "demo" suffix. With
        /// test false the production host is used. The same flag chooses the signed-document
        /// download format.
        /// </summary>
        public LogoService(bool test, int moduleId = 0)
        {
            _moduleId = moduleId;
           
            BasicHttpBinding binding = new BasicHttpBinding();
            binding.Security.Mode = BasicHttpSecurityMode.Transport;
            binding.Security.Transport.ClientCredentialType = System.ServiceModel.HttpClientCredentialType.Windows;
            binding.Security.Transport.ProxyCredentialType = System.ServiceModel.HttpProxyCredentialType.None;
            // All four timeouts are five minutes, so one slow upload or status call can hold its
            // caller that long before WCF raises a timeout.
            binding.OpenTimeout = new TimeSpan(0, 5, 0);
            binding.CloseTimeout = new TimeSpan(0, 5, 0);
            binding.SendTimeout = new TimeSpan(0, 5, 0);
            binding.ReceiveTimeout = new TimeSpan(0, 5, 0);
            // Every reader quota is raised to int.MaxValue, so large zipped envelopes and deeply
            // nested XML are not rejected by the default reader limits.
            XmlDictionaryReaderQuotas quota = new XmlDictionaryReaderQuotas();

            quota.MaxStringContentLength = int.MaxValue;
            quota.MaxArrayLength = int.MaxValue;
            quota.MaxBytesPerRead = int.MaxValue;
            quota.MaxDepth = int.MaxValue;
            quota.MaxNameTableCharCount = int.MaxValue;

            // ReaderQuotas and MaxReceivedMessageSize are public binding properties. Setting them
            // through reflection has the same effect as assigning them directly, and the binding
            // is complete before the client is built with it.
            binding.GetType().GetProperty("ReaderQuotas").SetValue(binding, quota, null);
            binding.GetType().GetProperty("MaxReceivedMessageSize").SetValue(binding, Int32.MaxValue, null);

            failedDocList = new List<StandardBusinessDocument>();

            // ServicePointManager.SecurityProtocol is process-wide. Setting it to TLS 1.1 and 1.2
            // therefore affects every HTTP connection the process opens later, including the
            // WebClient download in GetSignedDocument.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            // With test true but IsTestAddress false, the demo host is chosen. The production
            // address ignores this suffix entirely.
            string tAddressPostFix = IsTestAddress(test) ? "test" : "demo";
            // ConfigureProxy receives exactly the same endpoint address that the client below is
            // built with, so the two stay consistent.
            ConfigureProxy(test ? "https://pb-" + tAddressPostFix + ".elogo.com.tr/PostBoxService.svc" : "https://pb.elogo.com.tr/PostBoxService.svc");
            _fClient = new EFaturaLogoService.PostBoxServiceClient(binding, new System.ServiceModel.EndpointAddress(new System.Uri(test ? "https://pb-" + tAddressPostFix + ".elogo.com.tr/PostBoxService.svc" : "https://pb.elogo.com.tr/PostBoxService.svc")));
            // Delegation lets the service impersonate the calling Windows identity and use it
            // toward other machines. It is set only when the client exposes a credentials object.
            if (_fClient.ClientCredentials != null)
                _fClient.ClientCredentials.Windows.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Delegation;
            _signedDocUrl = test ? "https://mobile-demo.elogo.com.tr/earchive.svc/getbysession/{0}/{1}.zip/" : "https://mobile.elogo.com.tr/eArchive.svc/getbysession/{0}/{1}.zip/";
        }

        /// <summary>
        /// The setter stores the settings and, unless the module id is 999, calls Login right away.
        /// Login rethrows on failure, so an assignment can throw and leave the new settings stored
        /// without a session.
        /// </summary>
        public TBLEIMZAREG SignatureSettings
        {
            get { return _signatureSettings; }
            set
            {
                _signatureSettings = value;
                if(_moduleId != 999)
                {
                    Login();
                }
            }
        }

        /// <summary>
        /// Returns true only when all three hold: test was requested, the current user domain
        /// equals BUILDDOMAIN ignoring case, and a file named ebelgetest.dat exists in the folder
        /// of the executing assembly. Every other combination returns false.
        /// </summary>
        private bool IsTestAddress(bool test)
        {
            bool tTest = false;
            if (test && Environment.UserDomainName.Equals("BUILDDOMAIN", StringComparison.InvariantCultureIgnoreCase))
            {
                // CodeBase is a file URI rather than a path, so it is converted to a local path
                // before its directory is taken.
                string cPath = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
                if (File.Exists(Path.Combine(cPath, "ebelgetest.dat"))) tTest = true;
            }
            return tTest;
        }

        /// <summary>
        /// Reads the whole file into memory, wraps it with the zip content type, and forwards
        /// bytes, path and hash to the binary overload, which posts it as an envelope. The hash is
        /// computed before the file is opened.
        /// </summary>
        public override EFaturaWebService.documentReturnType SendDocument(string fileName)
        {
            string hash = MD5Hash.GetMD5Hash(fileName);
            using (System.IO.FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                byte[] bytes = new byte[fs.Length];
                int toBeRead = (int)fs.Length;
                int index = 0;
                // FileStream.Read may return fewer bytes than requested, so the loop moves index
                // forward and shrinks toBeRead until the buffer is full. Example: a 10,000-byte
                // file read as 8,192 then 1,808 bytes ends with index 10,000 and toBeRead 0. A
                // zero return stops the loop early and leaves the remaining bytes zero.
                while (toBeRead > 0)
                {
                    int cnt = fs.Read(bytes, index, toBeRead);
                    if (cnt == 0)
                    {
                        break;
                    }
                    index += cnt;
                    toBeRead -= cnt;
                }
                EFaturaWebService.base64Binary tBinaryData = new EFaturaWebService.base64Binary() { Value = bytes, contentType = Contenttype };

                return SendDocument(tBinaryData, fileName, hash);
            }
        }

        /// <summary>
        /// Uses the same full-file read as SendDocument, then passes the bytes, path, hash and
        /// receiver alias to the binary SendInvoice overload.
        /// </summary>
        public override EFaturaWebService.documentReturnType SendInvoice(string fileName,string alias)
        {
            string hash = MD5Hash.GetMD5Hash(fileName);
            using (System.IO.FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                byte[] bytes = new byte[fs.Length];
                int toBeRead = (int)fs.Length;
                int index = 0;
                while (toBeRead > 0)
                {
                    int cnt = fs.Read(bytes, index, toBeRead);
                    if (cnt == 0)
                    {
                        break;
                    }
                    index += cnt;
                    toBeRead -= cnt;
                }

                EFaturaWebService.base64Binary tBinaryData = new EFaturaWebService.base64Binary() { Value = bytes, contentType = Contenttype };

                return SendInvoice(tBinaryData, fileName, hash, alias);
            }
        }


        /// <summary>
        /// Posts the bytes through sendEnvelope, sending only the file-name part of the path. The
        /// boolean result becomes a success or error message. A fault from the client is not caught
        /// here and reaches the caller unchanged.
        /// </summary>
        public override EFaturaWebService.documentReturnType SendDocument(EFaturaWebService.base64Binary binaryData, string fileName, string hash)
        {
            bool tRes = _fClient.sendEnvelope(new EFaturaLogoService.DocumentType()
            {
                binaryData = new EFaturaLogoService.base64BinaryData() { contentType = Contenttype, Value = binaryData.Value },
                fileName = Path.GetFileName(fileName),
                hash = hash
            },_sessionId);
            // The message text is the only signal of success or failure in the returned object; no
            // other field is set.
            return new EFaturaWebService.documentReturnType() { msg = tRes ? "ZARF(ENVELOPE) BASARIYLA ALINDI" : "ZARF(ENVELOPE) GONDERIMINDE HATA OLUSTU" };
        }

        public override EFaturaWebService.documentReturnType SendInvoice(EFaturaWebService.base64Binary binaryData, string fileName, string hash, string alias)
        {
            // The invoice number used for logging and for the status update is the file name
            // without extension. Example: a path ending in INV0001.zip gives INV0001.
            string tInvoiceNo = Path.GetFileNameWithoutExtension(fileName);
            try
            {
                bool tRes = _fClient.sendInvoice(new EFaturaLogoService.DocumentType() {
                    binaryData = new EFaturaLogoService.base64BinaryData() { contentType = Contenttype, Value = binaryData.Value },
                    fileName = Path.GetFileName(fileName),
                    hash = hash 
                }, alias, _sessionId);
            }
            catch (System.Exception e)
            {
                // On any exception the failure is logged and the envelope status is set to "0"
                // with the error text. A new Exception carrying only the original message is then
                // thrown.
                EFaturaRepository.InsertLog(tInvoiceNo + " numaralı e-fatura zarf gönderiminde hata oluştu (" + e.Message + ").",  LogEDocType.ldtEInvoice);
                EFaturaRepository.UpdateZarfDurum("0", e.Message, tInvoiceNo);
                throw new Exception(e.Message);
            }
            // Logged whenever sendInvoice returns without throwing.
            EFaturaRepository.InsertLog(tInvoiceNo + " numaralı e-fatura zarf gönderimi başarılı.", LogEDocType.ldtEInvoice);
            return new EFaturaWebService.documentReturnType() { msg = "ZARF(INVOICE) BASARIYLA ALINDI" };
        }

        /// <summary>
        /// Optionally downloads pending incoming envelopes and reports earlier failures, then finds
        /// a status for the outgoing envelope with key inckeyno. In unsealed TIP 1 mode it first
        /// asks for the invoice or application-response status. If no newer envelope id comes back,
        /// that status is the answer. Otherwise it fetches the application response for the chosen
        /// id and reads its code and description. Paths that return early without assigning leave
        /// responseCode and responseDesc as the caller passed them.
        /// </summary>
        public override void GetApplicationResponseEnvelope(string instanceIdentifier, int inckeyno, bool downloadEnvelopes, ref string responseCode, ref string responseDesc)
        {
            InvoiceStatus invoiceStatus = InvoiceStatus.RAW;
            AppRespStatus appRespStatus = AppRespStatus.RAW;
            string StatDesc = string.Empty;

            // MarkAsUnreceived runs even when downloadEnvelopes is false, so failures left by
            // earlier calls are also reported and cleared here.
            if (downloadEnvelopes) ReceiveFirst(inckeyno);
            MarkAsUnreceived(failedDocList);

            // inckeyno -1 means there is no outgoing envelope to check. Only the download and
            // reporting steps above run.
            if (inckeyno == -1)
                return;

            DocumentType tDocuType = null;
            TBLEFATZARF tblEfatZarf = EnvelopeHelper.Instance.GetEnvelope(inckeyno);
            // invoiceExists gates the ZARFTIP 1 status query and decides whether the id returned
            // by the service replaces instanceIdentifier.
            bool invoiceExists = EFaturaRepository.GetInvoiceWithSameUuid(tblEfatZarf.ZARFID);
            bool responseFetched = false;
            string newInstanceId = string.Empty;

            if ((!_signatureSettings.SEAL_USAGE) && tblEfatZarf.TIP == 1)
            {
                try
                {
                    // ZARFTIP 3 queries by the application-response uuid read from the stored
                    // envelope XML, and always adopts the id the service returns. ZARFTIP 1
                    // queries by the caller's instanceIdentifier, but only when invoiceExists. Any
                    // other ZARFTIP skips both queries, leaves responseFetched false, and goes on
                    // to fetch the application response.
                    switch (tblEfatZarf.ZARFTIP)
                    {
                        case 3:
                            {
                                string applicationResponseUuid = GetAppResponseUuid(inckeyno);
                                _fClient.getAppRespStatus(out appRespStatus, out StatDesc, out newInstanceId, applicationResponseUuid, _sessionId);
                                responseFetched = true;
                                instanceIdentifier = newInstanceId;
                                break;
                            }
                        case 1:
                            {
                                if (invoiceExists)
                                {
                                    _fClient.getInvoiceStatus(out invoiceStatus, out StatDesc, out newInstanceId, instanceIdentifier, _sessionId);
                                    responseFetched = true;
                                }
                                break;
                            }
                    }
                }
                catch (System.ServiceModel.FaultException e)
                {
                    if (string.IsNullOrEmpty(newInstanceId))
                    {
                        responseCode = "-1";
                        responseDesc = e.Message;
                        return;
                    }
                }

                if (string.IsNullOrEmpty(newInstanceId) && responseFetched)
                {
                    // With no newer id but a fetched status, the result is the numeric value of
                    // the status enum. Example: for ZARFTIP 1 it is (int)invoiceStatus as text,
                    // and StatDesc becomes the description.
                    responseCode = tblEfatZarf.ZARFTIP == 1 ? ((int)invoiceStatus).ToString() : ((int)appRespStatus).ToString();
                    responseDesc = StatDesc;
                    return;
                }

                // fatura yanıtları geldiyse sonraki ddurmda kullanıma yarayacak alacağız zarfın id sini.
                if (invoiceExists)
                {
                    instanceIdentifier = newInstanceId;
                }
            }

            // şifreli zarf gönderimi ve Applicationresponse modu için
            if (_signatureSettings.SEAL_USAGE && tblEfatZarf.TIP == 1 && tblEfatZarf.ZARFTIP == 1 && invoiceExists)
            {
                // In sealed mode, only invoice envelopes with a matching stored invoice query the
                // invoice status. Because ZARFTIP is 1 on this path, the invoiceStatus side of the
                // ternary below always applies when no new id is returned.
                _fClient.getInvoiceStatus(out invoiceStatus, out StatDesc, out newInstanceId, instanceIdentifier, _sessionId);
                if (string.IsNullOrEmpty(newInstanceId))
                {
                    responseCode = tblEfatZarf.ZARFTIP == 1 ? ((int)invoiceStatus).ToString() : ((int)appRespStatus).ToString();
                    responseDesc = StatDesc;
                    return;
                }
                instanceIdentifier = newInstanceId;
            }

            // If the service reports no application response, or returns a null document, the
            // method returns without touching responseCode or responseDesc.
            if (!_fClient.getApplicationResponse(out tDocuType, instanceIdentifier, _sessionId))
                return;
    
            if (tDocuType == null)
                return;

            // The response payload is a zip holding one StandardBusinessDocument. Only its first
            // package element is examined, and only when that element is tagged as an application
            // response.
            byte[] extractedBinaryData = ZipOperations.Extract(tDocuType.binaryData.Value);
            StandardBusinessDocument standardBusinessDocument = (StandardBusinessDocument)Serialization.DeSerializeObject(extractedBinaryData, typeof(StandardBusinessDocument));

            if (standardBusinessDocument.Package.Elements[0].ElementType.GetXmlEnumFromString<Dorlevel.EFatura.Enums.ElementType>() == Dorlevel.EFatura.Enums.ElementType.etApplicationResponse)
            {
                // The first raw XML node of that element is deserialized again as
                // ApplicationResponseType so that its code and description can be read through the
                // helper methods.
                string xmlData = standardBusinessDocument.Package.Elements[0].ElementList.Any[0].OuterXml; ;
                ApplicationResponseType response = (ApplicationResponseType)Serialization.DeSerializeObject(xmlData, typeof(ApplicationResponseType));
                responseCode = response.GetResponseCode();
                responseDesc = response.GetResponseDesc();
            }
        }

        /// <summary>
        /// Decrypts the stored integrator password, logs in, and stores the returned session id
        /// both in _sessionId and in the base SessionId. A failure is logged with the full
        /// exception and rethrown. Calling it again replaces both ids with the new session.
        /// </summary>
        public sealed override void Login()
        {
            LoginType loginRequestData = new LoginType()
            {
                userName = _signatureSettings.INTEGRATOR_USER,
                passWord = NCipherUtility.Decrypt<AesManaged>(_signatureSettings.INTEGRATOR_PASSWORD),
                version = _signatureSettings.INTEGRATOR_VERSION
            };
            try
            {
                _fClient.Login(out _sessionId, loginRequestData);
                SessionId = _sessionId;
            }
            catch (System.Exception e)
            {
                EFaturaRepository.InsertLog(string.Format("Login failed:{0}", e), LogEDocType.ldtEInvoice);
                throw;
            }
        }

        /// <summary>
        /// Ends the service session first, then blanks both session fields, then tries to delete
        /// temp files. A Logout fault propagates before the fields are cleared. A temp-file error
        /// is only logged.
        /// </summary>
        public override void Logout()
        {
            _fClient.Logout(_sessionId);
            _sessionId = string.Empty;
            SessionId = string.Empty;
            try
            {
                EDocFileHelper.Instance.DeleteTempFiles();
            }
            catch (Exception tEx)
            {
                EFaturaRepository.InsertLog(string.Format("Temp dosyalar silinirken hata oluştu. Hata detayı: {0}", tEx), LogEDocType.ldtEInvoice);
            }
        }

        /// <summary>
        /// In unsealed mode, unzips the envelope file and takes the first receiver identifier as
        /// alias. If the first package element is an application response, the file is rewritten to
        /// hold only that response, zipped. The file, rewritten or not, is then sent through
        /// sendApplicationResponse with that alias. In sealed mode the file goes out unchanged as
        /// an envelope through SendDocument.
        /// </summary>
        public override void SendIntegratorApplicationResponse(string fileName)
        {
            if (!_signatureSettings.SEAL_USAGE)
            {
                byte[] tData = ZipOperations.Extract(File.ReadAllBytes(fileName));
                StandardBusinessDocument tSBD = (StandardBusinessDocument)Serialization.DeSerializeObject(tData, typeof(StandardBusinessDocument));
                // When the receiver list is empty, DefaultIfEmpty supplies a Partner built from
                // "defaultgb", and that partner's identifier becomes the alias.
                string tAlias = tSBD.StandardBusinessDocumentHeader.Receiver.DefaultIfEmpty(new Partner("defaultgb")).First().Identifier.Value;
                List<BaseElement> tRelatedElements = tSBD.Package.ParseElements();
                if(tRelatedElements.Count > 0 && tRelatedElements[0].GetType() == typeof(ApplicationResponseType))
                {
                    ApplicationResponseType tAppResp = (ApplicationResponseType)tRelatedElements[0];
                    string tAppRespXml = Serialization.SerializeObject(tAppResp);
                    // The original file is deleted before ZipContent writes the new archive under
                    // the same path, so the read that follows sends the reduced content.
                    File.Delete(fileName);
                    ZipOperations.ZipContent(tAppRespXml, fileName);
                }
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    byte[] bytes = new byte[fs.Length];
                    int toBeRead = (int)fs.Length;
                    int index = 0;
                    while (toBeRead > 0)
                    {
                        int cnt = fs.Read(bytes, index, toBeRead);
                        if (cnt == 0)
                        {
                            break;
                        }
                        index += cnt;
                        toBeRead -= cnt;
                    }
                    _fClient.sendApplicationResponse(new DocumentType() {

                        binaryData = new EFaturaLogoService.base64BinaryData() { Value = bytes, contentType = Contenttype },
                        fileName = Path.GetFileName(fileName),
                        hash = MD5Hash.GetMD5Hash(fileName)
                    }, tAlias, _sessionId);
                }
            }
            else
            {
                SendDocument(fileName);
            }
        }

        /// <summary>
        /// Copies the service DocumentType into the web-service documentType shape and stores it as
        /// an incoming envelope handled successfully for the given branch, passing along the
        /// old-data setting and the document date. Exceptions never leave this method. They are
        /// logged, and the parsed document is queued in failedDocList for MarkAsUnreceived.
        /// </summary>
        public void ProcessDocument(DocumentType documentRequest, short branchCode, string oldData, StandardBusinessDocument document)
        {
            try
            {
                EnvelopeHelper.Instance.ProcessDocumentWithoutResponse(new EFaturaWebService.documentType()
                {
                    binaryData = new EFaturaWebService.base64Binary() { Value = documentRequest.binaryData.Value, contentType = documentRequest.binaryData.contentType },
                    fileName = documentRequest.fileName,
                    hash = documentRequest.hash
                }, branchCode, oldData, documentRequest.currentDate, StateCodeType.stEnvelopeHandledSuccessfully, 2);
            }
            catch (System.Exception exc)
            {
                EFaturaRepository.InsertLog(string.Format("Exception on LogoService.ProcessDocument:{0}", exc), LogEDocType.ldtEInvoice);
                if (!failedDocList.Contains(document)) failedDocList.Add(document);
            }
        }

        /// <summary>
        /// Pulls incoming despatch envelopes one at a time while GetDocument returns resultCode 1.
        /// Each envelope is logged, parsed, assigned a branch, stored through ProcessDocument, and
        /// acknowledged with ReceiveDoneForDespatch by its instance id. An exception for one
        /// envelope is logged, its document is queued as failed if it was parsed, and the loop
        /// moves on to the next call.
        /// </summary>
        private void ReceiveFirstDespatch(int inckeyno)
        {
            // Fallback branch: the configured integrator branch, or 0 when none is set. With no
            // configured branch and a real inckeyno, the branch of the outgoing envelope is used
            // instead. If that lookup returns null, the whole download is skipped. If the lookup
            // throws, the exception is swallowed and the 0 default stays.
            TBLEFATZARF tblZarf = new TBLEFATZARF() { SUBE_KODU = _signatureSettings.INTEGRATOR_BRANCH.HasValue ? _signatureSettings.INTEGRATOR_BRANCH.Value : (short)0 };
            if (!_signatureSettings.INTEGRATOR_BRANCH.HasValue && inckeyno != -1)
            {
                try
                {
                    tblZarf = EnvelopeHelper.Instance.GetEnvelope(inckeyno);
                    if (tblZarf == null)
                        return;
                }
                catch { }
            }

            ElementType element = null;

            // Only the first of the three parameter slots is filled; the other two go to the
            // service as null.
            string[] cParams = new string[3];
            cParams[0] = "DOCUMENTTYPE=DESPATCHENVELOPE";

            // The body runs only while the service answers resultCode 1, and each pass reads the
            // element returned by that same call.
            while (_fClient.GetDocument(out element, _sessionId, cParams).resultCode == 1)
            {
                StandardBusinessDocument doc = null;
                try
                {
                    //En öncelikli olarak kullanılacak sube kodu
                    short receiverAliasBranch = -99;
                    EFaturaRepository.InsertLog(string.Format("Document Received:{0}", element.fileName), LogEDocType.ldtEInvoice);
                    EFaturaRepository.InsertLog(string.Format("Processing document:{0}", element.fileName), LogEDocType.ldtEInvoice);
                    InsertEnvelopeRequest insertEnvelope = EnvelopeHelper.Instance.GetInsertEnvelopeRequest(element.binaryData.Value);
                    PartnerIdentification Identifier;
                    if (insertEnvelope.StandardBusinessDocument.StandardBusinessDocumentHeader.Receiver != null && insertEnvelope.StandardBusinessDocument.StandardBusinessDocumentHeader.Receiver.Any())
                    {
                        Identifier = insertEnvelope.StandardBusinessDocument.StandardBusinessDocumentHeader.Receiver.First().Identifier;
                        // The first receiver's alias is looked up in branch.config with
                        // tblZarf.SUBE_KODU as the fallback. So once a receiver exists,
                        // receiverAliasBranch holds either the mapped branch or that fallback, and
                        // -99 remains only when there are no receivers.
                        receiverAliasBranch = ConfigureAliasBranchCode(insertEnvelope.StandardBusinessDocument.StandardBusinessDocumentHeader.DocumentIdentification.InstanceIdentifier, Identifier.Value, tblZarf.SUBE_KODU);
                    }

                    doc = (StandardBusinessDocument)Serialization.DeSerializeObject(insertEnvelope.XmlString, typeof(StandardBusinessDocument));
                    DocumentType tForProcessing = new DocumentType() { binaryData = element.binaryData, fileName = element.fileName, hash = element.hash,currentDate = element.currentDate };
                    // Branch priority: alias-mapped branch, then integrator branch, then envelope
                    // branch. Example: with no receivers and INTEGRATOR_BRANCH 5,
                    // receiverAliasBranch stays -99 and 5 is used. With a receiver whose alias is
                    // unmapped, the fallback from the lookup is used.
                    short tBranchCode = receiverAliasBranch != -99 ? receiverAliasBranch : _signatureSettings.INTEGRATOR_BRANCH.HasValue ? _signatureSettings.INTEGRATOR_BRANCH.Value : tblZarf.SUBE_KODU;
                    ProcessDocument(tForProcessing, tBranchCode, _signatureSettings.INTEGRATOR_OLDDATA, doc);
                    // Acknowledgement runs even when ProcessDocument failed, because that method
                    // catches its own errors. Such an envelope is both acknowledged and queued for
                    // MarkAsUnreceived.
                    ReceiveDoneForDespatch(insertEnvelope.StandardBusinessDocument.StandardBusinessDocumentHeader.DocumentIdentification.InstanceIdentifier);
                    EFaturaRepository.InsertLog(string.Format("Receive Done Send:{0}", tForProcessing.fileName), LogEDocType.ldtEInvoice);
                }
                catch (System.Exception e)
                {
                    EFaturaRepository.InsertLog(string.Format("Exception on Receive First:{0}", e), LogEDocType.ldtEInvoice);
                    // doc is set only after deserialization succeeds. A failure before that point
                    // is logged, but nothing is queued.
                    if (doc != null && !failedDocList.Contains(doc)) failedDocList.Add(doc);
                }
            }
        }

        /// <summary>
        /// Acknowledges one despatch envelope by instance id, using the same single
        /// DESPATCHENVELOPE parameter as the download call.
        /// </summary>
        private void ReceiveDoneForDespatch(string zarfId)
        {
            string[] cParams = new string[3];
            cParams[0] = "DOCUMENTTYPE=DESPATCHENVELOPE";
            _fClient.GetDocumentDone(_sessionId, zarfId, cParams);
        }

        /// <summary>
        /// Same flow as ReceiveFirstDespatch for general envelopes. receiveDocument is called until
        /// it returns false, and each envelope is stored through ProcessDocument. It is then
        /// acknowledged by file name with ReceiveDone and checked by CheckForUuidZarfIdConflict.
        /// The branch fallback and the null-envelope early return follow the same rules.
        /// </summary>
        private void ReceiveFirst(int inckeyno)
        {
            DocumentType element = null;

            TBLEFATZARF tblZarf = new TBLEFATZARF() { SUBE_KODU = _signatureSettings.INTEGRATOR_BRANCH.HasValue ? _signatureSettings.INTEGRATOR_BRANCH.Value : (short)0 };
            if (!_signatureSettings.INTEGRATOR_BRANCH.HasValue && inckeyno != -1)
            {
                try
                {
                    tblZarf = EnvelopeHelper.Instance.GetEnvelope(inckeyno);
                    if (tblZarf == null)
                        return;
                }
                catch { }
            }

            while (_fClient.receiveDocument(out element, _sessionId))
            {
                StandardBusinessDocument doc = null;
                try
                {
                    //En öncelikli olarak kullanılacak sube kodu
                    short receiverAliasBranch = -99;
                    EFaturaRepository.InsertLog(string.Format("Document Received:{0}", element.fileName), LogEDocType.ldtEInvoice);
                    EFaturaRepository.InsertLog(string.Format("Processing document:{0}", element.fileName), LogEDocType.ldtEInvoice);
                    InsertEnvelopeRequest insertEnvelope = EnvelopeHelper.Instance.GetInsertEnvelopeRequest(element.binaryData.Value);
                    if (insertEnvelope.StandardBusinessDocument.StandardBusinessDocumentHeader.Receiver != null && insertEnvelope.StandardBusinessDocument.StandardBusinessDocumentHeader.Receiver.Any())
                    {
                        PartnerIdentification Identifier = insertEnvelope.StandardBusinessDocument.StandardBusinessDocumentHeader.Receiver.First().Identifier;
                        receiverAliasBranch = ConfigureAliasBranchCode(insertEnvelope.StandardBusinessDocument.StandardBusinessDocumentHeader.DocumentIdentification.InstanceIdentifier, Identifier.Value, tblZarf.SUBE_KODU);
                    }

                    doc = (StandardBusinessDocument)Serialization.DeSerializeObject(insertEnvelope.XmlString, typeof(StandardBusinessDocument));
                    short tBranchCode = receiverAliasBranch != -99 ? receiverAliasBranch : _signatureSettings.INTEGRATOR_BRANCH.HasValue ? _signatureSettings.INTEGRATOR_BRANCH.Value : tblZarf.SUBE_KODU;
                    // The received DocumentType is passed through as is, including its
                    // currentDate. ProcessDocument catches its own errors, so ReceiveDone still
                    // runs for an envelope that failed to store.
                    ProcessDocument(element, tBranchCode, _signatureSettings.INTEGRATOR_OLDDATA, doc);
                    ReceiveDone(element.fileName);
                    // Runs only after the envelope has been acknowledged. Anything it throws
                    // outside its own try block lands in the catch below and is logged there.
                    CheckForUuidZarfIdConflict(element);
                    EFaturaRepository.InsertLog(string.Format("Receive Done Send:{0}", element.fileName), LogEDocType.ldtEInvoice);
                }
                catch (System.Exception e)
                {
                    EFaturaRepository.InsertLog(string.Format("Exception on Receive First:{0}", e), LogEDocType.ldtEInvoice);
                    if (doc != null && !failedDocList.Contains(doc)) failedDocList.Add(doc);
                }
            }
        }

        /// <summary>
        /// Maps a receiver alias to a branch using branch.config in the program directory. The
        /// first branch element that has a code attribute and an alias attribute equal to
        /// receiverAlias, ignoring case, supplies the code. Example: alias "abc" with code "12"
        /// matches receiver "ABC", giving 12 if branch 12 exists. A missing file, no match, an
        /// unparsable code, an unknown branch or any exception returns branchCode.
        /// </summary>
        private short ConfigureAliasBranchCode(string envelopeId, string receiverAlias, short branchCode)
        {
            short defaultBranchCode = branchCode;
            string aliasBranchConfigPath;
            try
            {
                TemelSetInfo tInfo = NRegistry.GetTemelsetInfo();

                aliasBranchConfigPath = Path.Combine(tInfo.RegistryInfo.ProgramDirectory, "branch.config");
                if (!File.Exists(aliasBranchConfigPath)) return defaultBranchCode;

                using (StreamReader reader = new StreamReader(aliasBranchConfigPath))
                {
                    XDocument documentXml = XDocument.Load(reader);
                    // Both sides are lower-cased with the invariant culture, so the comparison
                    // does not depend on the machine's regional settings. Elements missing either
                    // attribute are filtered out before the comparison.
                    IEnumerable<string> selectedBranchCode = documentXml.Descendants("branch").Where((b) => b.Attribute("code") != null && b.Attribute("alias") != null && (b.Attribute("alias").Value.ToLower(CultureInfo.InvariantCulture).Equals(receiverAlias.ToLower(CultureInfo.InvariantCulture)))).Select(b => b.Attribute("code").Value);
                    if (!selectedBranchCode.Any()) return defaultBranchCode;
                    short aliasBranchCode;
                    // Only the first matching code is tried. If it fails to parse as a short or
                    // names a branch that does not exist, later matches are not considered and the
                    // default is returned.
                    if (short.TryParse(selectedBranchCode.First(), out aliasBranchCode) && EFaturaRepository.BranchExists(aliasBranchCode))
                    {
                        return aliasBranchCode;
                    }
                }
            }
            catch (Exception exc)
            {
                // The log entry starts with the envelope id. The default branch is still returned,
                // so one bad config file never stops a download.
                EnvelopeHelper.Instance.InsertLog(string.Format("{0} Error on ConfigureAliasBranchCode:{1}",envelopeId, exc));
                return defaultBranchCode;
            }
            return defaultBranchCode;
        }

        /// <summary>
        /// Acknowledges one envelope by file name for the current session.
        /// </summary>
        private void ReceiveDone(string fileId)
        {
            _fClient.receiveDone(fileId, _sessionId);
        }

        /// <summary>
        /// Calls the service MarkAsUnreceived for one failed incoming document, identified by its
        /// instance id. The type parameter comes from the first package element: InvoiceType gives
        /// ENVELOPE and DespatchAdviceType gives DESPATCHADVICEENVELOPE. Any other type, or no
        /// elements at all, skips the call. An errorCode of -1 and any exception are both only
        /// logged.
        /// </summary>
        private void MarkAsUnreceived(Dorlevel.EFatura.Envelope.StandardBusinessDocument document)
        {
            List<BaseElement> baseElements = document.Package.ParseElements();
            if (baseElements.Count == 0) return;
            string[] cParams = new string[3];
            if (baseElements[0].GetType() == typeof(InvoiceType))
            {
                cParams[0] = "DOCUMENTTYPE=ENVELOPE";
            }
            else if (baseElements[0].GetType() == typeof(DespatchAdviceType))
            {
                cParams[0] = "DOCUMENTTYPE=DESPATCHADVICEENVELOPE";
            }
            else
            {
                return;
            }
            string cInstanceId = document.StandardBusinessDocumentHeader.DocumentIdentification.InstanceIdentifier;
            try
            {
                eFaturaWebServiceResultType wsResult = _fClient.MarkAsUnreceived(_sessionId, cInstanceId, cParams);
                if (wsResult.errorCode == -1)
                {
                    EFaturaRepository.InsertLog(string.Format("Exception on doc {0} MarkAsUnreceived: {1}", cInstanceId, wsResult.resultMsg), LogEDocType.ldtEInvoice);
                }
            }
            catch (Exception exc)
            {
                EFaturaRepository.InsertLog(string.Format("Exception on doc {0} MarkAsUnreceived: {1}", cInstanceId, exc.Message), LogEDocType.ldtEInvoice);
            }
        }

        /// <summary>
        /// Reports each queued document and then clears failedDocList. Each single report swallows
        /// its own errors, so the list is emptied even when reporting fails. Every caller passes
        /// failedDocList itself, so the list being iterated is the one cleared.
        /// </summary>
        private void MarkAsUnreceived(List<StandardBusinessDocument> listFailedDocs)
        {
            foreach(StandardBusinessDocument cFailedDoc in listFailedDocs)
            {
                MarkAsUnreceived(cFailedDoc);
            }
            failedDocList.Clear();
        }

        /// <summary>
        /// Uploads one e-archive invoice and returns the long result from the service. The hash is
        /// computed from the bytes. On a LoginExpired fault it logs in again and calls itself with
        /// the same arguments, so every further expiry repeats that cycle. Other faults and
        /// exceptions are logged with the session id and rethrown.
        /// </summary>
        public override long SendEArchiveDocument(string fileName, byte[] bytes)
        {
            try
            {
                // Passes the base SessionId, which Login keeps equal to _sessionId, together with
                // the INVOICE type, false and an empty string.
                long tResult = _fClient.sendEArchiveDocument(new EFaturaLogoService.DocumentType() { binaryData = new EFaturaLogoService.base64BinaryData() { Value = bytes, contentType = Contenttype }, fileName = Path.GetFileName(fileName), hash = MD5Hash.GetMD5Hash(bytes) }, EArchiveDocumentTypes.INVOICE, false, SessionId, string.Empty);

                return tResult;
            }
            catch (FaultException e)
            {
                if (e.Code != null && e.Code.Name != null && e.Code.Name.Equals("LoginExpired"))
                {
                    Login();
                    return SendEArchiveDocument(fileName, bytes);
                }
                else
                {
                    EFaturaRepository.InsertLog(string.Format("SendEArchiveDocument:{0}, sessionID:{1}", e, SessionId), LogEDocType.ldtEInvoice);
                    throw;
                }
            }
            catch (Exception e)
            {
                EFaturaRepository.InsertLog(string.Format("SendEArchiveDocument:{0}, sessionID:{1}", e, SessionId), LogEDocType.ldtEInvoice);
                throw;
            }
        }

        // 5K_34K e-arşiv modülü faturaları göndermek için
        public override long SendGIBEArchiveDocument(string fileName, byte[] bytes, string TFACode)
        {
            // Sends through the generic SendDocument operation with three key=value parameters:
            // EARCHIVETYPE2, SIGNED=0 and the caller's 2FA code. Example: TFACode 123456 gives
            // "2FACODE=123456". resultCode -4 becomes an exception carrying resultMsg, which the
            // general catch logs and rethrows. Any other code returns the instance id. A
            // LoginExpired fault triggers Login and a repeat call.
            try
            {
                string[] cParameters = new string[3];
                cParameters[0] = "DOCUMENTTYPE=EARCHIVETYPE2";
                cParameters[1] = "SIGNED=0"; // Zarflar imzalanmış şekilde destekleniyor mu?
                cParameters[2] = "2FACODE=" + TFACode;

                long instanceId;
                eFaturaWebServiceResultType wsResult = _fClient.SendDocument(out instanceId, _sessionId, cParameters, new EFaturaLogoService.DocumentType() { binaryData = new EFaturaLogoService.base64BinaryData() { Value = bytes, contentType = Contenttype }, fileName = Path.GetFileName(fileName), hash = MD5Hash.GetMD5Hash(bytes) });
                if(wsResult.resultCode == -4)
                {
                    throw new Exception(wsResult.resultMsg);
                }

                return instanceId;
            }
            catch (FaultException e)
            {
                if (e.Code != null && e.Code.Name != null && e.Code.Name.Equals("LoginExpired"))
                {
                    Login();
                    return SendGIBEArchiveDocument(fileName, bytes, TFACode);
                }
                else
                {
                    EFaturaRepository.InsertLog(string.Format("SendEArchiveDocument:{0}, sessionID:{1}", e, SessionId), LogEDocType.ldtEInvoice);
                    throw;
                }
            }
            catch (Exception e)
            {
                EFaturaRepository.InsertLog(string.Format("SendEArchiveDocument:{0}, sessionID:{1}", e, SessionId), LogEDocType.ldtEInvoice);
                throw;
            }
        }

        // e-arşiv iptal faturası göndermek için
        public override long CancelGIBEArchiveDocument(string UUID, string description)
        {
            // A cancellation carries no payload, only the type, the invoice UUID and the
            // description. Here any resultCode other than 0 counts as failure and throws with
            // resultMsg, unlike the upload methods, which expect 1. A LoginExpired fault logs in
            // again and repeats. Other errors are logged and rethrown.
            try
            {
                string[] cParameters = new string[3];
                cParameters[0] = "DOCUMENTTYPE=CANCELEARCHIVETYPE2";
                cParameters[1] = "UUID=" + UUID;
                cParameters[2] = "DESCRIPTION=" + description;
                eFaturaWebServiceResultType wsResult = _fClient.SendDocument(out long instanceId, _sessionId, cParameters, null);
                if (wsResult.resultCode != 0)
                {
                    throw new Exception(wsResult.resultMsg);
                }
                return instanceId;
            }
            catch (FaultException e)
            {
                if (e.Code != null && e.Code.Name != null && e.Code.Name.Equals("LoginExpired"))
                {
                    Login();
                    return CancelGIBEArchiveDocument(UUID, description);
                }
                EFaturaRepository.InsertLog(string.Format("CancelGIBEArchiveDocument:{0}, sessionID:{1}", e, SessionId), LogEDocType.ldtEInvoice);
                throw;
            }
            catch (Exception e)
            {
                EFaturaRepository.InsertLog(string.Format("CancelGIBEArchiveDocument:{0}, sessionID:{1}", e, SessionId), LogEDocType.ldtEInvoice);
                throw;
            }
        }

        // 5K_30K e-arşiv iptal faturası gönderimi durumunu sorgulamak için
        public override void GetCancelGIBEArchiveStatus(string UUID, out int responseCode, out string responseDesc)
        {
            // Both outputs start with defaults (code 0, empty description), so they stay defined
            // when the output list lacks either entry.
            responseCode = 0;
            responseDesc = "";

            eFaturaWebServiceResultType wsResult;
            try
            {
                wsResult = _fClient.Get5K30KCancelObjectionStatus(_sessionId, UUID);
                if (wsResult.resultCode != 0)
                {
                    EFaturaRepository.InsertLog(string.Format("GetCancelGIBEArchiveStatus:{0}, sessionID:{1}", wsResult.resultMsg, SessionId), LogEDocType.ldtEInvoice);
                    throw new Exception(wsResult.resultMsg);
                }
                // Each output entry is read as key=value. An entry starting with Code sets
                // responseCode from the text after the first "=", so "Code=3" gives 3. An entry
                // starting with Description sets responseDesc the same way. Later entries
                // overwrite earlier ones. A non-integer Code value makes Convert.ToInt32 throw
                // into the general catch.
                foreach (string s in wsResult.outputList)
                {
                    if (s.StartsWith("Code") == true)
                    {
                        responseCode = Convert.ToInt32(s.Substring((s.IndexOf("=") + 1)));
                    }
                    else
                    if (s.StartsWith("Description") == true)
                    {
                        responseDesc = s.Substring((s.IndexOf("=") + 1));
                    }
                }
            }
            catch (FaultException e)
            {
                // On LoginExpired it logs, logs in again and repeats the query, and the outputs of
                // that repeat call become the result.
                if (e.Code != null && e.Code.Name != null && e.Code.Name.Equals("LoginExpired"))
                {
                    EFaturaRepository.InsertLog(string.Format("GetCancelGIBEArchiveStatus:{0}, sessionID:{1}", e, SessionId), LogEDocType.ldtEInvoice);
                    Login();
                    // durumu sorgulamaya tekrar gönder
                    GetCancelGIBEArchiveStatus(UUID, out responseCode, out responseDesc);
                }
                else
                {
                    EFaturaRepository.InsertLog(string.Format("GetCancelGIBEArchiveStatus:{0}, sessionID:{1}", e, SessionId), LogEDocType.ldtEInvoice);
                    throw;
                }
            }
            catch (Exception e)
            {
                EFaturaRepository.InsertLog(string.Format("GetCancelGIBEArchiveStatus:{0}, sessionID:{1}", e, SessionId), LogEDocType.ldtEInvoice);
                throw;
            }
        }

        // e-arşiv itiraz faturası göndermek için
        public override bool ObjectionToEArchive(string gibFatirsNo, string UUID, string objectionMethod, string description)
        {
            try
            {
                // Six parameters describe the objection. OBJECTIONDATE uses DateTime.Now formatted
                // by the current culture, so its text depends on the machine's regional settings.
                // Only resultCode 1 counts as success; anything else throws with resultMsg. The
                // method therefore either returns true or throws.
                string[] cParameters = new string[6];
                cParameters[0] = "DOCUMENTTYPE=OBJECTIONEARCHIVEINVOICE";
                cParameters[1] = "OBJECTIONDATE=" + DateTime.Now.ToString();
                cParameters[2] = "OBJECTIONNO=" + gibFatirsNo;
                cParameters[3] = "OBJECTIONMETHOD=" + objectionMethod;
                cParameters[4] = "UUID=" + UUID;
                cParameters[5] = "DESCRIPTION=" + description;

                eFaturaWebServiceResultType wsResult = _fClient.SendDocument(out long instanceId, _sessionId, cParameters, null);
                if (wsResult.resultCode != 1)
                {
                    throw new Exception(wsResult.resultMsg);
                }
                return true;
            }
            catch (FaultException e)
            {
                if (e.Code != null && e.Code.Name != null && e.Code.Name.Equals("LoginExpired"))
                {
                    Login();
                    return ObjectionToEArchive(gibFatirsNo, UUID, objectionMethod, description);
                }
                EFaturaRepository.InsertLog(string.Format("ObjectionToEArchive:{0}, sessionID:{1}", e, SessionId), LogEDocType.ldtEInvoice);
                throw;
            }
            catch (Exception e)
            {
                EFaturaRepository.InsertLog(string.Format("ObjectionToEArchive:{0}, sessionID:{1}", e, SessionId), LogEDocType.ldtEInvoice);
                throw;
            }
        }

        /// <summary>
        /// Sends the bytes with RETRACTCANCELEARCHIVE and the UUID. Returns true on resultCode 1
        /// and otherwise throws with resultMsg. There is no LoginExpired handling here, so an
        /// expired session reaches the caller as a FaultException.
        /// </summary>
        public override bool RetractCanceledEArchiveBase(string fileName, byte[] bytes, string UUID)
        {
            //RETRACTCANCELEARCHIVE
            // GIB’e daha önce gönderilen iptal edilmiş faturanın tekrar geri alınmasını saglayan dokuman tipi.
            string[] cParameters = new string[2];
            cParameters[0] = "DOCUMENTTYPE=RETRACTCANCELEARCHIVE";
            cParameters[1] = "UUID=" + UUID;
            string hash = MD5Hash.GetMD5Hash(bytes);
            // The web-service wrapper only carries the array over to the PostBox DocumentType, and
            // the same bytes are sent.
            EFaturaWebService.base64Binary tBinaryData = new EFaturaWebService.base64Binary() { Value = bytes, contentType = Contenttype };
            long instanceId;
            eFaturaWebServiceResultType wsResult = _fClient.SendDocument(out instanceId, _sessionId, cParameters, new EFaturaLogoService.DocumentType() { binaryData = new EFaturaLogoService.base64BinaryData() { contentType = Contenttype, Value = tBinaryData.Value }, fileName = Path.GetFileName(fileName), hash = hash });
            if (wsResult.resultCode == 1) return true;
            else throw new Exception(wsResult.resultMsg);
        }

        /// <summary>
        /// Same pattern as the e-archive retract, with RETRACTCANCELEPRECEIPT and an ELEMENTID
        /// parameter in addition to the UUID. It returns true on resultCode 1, throws otherwise,
        /// and has no session retry.
        /// </summary>
        public override bool RetractCanceledEMustBase(string fileName, byte[] bytes, string UUID, string elementID)
        {
            //RETRACTCANCELEPRECEIPT
            //Gönderilen mustahsil makbuzu iptal belgelerini geri alma için
            string[] cParameters = new string[3];
            cParameters[0] = "DOCUMENTTYPE=RETRACTCANCELEPRECEIPT";
            cParameters[1] = "UUID=" + UUID;
            cParameters[2] = "ELEMENTID=" + elementID;
            string hash = MD5Hash.GetMD5Hash(bytes);
            EFaturaWebService.base64Binary tBinaryData = new EFaturaWebService.base64Binary() { Value = bytes, contentType = Contenttype };
            long instanceId;
            eFaturaWebServiceResultType wsResult = _fClient.SendDocument(out instanceId, _sessionId, cParameters, new EFaturaLogoService.DocumentType() { binaryData = new EFaturaLogoService.base64BinaryData() { contentType = Contenttype, Value = tBinaryData.Value }, fileName = Path.GetFileName(fileName), hash = hash });
            if (wsResult.resultCode == 1) return true;
            else throw new Exception(wsResult.resultMsg);
        }

        /// <summary>
        /// Uploads a producer receipt with PRODUCERRECEIPT and SIGNED=0. The third parameter slot
        /// stays null. resultCode 1 returns 2, and every other code throws with resultMsg, so no
        /// other return value is possible.
        /// </summary>
        public override int SendEMustahsilDocument(string fileName, byte[] bytes)
        {
            string hash = MD5Hash.GetMD5Hash(bytes);
            EFaturaWebService.base64Binary tBinaryData = new EFaturaWebService.base64Binary() { Value = bytes, contentType = Contenttype };
            string[] cParameters = new string[3];
            cParameters[0] = "DOCUMENTTYPE=PRODUCERRECEIPT";
            cParameters[1] = "SIGNED=0"; // Zarflar imzalanmış şekilde destekleniyor mu?

            long instanceId;
            eFaturaWebServiceResultType wsResult = _fClient.SendDocument(out instanceId, _sessionId, cParameters, new EFaturaLogoService.DocumentType() { binaryData = new EFaturaLogoService.base64BinaryData() { contentType = Contenttype, Value = tBinaryData.Value }, fileName = Path.GetFileName(fileName), hash = hash });
            if (wsResult.resultCode == 1) return 2; //Gönderim Başarılı
            throw new Exception(wsResult.resultMsg);
        }

        /// <summary>
        /// Cancels a producer receipt. It sends the document along with UUID, ELEMENTID and the
        /// current date in yyyy-MM-dd form as CANCELDATE. resultCode 1 returns 2; any other code
        /// throws with resultMsg.
        /// </summary>
        public override int SendEMustahsilCancelDocument(string fileName, string UUID, string elementID, byte[] bytes)
        {
            string hash = MD5Hash.GetMD5Hash(bytes);
            EFaturaWebService.base64Binary tBinaryData = new EFaturaWebService.base64Binary() { Value = bytes, contentType = Contenttype };
            //Mustahsil makbuzunun iptali ve itirazı bunun doğru adım sonucu olduqunu saglayan dokuman tipi
            string[] cParameters = new string[4];
            cParameters[0] = "DOCUMENTTYPE=CANCELPRODUCERRECEIPT";
            cParameters[1] = "UUID=" + UUID;
            cParameters[2] = "ELEMENTID=" + elementID;
            cParameters[3] = "CANCELDATE=" + DateTime.Now.ToString("yyyy-MM-dd");

            long instanceId;
            eFaturaWebServiceResultType wsResult = _fClient.SendDocument(out instanceId, _sessionId, cParameters, new EFaturaLogoService.DocumentType() { binaryData = new EFaturaLogoService.base64BinaryData() { contentType = Contenttype, Value = tBinaryData.Value }, fileName = Path.GetFileName(fileName), hash = hash });
            if (wsResult.resultCode == 1) return 2; //Gönderim Başarılı
            throw new Exception(wsResult.resultMsg);
        }

        /// <summary>
        /// Calls getDocumentStatus with the fixed argument 5 plus the uuid and the numeric id,
        /// which fills envelopeId, responseCode and responseDesc. The outputs are cleared first so
        /// they hold values even when the call throws. On LoginExpired it logs, logs in and
        /// repeats. Other failures are logged and rethrown.
        /// </summary>
        public override void GetDocumentStatus(long id, string uuid, out string envelopeId, out int responseCode, out string responseDesc)
        {
            envelopeId = string.Empty;
            responseCode = 0;
            responseDesc = string.Empty;

            try
            {
                _fClient.getDocumentStatus(out responseCode, out responseDesc, out envelopeId, 5, uuid, id, SessionId);
            }
            catch (FaultException e)
            {
                if (e.Code != null && e.Code.Name != null && e.Code.Name.Equals("LoginExpired"))
                {
                    EFaturaRepository.InsertLog(string.Format("GetDocumentStatus:{0}, sessionID:{1}", e, SessionId), LogEDocType.ldtEInvoice);
                    Login();
                    GetDocumentStatus(id, uuid, out envelopeId, out responseCode, out responseDesc);
                }
                else
                {
                    EFaturaRepository.InsertLog(string.Format("GetDocumentStatus:{0}, sessionID:{1}", e, SessionId), LogEDocType.ldtEInvoice);
                    throw;
                }
            }
            catch (Exception e)
            {
                EFaturaRepository.InsertLog(string.Format("GetDocumentStatus:{0}, sessionID:{1}", e, SessionId), LogEDocType.ldtEInvoice);
                throw;
            }
        }

        /// <summary>
        /// Reads the status of an EARCHIVETYPE2 document. A LoginExpired fault is retried once
        /// inline after Login. A fault from that retry leaves the catch block, so it propagates
        /// without the logging done by the sibling catch. CheckDocStatus then decides whether the
        /// envelope-level result or the status object's own code and description is reported.
        /// </summary>
        public override void GetGIBDocumentStatus(string uuid, out int responseCode, out string responseDesc, out string GIBDocNo)
        {
            responseCode = 0;
            responseDesc = string.Empty;
            GIBDocNo = string.Empty;

            string[] cParameters = new string[1];
            cParameters[0] = "DOCUMENTTYPE=EARCHIVETYPE2";

            DocumentStatusType outputDocType = new DocumentStatusType();
            eFaturaWebServiceResultType wsResult = new eFaturaWebServiceResultType();

            try
            {
                wsResult = _fClient.GetDocumentStatus1(_sessionId, uuid, cParameters, out outputDocType);                
            }
            catch (FaultException e)
            {
                if (e.Code != null && e.Code.Name != null && e.Code.Name.Equals("LoginExpired"))
                {
                    EFaturaRepository.InsertLog(string.Format("GetDocumentStatus:{0}, sessionID:{1}", e, SessionId), LogEDocType.ldtEInvoice);
                    Login();
                    wsResult = _fClient.GetDocumentStatus1(_sessionId, uuid, cParameters, out outputDocType);
                }
                else
                {
                    EFaturaRepository.InsertLog(string.Format("GetDocumentStatus:{0}, sessionID:{1}", e, SessionId), LogEDocType.ldtEInvoice);
                    throw;
                }
            }
            catch (Exception e)
            {
                EFaturaRepository.InsertLog(string.Format("GetDocumentStatus:{0}, sessionID:{1}", e, SessionId), LogEDocType.ldtEInvoice);
                throw;
            }
            if (CheckDocStatus(outputDocType))
            {
                responseCode = wsResult.resultCode;
                responseDesc = wsResult.resultMsg;
            }
            else
            {
                responseCode = outputDocType.code;
                responseDesc = outputDocType.description;
            }

            // The ElementId entry supplies GIBDocNo from the text after its first "=", so
            // "ElementId=ABC123" gives ABC123. If several entries match, the last one wins.
            foreach (string s in outputDocType.statusDetail)
            {
                if (s.StartsWith("ElementId") == true)
                {
                    GIBDocNo = s.Substring((s.IndexOf("=") + 1));
                }
            }
        }

        /// <summary>
        /// Downloads the signed e-archive zip with default credentials and stores it for inckeyNo.
        /// It skips when responseCode is below 30 or durum is 2 or 255. Example: responseCode 40
        /// with durum 1 proceeds. An empty download is dropped. WebException is logged and
        /// swallowed; other exceptions propagate.
        /// </summary>
        public override void GetSignedDocument(int inckeyNo, string uuid, int responseCode, int durum)
        {
            try
            {
                if (responseCode < 30 || durum == 2 || durum == 255) return;
                EArsivRepository tEArsivRepository = new EArsivRepository();

                using (WebClient client = new WebClient() { UseDefaultCredentials = true })
                {
                    // The address is the signed-document format filled with the session id and the
                    // uuid.
                    byte[] signedZip = client.DownloadData(string.Format(_signedDocUrl, SessionId, uuid));
                    if (signedZip == null || signedZip.Length == 0)
                        return;
                    try
                    {
                        // The extracted content is discarded. The call only checks that the
                        // download is a readable archive, and the raw zip is what gets stored.
                        ZipOperations.Extract(signedZip);
                    }
                    catch (Exception)
                    {
                        EFaturaRepository.InsertLog(string.Format("EArchive ZipOperation-->SessionID:{0}", SessionId), LogEDocType.ldtEInvoice);
                        return;
                    }

                    tEArsivRepository.UpdateSignedXml(inckeyNo, signedZip);
                }
            }
            catch (WebException e)
            {
                EFaturaRepository.InsertLog(string.Format("EArchive GetSignedDocument:{0}, sessionId:{1}", e, SessionId), LogEDocType.ldtEInvoice);
            }
        }

        /// <summary>
        /// Fetches the participant list as a zip and writes one FatIrsUser per active alias of each
        /// Invoice or DespatchAdvice entry. The rows go to the bulk insert, whose status text is
        /// returned. When the stored user and password are both set, they are the credentials;
        /// otherwise an appStr from GetUserListLoginInfo is sent. With no data, or a failed
        /// extraction, the empty StatDesc is returned.
        /// </summary>
        public override string GetUserList()
        {
            string StatDesc = string.Empty;
            EFaturaRepository.InsertLog("GetUserList-1", LogEDocType.ldtEInvoice);
            LoginType loginRequestData = new LoginType();
            if (_signatureSettings != null && !string.IsNullOrEmpty(_signatureSettings.INTEGRATOR_USER) && !string.IsNullOrEmpty(_signatureSettings.INTEGRATOR_PASSWORD))
            {
                loginRequestData.userName = _signatureSettings.INTEGRATOR_USER;
                loginRequestData.passWord = NCipherUtility.Decrypt<AesManaged>(_signatureSettings.INTEGRATOR_PASSWORD);
                EFaturaRepository.InsertLog("GetUserList-1.1", LogEDocType.ldtEInvoice);
            }
            else
            {
                loginRequestData.appStr = GetUserListLoginInfo();
                EFaturaRepository.InsertLog("GetUserList-1.2", LogEDocType.ldtEInvoice);
            }

            DocumentType tDocuType = _fClient.getUserListNew(loginRequestData, UserListType.PKLIST);
            EFaturaRepository.InsertLog("GetUserList-2", LogEDocType.ldtEInvoice);

            if ((tDocuType != null) && (tDocuType.binaryData != null) && (tDocuType.binaryData.Value != null))
            {
                // Each call extracts into a new GUID-named folder under the temp path, so separate
                // calls never share files. The finally block removes the folder.
                string tTempDir = Path.GetTempPath();
                Guid tempGuid = Guid.NewGuid();
                string tPath = Path.Combine(tTempDir, tempGuid.ToString());
                if (!Directory.Exists(tPath)) Directory.CreateDirectory(tPath);
                bool tExtract = ZipOperations.ExtracttoFile(tDocuType.binaryData.Value, tPath);
                EFaturaRepository.InsertLog("GetUserList-3", LogEDocType.ldtEInvoice);

                if (tExtract)
                {
                    // Only the first .xml file found in the extracted folder is deserialized as
                    // the user list.
                    string[] tPaths = Directory.GetFiles(tPath, "*.xml");
                    // With XmlResolver null, external entities and DTD references in the
                    // downloaded XML are not fetched.
                    XmlTextReader tReader = new XmlTextReader(tPaths[0]) { XmlResolver = null };
                    UserList tUserList = new XmlSerializer(typeof(UserList)).Deserialize(tReader) as UserList;

                    try
                    {
                        EFaturaRepository.InsertLog("GetUserList-4", LogEDocType.ldtEInvoice);
                        List<FatIrsUser> tFatIrsUsers = new List<FatIrsUser>();
                        for (int i = 0; i < tUserList.Users.Length; i++)
                        {
                            for (int j = 0; j < tUserList.Users[i].Documents.DocumentList.Count; j++)
                            {
                                if (tUserList.Users[i].Documents.DocumentList[j].Type == "Invoice" || tUserList.Users[i].Documents.DocumentList[j].Type == "DespatchAdvice")
                                {
                                    List<string> FatIrsAlias = new List<string>();
                                    for (int k = 0; k < tUserList.Users[i].Documents.DocumentList[j].Aliases.Count; k++)
                                    {
                                        // Aliases with a DeletionTime are skipped. The remaining
                                        // names are trimmed and deduplicated ignoring case, so "
                                        // ABC " and "abc" give a single row, keeping the first
                                        // spelling seen.
                                        if (string.IsNullOrEmpty(tUserList.Users[i].Documents.DocumentList[j].Aliases[k].DeletionTime))
                                        {
                                            string alias = tUserList.Users[i].Documents.DocumentList[j].Aliases[k].Name.Trim();
                                            if (!FatIrsAlias.Contains(alias, StringComparer.OrdinalIgnoreCase))
                                            {
                                                FatIrsAlias.Add(alias);
                                            }
                                        }
                                    }
                                    foreach (var item in FatIrsAlias.Distinct())
                                    {
                                        FatIrsUser emp = new FatIrsUser();
                                        emp.Alias = item;
                                        // The type is decided per document entry: Invoice maps to
                                        // Fatura and DespatchAdvice to Irsaliye. A user listed
                                        // under both gets separate rows for each alias under each
                                        // type.
                                        emp.FatIrsUserType = tUserList.Users[i].Documents.DocumentList[j].Type == "Invoice" ? IrsFatUserEnum.Fatura : IrsFatUserEnum.Irsaliye;
                                        emp.Identifier = tUserList.Users[i].Identifier;
                                        emp.RegisterTime = tUserList.Users[i].FirstCreationTime;
                                        emp.Title = tUserList.Users[i].Title;
                                        emp.Type = tUserList.Users[i].Type;
                                        tFatIrsUsers.Add(emp);
                                    }
                                }
                            }
                        }
                        EFaturaRepository.InsertLog("GetUserList-5", LogEDocType.ldtEInvoice);
                        UserListRepository userListRepository = new UserListRepository();
                        StatDesc = userListRepository.CreateFileForBulkInsert(tFatIrsUsers);
                        EFaturaRepository.InsertLog("GetUserList-6", LogEDocType.ldtEInvoice);
                    }
                    finally
                    {
                        // The reader is closed before the folder is deleted, because an open
                        // XmlTextReader keeps the xml file locked and the recursive delete would
                        // fail.
                        if (Directory.Exists(tPath))
                        {
                            tReader.Close();
                            Directory.Delete(tPath, true);
                        }
                        EFaturaRepository.InsertLog("GetUserList-7", LogEDocType.ldtEInvoice);
                    }
                }
            }
            return StatDesc;
        }

        /// <summary>
        /// Fetches the UBL data of a producer receipt with GetDocumentData1 and stores its bytes
        /// for inckeyNo. It skips when durum is 2. It stores only when resultCode is 1 and binary
        /// data is present. Only WebException is caught and logged, so service faults reach the
        /// caller.
        /// </summary>
        public override void GetMustSignedDocument(int inckeyNo, string uuid, int responseCode, int durum)
        {
            try
            {
                if (durum == 2) return; //gönderildi ise atla

                EMustahsilRepository tEMustahsilRepository = new EMustahsilRepository();

                //MustahsilMakbuzunuGoruntule2 yerine GetDocumentData1 WS si kullanıldı.
                string[] cParameters = new string[3];
                cParameters[0] = "DOCUMENTTYPE=PRODUCERRECEIPT";
                cParameters[1] = "DATAFORMAT=UBL";
                DocumentType tDocuType = new DocumentType();
                eFaturaWebServiceResultType wsResult = _fClient.GetDocumentData1(_sessionId, uuid, cParameters, out tDocuType);
                if (wsResult.resultCode == 1)
                {
                    if (tDocuType.binaryData == null) return;
                    byte[] signedZipData = tDocuType.binaryData.Value;
                    tEMustahsilRepository.UpdateSignedXml(inckeyNo, signedZipData);
                }
            }
            catch (WebException e)
            {
                EFaturaRepository.InsertLog(string.Format("EMustahsil GetMustSignedDocument:{0}", e), LogEDocType.ldtEInvoice);
            }
        }

        /// <summary>
        /// Loads the stored envelope XML for the key and returns the text of the first cbc:UUID
        /// element in document order. It returns "0" when there is no XML or no such element, and
        /// callers then send that "0" as the uuid in their status queries.
        /// </summary>
        private string GetAppResponseUuid(int envelopeIncKeyno)
        {
            string envelopeXml = EnvelopeHelper.Instance.GetEnvelopeXmlByZarfInckeyno(envelopeIncKeyno);
            if (string.IsNullOrEmpty(envelopeXml)) return "0";

            XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
            doc.LoadXml(envelopeXml);
            XmlNamespaceManager nsMgr = new XmlNamespaceManager(doc.NameTable);
            // The prefix must be registered with the UBL CommonBasicComponents namespace, or the
            // XPath would match nothing in namespaced documents.
            nsMgr.AddNamespace("cbc", "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2");

            XmlNode elem = doc.SelectSingleNode("//cbc:UUID", nsMgr);
            if (elem == null) return "0";
            return elem.InnerText;
        }

        /// <summary>
        /// Returns the UUID of the last invoice in the envelope's invoice array, or empty when
        /// there are none. Example: invoices A, B and C give C's UUID, because the loop overwrites
        /// the value each time.
        /// </summary>
        private string GetInvoiceUuid(int envelopeIncKeyno)
        {
            string invoiceUuid = string.Empty;

            EFatZarfRepository tEFatZarfRepository = new EFatZarfRepository();
            byte zarfTip;
            TBLEFATURA[] tInvoices = tEFatZarfRepository.GetEnvelopeInvoices(envelopeIncKeyno, out zarfTip);
            if (tInvoices.Length == 0)
                return string.Empty;

            foreach (TBLEFATURA tInvoice in tInvoices)
            {
                invoiceUuid = tInvoice.UUID;
            }

            return invoiceUuid;
        }

        /// <summary>
        /// Runs only in unsealed mode. For each application response in a received envelope, it
        /// looks up the stored invoice by the response's reference id. If that finds a stored
        /// invoice, the method returns without checking later responses. Otherwise it fetches the
        /// referenced envelope from the service. For each invoice in it, it records the response
        /// uuid against the invoice uuid and passes the envelope bytes to MigrateXmlVeri. Any error
        /// there is logged and ends the method.
        /// </summary>
        private void CheckForUuidZarfIdConflict(DocumentType doc)
        {
            if (_signatureSettings.SEAL_USAGE) return;
            //message => faturanın elementReferenceId sine karşılık gelen documentReference bulundu ancak kendi uuid si eşleşmiyor. 
            //1. Eldeki zarfı parse et.
            //2. validation kurallarına aykırı öğeleri (kök öğe ve id lerine ulaş)
            //3. hatalı uuid yi düzelt ve bulunan fatura ile ilişkilendir.
            InsertEnvelopeRequest insertEnvelopeRequest = EnvelopeHelper.Instance.GetInsertEnvelopeRequest(doc.binaryData.Value);
            // The envelope is parsed a second time here. Without parsed package elements there is
            // nothing to compare.
            if (insertEnvelopeRequest.PackageElements == null) return;

            foreach (BaseElement baseElem in insertEnvelopeRequest.PackageElements)
            {
                if (baseElem.GetType() != typeof(ApplicationResponseType)) continue;
                ApplicationResponseType invoiceAppResp = (ApplicationResponseType)baseElem;
                string dataRefId = invoiceAppResp.GetReferenceId();
                string uuid = invoiceAppResp.UUID.Value;
                GetEFaturaInckeyNoDbResult dataRef = EFaturaRepository.GetEFaturaInckeyNo(dataRefId);
                // InckeyNo -1 is the repository's not-found value. Any other value means the
                // reference already resolves, so nothing needs repairing.
                if (dataRef.InckeyNo != -1) return;

                try
                {
                    //Bu defa zarfı elseMatch methodu ile bulmayı dene.
                    DocumentType conflictingEnvelope = (DocumentType)_fClient.getEnvelope(dataRefId, _sessionId);
                    if (conflictingEnvelope == null) return;
                    InsertEnvelopeRequest loadedEnvelope = EnvelopeHelper.Instance.GetInsertEnvelopeRequest(conflictingEnvelope.binaryData.Value);
                    foreach (BaseElement baseElem2 in loadedEnvelope.PackageElements)
                    {
                        if (baseElem2.GetType() != typeof(InvoiceType)) continue;
                        InvoiceType invoice = (InvoiceType)baseElem2;
                        string invoiceUuid = invoice.UUID.Value;
                        //Uygulama yanıt zarfının refId sini hatalı uuid olarak kaydet, Mükerrer kayıtlarda çakışan tüm Uuid leri tabloya kaydet whatever.
                        EFaturaRepository.UpdateYanitRefZarfId(uuid, invoiceUuid);

                        EFatZarfRepository tEFatZarfRepository = new EFatZarfRepository();
                        tEFatZarfRepository.MigrateXmlVeri(invoiceUuid, conflictingEnvelope.binaryData.Value);
                    }
                }
                catch (Exception exc)
                {
                    EFaturaRepository.InsertLog(string.Format("Exception on CheckForUuidZarfIdConflict:{0}", exc), LogEDocType.ldtEInvoice);
                    return;
                }
            }
        }

        /// <summary>
        /// Sends a despatch advice, or a receipt advice when receipt is true, through SendDocument
        /// with ALIAS and SIGNED parameters. In unsealed receipt mode, if the first element of the
        /// zipped envelope is a receipt advice, the file is first rewritten to hold only that
        /// element. resultCode 1 returns a success message. Any other code is logged, sets the
        /// envelope status to "0" with resultMsg, and returns an error message instead of throwing.
        /// </summary>
        public override EFaturaWebService.documentReturnType SendDespatch(string fileName, string alias, bool sealUsage, bool receipt)
        {
            // The file name without extension is the key for the log lines and for the status
            // update on failure.
            string instanceIdentifier = Path.GetFileNameWithoutExtension(fileName);
            if (!sealUsage && receipt)
            {
                byte[] tData = ZipOperations.Extract(File.ReadAllBytes(fileName));
                StandardBusinessDocument tSBD = (StandardBusinessDocument)Serialization.DeSerializeObject(tData, typeof(StandardBusinessDocument));
                string tAlias = tSBD.StandardBusinessDocumentHeader.Receiver.DefaultIfEmpty(new Partner("defaultgb")).First().Identifier.Value;
                List<BaseElement> tRelatedElements = tSBD.Package.ParseElements();
                if (tRelatedElements.Count > 0 && tRelatedElements[0].GetType() == typeof(ReceiptAdviceType))
                {
                    ReceiptAdviceType tReceiptAdvice = (ReceiptAdviceType)tRelatedElements[0];
                    string tReceiptAdviceXml = Serialization.SerializeObject(tReceiptAdvice);
                    // The file is deleted and re-created under the same path, so the read below
                    // picks up the rewritten receipt advice.
                    File.Delete(fileName);
                    ZipOperations.ZipContent(tReceiptAdviceXml, fileName);
                }
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    byte[] bytes = new byte[fs.Length];
                    int toBeRead = (int)fs.Length;
                    int index = 0;
                    while (toBeRead > 0)
                    {
                        int cnt = fs.Read(bytes, index, toBeRead);
                        if (cnt == 0)
                        {
                            break;
                        }
                        index += cnt;
                        toBeRead -= cnt;
                    }

                    string[] cParameters = new string[3];
                    if (receipt) cParameters[0] = "DOCUMENTTYPE=RECEIPTADVICE";
                    else cParameters[0] = "DOCUMENTTYPE=DESPATCHADVICE";

                    cParameters[1] = "ALIAS=" + alias;
                    // SIGNED follows sealUsage, so sealed callers send "SIGNED=1" and unsealed
                    // callers "SIGNED=0".
                    if (sealUsage) cParameters[2] = "SIGNED=1"; // Zarflar imzalanmış şekilde destekleniyor mu?
                    else cParameters[2] = "SIGNED=0"; // Zarflar imzalanmış şekilde destekleniyor mu?

                    long cInstanceId;
                    eFaturaWebServiceResultType wsResult = _fClient.SendDocument(out cInstanceId, _sessionId, cParameters, new EFaturaLogoService.DocumentType() { binaryData = new EFaturaLogoService.base64BinaryData() { Value = bytes, contentType = Contenttype }, fileName = Path.GetFileName(fileName), hash = MD5Hash.GetMD5Hash(fileName) });
                    if (wsResult.resultCode == 1)
                    {
                        EFaturaRepository.InsertLog(instanceIdentifier + " numaralı zarf gönderimi başarılı (" + wsResult.resultMsg + ").", LogEDocType.ldtEInvoice);
                        return new EFaturaWebService.documentReturnType() { msg = "ZARF(INVOICE) BASARIYLA ALINDI" };
                    }
                    EFaturaRepository.InsertLog(instanceIdentifier + " numaralı zarf gönderiminde hata oluştu (" + wsResult.resultMsg + ").", LogEDocType.ldtEInvoice);
                    EFaturaRepository.UpdateZarfDurum("0", wsResult.resultMsg, instanceIdentifier);
                    return new EFaturaWebService.documentReturnType() { msg = "ZARF(INVOICE) GONDERIMINDE HATA OLUSTU: " + wsResult.resultMsg };
                }
            }
            else
            {
                // This branch sends the file exactly as it is on disk, with no unpacking or
                // rewriting.
                string hash = MD5Hash.GetMD5Hash(fileName);
                using (System.IO.FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    byte[] bytes = new byte[fs.Length];
                    int toBeRead = (int)fs.Length;
                    int index = 0;
                    while (toBeRead > 0)
                    {
                        int cnt = fs.Read(bytes, index, toBeRead);
                        if (cnt == 0)
                        {
                            break;
                        }
                        index += cnt;
                        toBeRead -= cnt;
                    }

                    EFaturaWebService.base64Binary tBinaryData = new EFaturaWebService.base64Binary() { Value = bytes, contentType = Contenttype };

                    string[] cParameters = new string[3];
                    if (receipt) cParameters[0] = "DOCUMENTTYPE=RECEIPTADVICE";
                    else cParameters[0] = "DOCUMENTTYPE=DESPATCHADVICE";

                    cParameters[1] = "ALIAS=" + alias;
                    if (sealUsage) cParameters[2] = "SIGNED=1"; // Zarflar imzalanmış şekilde destekleniyor mu?
                    else cParameters[2] = "SIGNED=0"; // Zarflar imzalanmış şekilde destekleniyor mu?

                    long cInstanceId;
                    eFaturaWebServiceResultType wsResult = _fClient.SendDocument(out cInstanceId, _sessionId, cParameters, new EFaturaLogoService.DocumentType() { binaryData = new EFaturaLogoService.base64BinaryData() { contentType = Contenttype, Value = tBinaryData.Value }, fileName = Path.GetFileName(fileName), hash = hash });
                    if (wsResult.resultCode == 1)
                    {
                        EFaturaRepository.InsertLog(instanceIdentifier + " numaralı e-irsaliye zarf gönderimi başarılı (" + wsResult.resultMsg + ").", LogEDocType.ldtEInvoice);
                        return new EFaturaWebService.documentReturnType() { msg = "ZARF(INVOICE) BASARIYLA ALINDI" };
                    }
                    EFaturaRepository.InsertLog(instanceIdentifier + " numaralı e-irsaliye zarf gönderiminde hata oluştu (" + wsResult.resultMsg + ").", LogEDocType.ldtEInvoice);
                    EFaturaRepository.UpdateZarfDurum("0", wsResult.resultMsg, instanceIdentifier);
                    return new EFaturaWebService.documentReturnType() { msg = "ZARF(INVOICE) GONDERIMINDE HATA OLUSTU: " + wsResult.resultMsg };
                }
            }
        }

        /// <summary>
        /// Posts a ready-made despatch or receipt-advice envelope file as DESPATCHADVICEENVELOPE or
        /// RECEIPTADVICEENVELOPE, with no alias or signing parameters. Only resultCode 1 counts as
        /// success. A failure is logged and returned as an error message, and unlike SendDespatch
        /// it does not change the stored envelope status.
        /// </summary>
        public override EFaturaWebService.documentReturnType SendDespatchEnvelope(string fileName ,bool receipt)
        {
            string instanceIdentifier = Path.GetFileNameWithoutExtension(fileName);
           
                using (System.IO.FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    byte[] bytes = new byte[fs.Length];
                    int toBeRead = (int)fs.Length;
                    int index = 0;
                    while (toBeRead > 0)
                    {
                        int cnt = fs.Read(bytes, index, toBeRead);
                        if (cnt == 0)
                        {
                            break;
                        }
                        index += cnt;
                        toBeRead -= cnt;
                    }

                    EFaturaWebService.base64Binary tBinaryData = new EFaturaWebService.base64Binary() { Value = bytes, contentType = Contenttype };

                    string[] cParameters = new string[3];
                    if (receipt) cParameters[0] = "DOCUMENTTYPE=RECEIPTADVICEENVELOPE";
                    else cParameters[0] = "DOCUMENTTYPE=DESPATCHADVICEENVELOPE";

                    string hash = MD5Hash.GetMD5Hash(fileName);
                    long cInstanceId;
                    eFaturaWebServiceResultType wsResult = _fClient.SendDocument(out cInstanceId, _sessionId, cParameters, new EFaturaLogoService.DocumentType() { binaryData = new EFaturaLogoService.base64BinaryData() { contentType = Contenttype, Value = tBinaryData.Value }, fileName = Path.GetFileName(fileName), hash = hash });
                    if (wsResult.resultCode == 1)
                    {
                        EFaturaRepository.InsertLog(instanceIdentifier + " numaralı zarf gönderimi başarılı (" + wsResult.resultMsg + ").", LogEDocType.ldtEInvoice);
                        return new EFaturaWebService.documentReturnType() { msg = "ZARF(INVOICE) BASARIYLA ALINDI" };
                    }
                    EFaturaRepository.InsertLog(instanceIdentifier + " numaralı zarf gönderiminde hata oluştu (" + wsResult.resultMsg + ").", LogEDocType.ldtEInvoice);
                    return new EFaturaWebService.documentReturnType() { msg = "ZARF(INVOICE) GONDERIMINDE HATA OLUSTU: " + wsResult.resultMsg };
                }
       
        }

        /// <summary>
        /// Producer-receipt status query using the same CheckDocStatus choice as
        /// GetGIBDocumentStatus, but with no LoginExpired handling and no logging, so service
        /// faults reach the caller directly.
        /// </summary>
        public override void GetMustahsilStatus(string uuID, out int responseCode, out string responseDesc)
        {
            string[] cParameters = new string[1];
            cParameters[0] = "DOCUMENTTYPE=PRODUCERRECEIPT";
            DocumentStatusType outputDocType = new DocumentStatusType();
            eFaturaWebServiceResultType wsResult = new eFaturaWebServiceResultType();
            wsResult = _fClient.GetDocumentStatus1(_sessionId, uuID, cParameters, out outputDocType);
            if (CheckDocStatus(outputDocType))
            {
                responseCode = wsResult.resultCode;
                responseDesc = wsResult.resultMsg;
            }
            else
            {
                responseCode = outputDocType.code;
                responseDesc = outputDocType.description;
            }
        }

        /// <summary>
        /// Lists e-invoices in a date range, with dates in yyyy-MM-dd form, OPTYPE=2 and the
        /// caller's DATEBY selector. It then records each returned envelope id and uuid for the
        /// user through UpdateEntegEFat. Any resultCode other than 1 throws with resultMsg. An
        /// empty list records nothing.
        /// </summary>
        public override void GetDocumentList(DateTime startDate, DateTime endDate, int dateBy, int userId)
        {
            string[] cParameters = new string[5];
            cParameters[0] = "DOCUMENTTYPE=EINVOICE";
            cParameters[1] = "BEGINDATE=" + startDate.ToString("yyyy-MM-dd");
            cParameters[2] = "ENDDATE=" + endDate.ToString("yyyy-MM-dd");
            cParameters[3] = "OPTYPE=2";
            cParameters[4] = "DATEBY=" + dateBy.ToString();

            Document[] tDocuments;
            eFaturaWebServiceResultType wsResult = _fClient.GetDocumentList(out tDocuments, _sessionId, cParameters);
            
            if (wsResult.resultCode != 1)
            {
                string StatDesc = wsResult.resultMsg.ToString();   
                throw new Exception(StatDesc);
            }
            else
            {
                if(tDocuments.Length > 0)
                {
                    List<TBLENTEGEFAT> tEfatZarflar = new List<TBLENTEGEFAT>();

                    for (int i = 0; i < tDocuments.Length; i++)
                    {
                        // docInfo[0] is split on every "=" and empty parts are dropped, so
                        // "DOCUMENTID=12345" gives "12345" at index 1. Text with no value after
                        // "=" yields a single part, and indexing [1] then throws.
                        string[] sParams = tDocuments[i].docInfo[0].Split("=".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        //sParams[0] = DOCUMENTID; sParams[1] = ZARFINCKEYNO
                        string cZarfId = sParams[1];

                        TBLENTEGEFAT tblZarf = new TBLENTEGEFAT() { ZARFID = cZarfId, UUID = tDocuments[i].documentUuid , USERID = userId};
                        
                        tEfatZarflar.Add(tblZarf);
                    }
                    EFaturaRepository.UpdateEntegEFat(tEfatZarflar, userId);
                }
            }
        }

        /// <summary>
        /// Fetches IVDARCHIVE documents for the date range and turns each JSON payload into a
        /// TBLEARSIVIVD row for the branch. Rows not already stored are inserted. Existing rows are
        /// loaded once, before the loop, and are not refreshed as new rows go in. Any failure is
        /// logged and rethrown, which stops the rest of the batch.
        /// </summary>
        public override void GetIVDDocumentList(DateTime beginDate, DateTime endDate, int branch)
        {
            string[] cParameters = new string[3];
            cParameters[0] = "DOCUMENTTYPE=IVDARCHIVE";
            cParameters[1] = "BEGINDATE=" + beginDate.ToString("yyyy-MM-dd");
            cParameters[2] = "ENDDATE=" + endDate.ToString("yyyy-MM-dd");
            try
            {
                EFaturaRepository.InsertLog("IVD e-arşiv faturaları sorgulanıyor.", LogEDocType.ldtEInvoice);
                Document[] tDocuments;
                eFaturaWebServiceResultType wsResult = _fClient.GetDocumentList(out tDocuments, _sessionId, cParameters);
                if (wsResult.resultCode != 1)
                {
                    // A fixed hint sentence is removed from the service message, and the shortened
                    // text is what gets logged and thrown.
                    wsResult.resultMsg = wsResult.resultMsg.Replace("Kayıtların Listelenmesi için \"Filtrele\" butonuna basınız.", "");
                    EFaturaRepository.InsertLog("IVD e-arşiv faturaları sorgulanırken hata oluştu. Hata mesajı: " + wsResult.resultMsg, LogEDocType.ldtEInvoice);
                    throw new Exception(wsResult.resultMsg);
                }
                EArsivRepository eArsivRepository = new EArsivRepository();
                EFaturaRepository.InsertLog("IVD e-arşiv faturaları başarı ile sorgulandı.", LogEDocType.ldtEInvoice);
                if (tDocuments.Length > 0)
                {
                    List<TBLEARSIVIVD> tIvdEarchives = EFaturaRepository.GetIVDEArchiveDocs(beginDate, endDate, branch);
                    foreach (var item in tDocuments)
                    {
                        IVDEArchiveDocument ivdEarchiveDocument = JsonConvert.DeserializeObject<IVDEArchiveDocument>(item.documentJSon);
                        // DateTime.Parse uses the current culture, so the same DuzenlenmeTarihi
                        // text can parse differently on machines with other regional settings.
                        // Text it cannot parse throws into the outer catch. KAYITYAPANKUL is
                        // always "SERVIS" for rows created here.
                        Dorlevel.EFatura.DataObjects.TBLEARSIVIVD ivdEarchiveRecord = new Dorlevel.EFatura.DataObjects.TBLEARSIVIVD(){SUBE_KODU = (short)branch, GIB_FATIRS_NO = ivdEarchiveDocument.FaturaNo, TARIH = DateTime.Parse(ivdEarchiveDocument.DuzenlenmeTarihi), UNVAN = ivdEarchiveDocument.Unvan, VKNTCKN = ivdEarchiveDocument.MukellefVkn, TESISATNO = ivdEarchiveDocument.TesisatNumarasi, VERGIDAHILTUTAR = ivdEarchiveDocument.ToplamTutar, VERGITUTAR = ivdEarchiveDocument.VergilerTutari, ODENECEKTUTAR = ivdEarchiveDocument.OdenecekTutar, PARABIRIMI = ivdEarchiveDocument.ParaBirimi, KAYITTARIHI = DateTime.Now, KAYITYAPANKUL = "SERVIS"};
                        // ELEKTRONIK stores 1, KAGIT stores 2, and anything else stores 0. The
                        // switch compares exactly, so a lower-case value falls to 0.
                        switch (ivdEarchiveDocument.GonderimSekli)
                        {
                            case "ELEKTRONIK":
                                ivdEarchiveRecord.GONDERIMSEKLI = (short)1;
                                break;
                            case "KAGIT":
                                ivdEarchiveRecord.GONDERIMSEKLI = (short)2;
                                break;
                            default:
                                ivdEarchiveRecord.GONDERIMSEKLI = (short)0;
                                break;    
                        }

                        // A row counts as a duplicate when invoice number, date and tax id all
                        // match a stored row. Other fields may differ without making the row new.
                        if (tIvdEarchives.FirstOrDefault(x => x.GIB_FATIRS_NO == ivdEarchiveRecord.GIB_FATIRS_NO && x.TARIH == ivdEarchiveRecord.TARIH && x.VKNTCKN == ivdEarchiveRecord.VKNTCKN) == null)
                        { 
                            eArsivRepository.InsertIVDEArsiv(ivdEarchiveRecord);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                EFaturaRepository.InsertLog("IVD e-arşiv faturaları sorgulanırken veya kaydedilirken hata oluştu. Hata mesajı: " + exc.Message, LogEDocType.ldtEInvoice);
                throw;
            }
        }

        /// <summary>
        /// Batch form of the envelope status check. Each entry can trigger a download and a status
        /// lookup, and the result is written under the caller's instance identifier. In unsealed
        /// TIP 1 mode, an empty new id or a fault without an id jumps straight to the write step.
        /// Otherwise the application response is fetched and parsed. Any exception stores 1141 with
        /// its message and the loop moves on. Failed downloads are reported once, at the end.
        /// </summary>
        public override void GetApplicationResponseInvoiceByList(List<EnvelopeParams> envelopeParams, bool downloadEnvelopesDevir, bool onlyResponse)
        {
            InvoiceStatus invoiceStatus = InvoiceStatus.RAW;
            AppRespStatus appRespStatus = AppRespStatus.RAW;
            string StatDesc = string.Empty;
            string StatCode = string.Empty;
            string newInstanceId = string.Empty;
            string respCode = string.Empty;
            string respDesc = string.Empty;

            DocumentType tDocuType = null;
            for (int i = 0; i < envelopeParams.Count; i++)
            {
                try
                {
                    respCode = string.Empty;
                    respDesc = string.Empty;
                    // With downloading on, ReceiveFirst runs for every entry, so pending incoming
                    // envelopes are pulled before each status check, not just once per batch.
                    if (downloadEnvelopesDevir && !onlyResponse)  ReceiveFirst(envelopeParams[i].Inckeyno);
                    if (envelopeParams[i].Inckeyno == -1)
                        continue;

                    TBLEFATZARF tblEfatZarf = EnvelopeHelper.Instance.GetEnvelope(envelopeParams[i].Inckeyno);

                    string instanceIdentifier = envelopeParams[i].InstanceIdentifier;
                    if ((!_signatureSettings.SEAL_USAGE) && tblEfatZarf.TIP == 1)
                    {
                        // newInstanceId is reset for each entry so that an id left over from a
                        // previous envelope cannot change this entry's fault handling.
                        newInstanceId = string.Empty;
                        try
                        {
                            switch (tblEfatZarf.ZARFTIP)
                            {
                                case 3:
                                    {
                                        string applicationResponseUuid = GetAppResponseUuid(envelopeParams[i].Inckeyno);
                                        instanceIdentifier = applicationResponseUuid;
                                        _fClient.getAppRespStatus(out appRespStatus, out StatDesc, out newInstanceId, applicationResponseUuid, _sessionId);
                                        break;
                                    }
                                case 1:
                                    {
                                        // Unlike the single-envelope method, the invoice status is
                                        // queried here without first checking for a stored
                                        // invoice.
                                        _fClient.getInvoiceStatus(out invoiceStatus, out StatDesc, out newInstanceId, envelopeParams[i].InstanceIdentifier, _sessionId);
                                        break;
                                    }
                            }
                        }
                        catch (FaultException e)
                        {
                            if (string.IsNullOrEmpty(newInstanceId))
                            {
                                respCode = "-1";
                                respDesc = e.Message;
                                // Skips the application-response fetch and goes to the shared
                                // write step with code -1.
                                goto write;
                            }
                        }
                        if (string.IsNullOrEmpty(newInstanceId))
                        {
                            StatCode = tblEfatZarf.ZARFTIP == 1 ? ((int)invoiceStatus).ToString() : ((int)appRespStatus).ToString();
                            respCode = StatCode;
                            respDesc = StatDesc;
                            goto write;
                        }
                        instanceIdentifier = newInstanceId;
                    }

                    // A false result or a null document continues to the next entry, so the stored
                    // status stays as it was.
                    if (!_fClient.getApplicationResponse(out tDocuType, instanceIdentifier, _sessionId))
                        continue;

                    if (tDocuType == null)
                        continue;

                    byte[] extractedBinaryData = ZipOperations.Extract(tDocuType.binaryData.Value);
                    StandardBusinessDocument standardBusinessDocument = (StandardBusinessDocument)Serialization.DeSerializeObject(extractedBinaryData, typeof(StandardBusinessDocument));

                    if (standardBusinessDocument.Package.Elements[0].ElementType.GetXmlEnumFromString<Dorlevel.EFatura.Enums.ElementType>() == Dorlevel.EFatura.Enums.ElementType.etApplicationResponse)
                    {
                        string xmlData = standardBusinessDocument.Package.Elements[0].ElementList.Any[0].OuterXml; ;
                        ApplicationResponseType response = (ApplicationResponseType)Serialization.DeSerializeObject(xmlData, typeof(ApplicationResponseType));
                        respCode = response.GetResponseCode();
                        respDesc = response.GetResponseDesc();
                    }

                    // Write step. An empty respCode means nothing was learned, so nothing is
                    // stored. The key is always the caller's instance identifier, even when the
                    // query used another id.
                    write:
                    if (!string.IsNullOrEmpty(respCode))
                    {
                        EFaturaRepository.UpdateZarfDurum(respCode, respDesc, envelopeParams[i].InstanceIdentifier);
                        // Codes 1300 and 1220, compared ignoring case, also stamp the update date
                        // of the envelope.
                        if (string.Equals(respCode, "1300", StringComparison.InvariantCultureIgnoreCase) ||
                            string.Equals(respCode, "1220", StringComparison.InvariantCultureIgnoreCase))
                        {
                            EFaturaRepository.UpdateZarfGuncellemeTarihi(envelopeParams[i].InstanceIdentifier);
                        }
                    }
                }
                catch (Exception e)
                {
                    EFaturaRepository.UpdateZarfDurum("1141", e.Message, envelopeParams[i].InstanceIdentifier);
                    continue;
                }
            }

            MarkAsUnreceived(failedDocList);
        }

        private bool CheckDocStatus(DocumentStatusType docStatus)
        {
            return docStatus.NotAssigned() || (docStatus.Assigned() && docStatus.code == 0 && string.IsNullOrEmpty(docStatus.description));
        }

        /// <summary>
        /// Batch status refresh for despatch envelopes. ZARFTIP 3 queries the receipt advice by the
        /// uuid from the stored XML. ZARFTIP 1 queries the despatch advice in unsealed TIP 1 mode
        /// and otherwise parses the application response. Results are keyed by respUuid, which is
        /// ZARFID, or the application-response uuid for ZARFTIP 3. Only FaultException is caught,
        /// so another exception ends the batch before MarkAsUnreceived.
        /// </summary>
        public override void GetApplicationResponseDespatchByList(List<EnvelopeParams> envelopeParams, bool downloadEnvelopesDevir, bool onlyResponse)
        {
            string respUuid = string.Empty;
            eFaturaWebServiceResultType wsResult = new eFaturaWebServiceResultType();
            string StatusLog = string.Empty;
            string StatusCode = string.Empty;
            string StatusDesc = string.Empty;
            DocumentStatusType outputDocType = new DocumentStatusType();

            DocumentType tDocuType = null;
            for (int i = 0; i < envelopeParams.Count; i++)
            {
                StatusCode = string.Empty;
                StatusDesc = string.Empty;
                if (downloadEnvelopesDevir && !onlyResponse) ReceiveFirstDespatch(envelopeParams[i].Inckeyno);
                if (envelopeParams[i].Inckeyno == -1)
                    continue;

                TBLEFATZARF tblEfatZarf = EnvelopeHelper.Instance.GetEnvelope(envelopeParams[i].Inckeyno);
                respUuid = tblEfatZarf.ZARFID;
                string RespCode = string.Empty;
                try
                {
                    string[] cParameters = new string[1];
                    switch (tblEfatZarf.ZARFTIP)
                    {
                        case 3:
                            {
                                respUuid = GetAppResponseUuid(envelopeParams[i].Inckeyno);
                                cParameters[0] = "DOCUMENTTYPE=RECEIPTADVICE";
                                wsResult = _fClient.GetDocumentStatus1(_sessionId, respUuid, cParameters, out outputDocType);
                                if (CheckDocStatus(outputDocType))
                                {
                                    StatusCode = wsResult.resultCode.ToString();
                                    StatusDesc = wsResult.resultMsg;
                                }
                                else
                                {
                                    StatusCode = outputDocType.code.ToString();
                                    StatusDesc = outputDocType.description;
                                }
                                break;
                            }
                        case 1:
                            {
                                if ((!_signatureSettings.SEAL_USAGE) && tblEfatZarf.TIP == 1)
                                {
                                    cParameters[0] = "DOCUMENTTYPE=DESPATCHADVICE";
                                    wsResult = _fClient.GetDocumentStatus1(_sessionId, respUuid, cParameters, out outputDocType);
                                    if (CheckDocStatus(outputDocType))
                                    {
                                        StatusCode = wsResult.resultCode.ToString();
                                        StatusDesc = wsResult.resultMsg;
                                    }
                                    else
                                    {
                                        StatusCode = outputDocType.code.ToString();
                                        StatusDesc = outputDocType.description;
                                    }
                                }
                                else
                                {
                                    // continue here leaves both the switch and the current pass,
                                    // so this envelope gets no write.
                                    if (!_fClient.getApplicationResponse(out tDocuType, respUuid, _sessionId))
                                        continue;

                                    if (tDocuType == null)
                                        continue;
                                    byte[] extractedBinaryData = ZipOperations.Extract(tDocuType.binaryData.Value);
                                    StandardBusinessDocument standardBusinessDocument = (StandardBusinessDocument)Serialization.DeSerializeObject(extractedBinaryData, typeof(StandardBusinessDocument));

                                    if (standardBusinessDocument.Package.Elements[0].ElementType.GetXmlEnumFromString<Dorlevel.EFatura.Enums.ElementType>() == Dorlevel.EFatura.Enums.ElementType.etApplicationResponse)
                                    {
                                        string xmlData = standardBusinessDocument.Package.Elements[0].ElementList.Any[0].OuterXml; ;
                                        ApplicationResponseType response = (ApplicationResponseType)Serialization.DeSerializeObject(xmlData, typeof(ApplicationResponseType));
                                        StatusCode = response.GetResponseCode();
                                        StatusDesc = response.GetResponseDesc();
                                    }
                                }

                                break;
                            }
                    }
                }
                catch (FaultException e)
                {
                    // With StatusLog empty, a fault records code -1 and the fault message for this
                    // envelope, and the loop goes on.
                    if (string.IsNullOrEmpty(StatusLog))
                    {
                        StatusCode = "-1";
                        StatusDesc = e.Message;
                    }
                }
                if (!string.IsNullOrEmpty(StatusCode))
                {
                    // The write uses respUuid rather than the caller's instance identifier, and
                    // codes 1300 or 1220 also stamp the update date.
                    EFaturaRepository.UpdateZarfDurum(StatusCode, StatusDesc, respUuid);
                    if (string.Equals(StatusCode, "1300", StringComparison.InvariantCultureIgnoreCase) ||
                        string.Equals(StatusCode, "1220", StringComparison.InvariantCultureIgnoreCase))
                    {
                        EFaturaRepository.UpdateZarfGuncellemeTarihi(respUuid);
                    }
                }
            }

            MarkAsUnreceived(failedDocList);
        }



        /// <summary>
        /// Single-envelope despatch status. It downloads incoming despatch envelopes if asked and
        /// reports queued failures. ZARFTIP 3 queries the receipt advice. ZARFTIP 1 queries the
        /// despatch advice whenever a stored document with the same uuid exists, and otherwise
        /// parses the application response. A FaultException sets -1 and its message. Paths that
        /// find nothing leave the ref outputs unchanged.
        /// </summary>
        public override void GetApplicationResponseDespatch(string instanceIdentifier, int inckeyno, bool downloadEnvelopes, ref string responseCode, ref string responseDesc)
        {
            string respUuid = string.Empty;
            eFaturaWebServiceResultType wsResult = new eFaturaWebServiceResultType();
            string StatusLog = string.Empty;
            DocumentStatusType outputDocType = new DocumentStatusType();

            if (downloadEnvelopes) ReceiveFirstDespatch(inckeyno);
            MarkAsUnreceived(failedDocList);

            if (inckeyno == -1)
                return;

            DocumentType tDocuType = null;
            TBLEFATZARF tblEfatZarf = EnvelopeHelper.Instance.GetEnvelope(inckeyno);
            bool invoiceExists = EFaturaRepository.GetInvoiceWithSameUuid(tblEfatZarf.ZARFID);
            respUuid = tblEfatZarf.ZARFID;

            string RespCode = string.Empty;
            try
            {

                string[] cParameters = new string[1];
                switch (tblEfatZarf.ZARFTIP)
                {
                    case 3:
                        {
                            respUuid = GetAppResponseUuid(inckeyno);
                            cParameters[0] = "DOCUMENTTYPE=RECEIPTADVICE";
                            wsResult = _fClient.GetDocumentStatus1(_sessionId, respUuid, cParameters, out outputDocType);
                            if (CheckDocStatus(outputDocType))
                            {
                                responseCode = wsResult.resultCode.ToString();
                                responseDesc = wsResult.resultMsg;
                            }
                            else
                            {
                                responseCode = outputDocType.code.ToString();
                                responseDesc = outputDocType.description;
                            }
                            break;
                        }
                    case 1:
                        {
                            // When invoiceExists is true, both branches issue the same
                            // DESPATCHADVICE query, so seal mode only changes the outcome when no
                            // stored document exists.
                            if ((!_signatureSettings.SEAL_USAGE) && tblEfatZarf.TIP == 1 && invoiceExists)
                            {
                                cParameters[0] = "DOCUMENTTYPE=DESPATCHADVICE";
                                wsResult = _fClient.GetDocumentStatus1(_sessionId, respUuid, cParameters, out outputDocType);
                                if (CheckDocStatus(outputDocType))
                                {
                                    responseCode = wsResult.resultCode.ToString();
                                    responseDesc = wsResult.resultMsg;
                                }
                                else
                                {
                                    responseCode = outputDocType.code.ToString();
                                    responseDesc = outputDocType.description;
                                }
                            }                            
                            else
                            {
                                if (invoiceExists)
                                {
                                    cParameters[0] = "DOCUMENTTYPE=DESPATCHADVICE";
                                    wsResult = _fClient.GetDocumentStatus1(_sessionId, respUuid, cParameters, out outputDocType);
                                    if (CheckDocStatus(outputDocType))
                                    {
                                        responseCode = wsResult.resultCode.ToString();
                                        responseDesc = wsResult.resultMsg;
                                    }
                                    else
                                    {
                                        responseCode = outputDocType.code.ToString();
                                        responseDesc = outputDocType.description;
                                    }
                                }
                                else
                                {
                                    if (!_fClient.getApplicationResponse(out tDocuType, respUuid, _sessionId))
                                        return;

                                    if (tDocuType == null)
                                        return;
                                    byte[] extractedBinaryData = ZipOperations.Extract(tDocuType.binaryData.Value);
                                    StandardBusinessDocument standardBusinessDocument = (StandardBusinessDocument)Serialization.DeSerializeObject(extractedBinaryData, typeof(StandardBusinessDocument));

                                    if (standardBusinessDocument.Package.Elements[0].ElementType.GetXmlEnumFromString<Dorlevel.EFatura.Enums.ElementType>() == Dorlevel.EFatura.Enums.ElementType.etApplicationResponse)
                                    {
                                        string xmlData = standardBusinessDocument.Package.Elements[0].ElementList.Any[0].OuterXml; ;
                                        ApplicationResponseType response = (ApplicationResponseType)Serialization.DeSerializeObject(xmlData, typeof(ApplicationResponseType));
                                        responseCode = response.GetResponseCode();
                                        responseDesc = response.GetResponseDesc();
                                    }
                                }
                            }
                            break;
                        }
                }
            }
            catch (FaultException e)
            {
                if (string.IsNullOrEmpty(StatusLog))
                {
                    responseCode = "-1";
                    responseDesc = e.Message;
                }
            }
        }

        /// <summary>
        /// BelgeTip 1 pulls despatch envelopes and any other value pulls general envelopes. Passing
        /// -1 skips the envelope branch lookup, so the integrator branch or 0 is the fallback.
        /// Failures are then reported and the list cleared.
        /// </summary>
        public override void GetDownloadDocuments(int BelgeTip)
        {
            if(BelgeTip == 1)
                ReceiveFirstDespatch(-1);
            else
                ReceiveFirst(-1);

            MarkAsUnreceived(failedDocList);

        }

        /// <summary>
        /// Disposes only the client. It does not call Logout, so the service session is not ended
        /// here.
        /// </summary>
        public void Dispose()
        {
            ((IDisposable)_fClient)?.Dispose();
        }

        public override void Get2FACode(out int responseCode, out string responseDesc)
        {
            // Requests a 2FA code for the session with an empty second argument. The result code
            // and message are passed through without any check or exception.
            eFaturaWebServiceResultType wsResult = _fClient.Get2FACode(_sessionId, "");
            responseCode = wsResult.resultCode;
            responseDesc = wsResult.resultMsg;
        }

        /// <summary>
        /// Syncs the local e-invoice alias table (isEFatura) or e-despatch alias table for one tax
        /// id with CheckGibUser. New aliases are saved as active. Active ones the service no longer
        /// lists are set to "H". With isPasifGuncelle, listed "H" aliases go back to "E" unless
        /// C_YEDEK1 is "E" and isManuelPasifGuncelle is false. Returns true if any alias was saved,
        /// reactivated, or was active and still listed.
        /// </summary>
        public override bool UpdateGIBUser(bool isEFatura, string vknTckn, bool isPasifGuncelle, bool isManuelPasifGuncelle)
        {            
            string[] vkntckn = { vknTckn };
            string appStr;
            
            // With stored credentials, the session id serves as appStr, and Login runs first if
            // there is no session yet. Without stored credentials, the client-id string from
            // GetUserListLoginInfo is used instead.
            if(_signatureSettings != null && !string.IsNullOrEmpty(_signatureSettings.INTEGRATOR_USER) && !string.IsNullOrEmpty(_signatureSettings.INTEGRATOR_PASSWORD))
            {
                if (string.IsNullOrEmpty(_sessionId))
                {
                    /* Eğer sessionid boş ise bu CheckGibUser methodu başarılı bir şekilde çalışmaz */
                    Login();
                }
                appStr = _sessionId;
            }
            else
            {
                appStr = GetUserListLoginInfo();
            }

                eFaturaWebServiceResultType wsResult = _fClient.CheckGibUser(out GibUserType[] GibUserTypes, appStr, vkntckn);
            // A negative resultCode throws with resultMsg; zero or positive proceeds. Only the
            // first GibUserType entry is read, matching the single tax id that was sent.
            if (wsResult.resultCode < 0)
            {
                throw new Exception(wsResult.resultMsg);
            }

            int insertCount = 0;
            CompanyRepository tCompanyRepository = new CompanyRepository();

            if (isEFatura)
            {
                List<TBLEFATCARI> tblEfatCaris = tCompanyRepository.GetTblEfatCari(vknTckn);
                foreach (GibUserInfoType gibUserInfoType in GibUserTypes[0].InvoicePkList)
                {
                    TBLEFATCARI efatCari = new TBLEFATCARI() { IDENTIFIER = gibUserInfoType.Identifier, ALIAS = gibUserInfoType.Alias, TITLE = gibUserInfoType.Title, EFATTYPE = gibUserInfoType.Type, TARIH = gibUserInfoType.FirstCreationTime, PROFILEID = 0, AKTIF = "E" };
                    // The match on identifier and alias is exact and case-sensitive, so a stored
                    // "ABC" against a listed "abc" counts as a new alias and is saved.
                    bool isAliasExists = tblEfatCaris.Any(row => row.IDENTIFIER == efatCari.IDENTIFIER && row.ALIAS == efatCari.ALIAS);
                    if (!isAliasExists)
                    {
                        tCompanyRepository.Save(efatCari);
                        insertCount += 1;
                    }
                }

                foreach (TBLEFATCARI item in tblEfatCaris)
                {
                    bool isAliasExists = GibUserTypes[0].InvoicePkList.Any(invoicePk => invoicePk.Identifier == item.IDENTIFIER && invoicePk.Alias == item.ALIAS);
                    if (!isAliasExists && item.AKTIF == "E")
                    {
                        tCompanyRepository.UpdateEFatCariAktif(item.IDENTIFIER, item.ALIAS, "H");
                    }

                    // Example: a stored "H" row the service still lists, with isPasifGuncelle
                    // true. If its C_YEDEK1 is "E", it is reactivated only when
                    // isManuelPasifGuncelle is true. If C_YEDEK1 is empty, it is reactivated
                    // either way.
                    if (isPasifGuncelle && isAliasExists && item.AKTIF == "H" && (item.C_YEDEK1 != "E" || isManuelPasifGuncelle))
                    {
                        tCompanyRepository.UpdateEFatCariAktif(item.IDENTIFIER, item.ALIAS, "E");
                        insertCount += 1;
                    }

                    // AKTIF here is the value loaded before the loop, so a row reactivated just
                    // above is counted once and not again here.
                    if (item.AKTIF == "E" && isAliasExists)
                    {
                        insertCount += 1;
                    }
                }
            }
            else
            {
                // The same save, deactivate, reactivate and count rules apply to the
                // despatch-advice aliases and the e-despatch table.
                List<TBLEIRSCARI> tblEIrsCaris = tCompanyRepository.GetTblEIrsCari(vknTckn);
                foreach (GibUserInfoType gibUserInfoType in GibUserTypes[0].DespatchAdvicePkList)
                {
                    TBLEIRSCARI eirsCari = new TBLEIRSCARI() { IDENTIFIER = gibUserInfoType.Identifier, ALIAS = gibUserInfoType.Alias, TITLE = gibUserInfoType.Title, EFATTYPE = gibUserInfoType.Type, TARIH = gibUserInfoType.FirstCreationTime, PROFILEID = 0, AKTIF = "E" };
                    bool isAliasExists = tblEIrsCaris.Any(row => row.IDENTIFIER == eirsCari.IDENTIFIER && row.ALIAS == eirsCari.ALIAS);
                    if (!isAliasExists)
                    {
                        tCompanyRepository.Save(eirsCari);
                        insertCount += 1;
                    }
                }

                foreach (TBLEIRSCARI item in tblEIrsCaris)
                {
                    bool isAliasExists = GibUserTypes[0].DespatchAdvicePkList.Any(despatchAdvicePk => despatchAdvicePk.Identifier == item.IDENTIFIER && despatchAdvicePk.Alias == item.ALIAS);
                    if (!isAliasExists && item.AKTIF == "E")
                    {
                        tCompanyRepository.UpdateEIrsCariAktif(item.IDENTIFIER, item.ALIAS, "H");
                    }

                    if (isPasifGuncelle && isAliasExists && item.AKTIF == "H" && (item.C_YEDEK1 != "E" || isManuelPasifGuncelle))
                    {
                        tCompanyRepository.UpdateEIrsCariAktif(item.IDENTIFIER, item.ALIAS, "E");
                        insertCount += 1;
                    }

                    if (item.AKTIF == "E" && isAliasExists)
                    {
                        insertCount += 1;
                    }
                }
            }

            bool result = insertCount > 0;
            return result;
        }

        /// <summary>
        /// Builds the appStr "clientid;&lt;id&gt;;clientsecret;&lt;secret&gt;" from two values
        /// passed through NCipherUtility.Decrypt. GetUserList and UpdateGIBUser send it in place of
        /// a user name and password, or a session id, when no integrator credentials are stored.
        /// </summary>
        private string GetUserListLoginInfo()
        {
            string tClientID = NCipherUtility.Decrypt<AesManaged>("");
            string tClientSecret = NCipherUtility.Decrypt<AesManaged>("");
            return "clientid;" + tClientID + ";clientsecret;" + tClientSecret;
        }
    }
}
