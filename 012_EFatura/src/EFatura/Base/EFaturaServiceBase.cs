/*
 * Defines what an integrator's client must provide. Login, logout, sending documents and invoices
 * (from a file, or as binary data with a hash), sending application responses and reading
 * application-response envelopes are abstract. Every other operation is virtual and throws
 * NotSupportedException naming the concrete class, unless the integrator overrides it, so callers
 * must expect that exception. ConfigureProxy lets subclasses set the process-wide default proxy
 * before calling a service.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using Dorlevel.Framework.SsoService.SsoContracts.Enums;
using EFatura.Utility.LogoServiceObjects;
using EFaturaContracts;
using EFatura.EFaturaWebService;

namespace EFatura.Base
{
    /// <summary>
    /// A client of an integrator's e-invoice web service. Every integrator sends and receives envelopes
    /// and application responses; the other jobs are served by the integrators that override them.
    /// </summary>
    [ComVisible(false)]
    internal abstract class EFaturaServiceBase
    {
        /// <summary>
        /// The base class never sets this; subclasses and callers keep the session in it.
        /// </summary>
        public string SessionId { get; set; }

        /// <summary>
        /// Points the process's web requests for the service at url through the proxy of the SSO
        /// service's settings: the system's proxy, or the address with its user; nothing changes when
        /// the SSO service can't be asked or the proxy bypasses the url.
        /// </summary>
        protected void ConfigureProxy(string url)
        {
            // Any failure, such as the SSO call, decrypting the password or parsing the url, is
            // only traced as a warning, and the current proxy stays.
            try
            {
                var response = SsoClient.Instance().GetServiceSettings();
                // An error result or missing proxy settings leave the current default proxy
                // unchanged.
                if (response == null || response.ResultCode == ResultCodes.Error || response.ServiceSettings == null || response.ServiceSettings.ProxySettings == null)
                    return;
                var settings = response.ServiceSettings.ProxySettings;
                // UseDefaultProxy takes the system proxy; otherwise an empty address means no
                // change; otherwise the address is used with the user name and the password
                // decrypted by NCipherUtility.
                IWebProxy proxy = settings.UseDefaultProxy ? WebRequest.GetSystemWebProxy()
                    : string.IsNullOrEmpty(settings.ProxyAddress) ? null
                    : new WebProxy(settings.ProxyAddress) { Credentials = new NetworkCredential(settings.Username, NCipherUtility.Decrypt<AesManaged>(settings.Password)) };
                // A proxy that bypasses this url is not installed, so requests keep the current
                // default proxy.
                if (proxy == null || proxy.IsBypassed(new Uri(url)))
                    return;
                // Process-wide: every later WebRequest that uses the default proxy goes through
                // it, not only this service's requests.
                WebRequest.DefaultWebProxy = proxy;
            }
            catch (Exception ex)
            {
                Trace.TraceWarning("Proxy ayarları alınamadı: {0}", ex.Message);
            }
        }

        public abstract void Login();

        public abstract void Logout();

        public abstract documentReturnType SendDocument(string fileName);

        public abstract documentReturnType SendDocument(base64Binary binaryData, string fileName, string hash);

        public abstract documentReturnType SendInvoice(string fileName, string alias);

        public abstract documentReturnType SendInvoice(base64Binary binaryData, string fileName, string hash, string alias);

        public abstract void SendIntegratorApplicationResponse(string fileName);

        /// <summary>
        /// The response code and description are returned through the ref parameters.
        /// </summary>
        public abstract void GetApplicationResponseEnvelope(string instanceIdentifier, int inckeyno, bool downloadEnvelopes, ref string responseCode, ref string responseDesc);

        /// <summary>
        /// Each virtual operation from here on throws unless the integrator overrides it.
        /// </summary>
        public virtual void GetApplicationResponseInvoiceByList(List<EnvelopeParams> envelopeParams, bool downloadEnvelopesDevir, bool onlyResponse) { throw NotServed(); }

        public virtual void GetApplicationResponseDespatch(string instanceIdentifier, int inckeyno, bool downloadEnvelopes, ref string responseCode, ref string responseDesc) { throw NotServed(); }

        public virtual void GetApplicationResponseDespatchByList(List<EnvelopeParams> envelopeParams, bool downloadEnvelopesDevir, bool onlyResponse) { throw NotServed(); }

        public virtual void GetDownloadDocuments(int BelgeTip) { throw NotServed(); }

        public virtual documentReturnType SendDespatch(string fileName, string alias, bool sealUsage, bool receipt) { throw NotServed(); }

        public virtual documentReturnType SendDespatchEnvelope(string fileName, bool receipt) { throw NotServed(); }

        public virtual long SendEArchiveDocument(string fileName, byte[] bytes) { throw NotServed(); }

        public virtual long SendGIBEArchiveDocument(string fileName, byte[] bytes, string TFACode) { throw NotServed(); }

        public virtual long CancelGIBEArchiveDocument(string UUID, string description) { throw NotServed(); }

        public virtual void GetCancelGIBEArchiveStatus(string UUID, out int responseCode, out string responseDesc) { throw NotServed(); }

        public virtual bool ObjectionToEArchive(string gibFatirsNo, string UUID, string objectionMethod, string description) { throw NotServed(); }

        public virtual bool RetractCanceledEArchiveBase(string fileName, byte[] bytes, string UUID) { throw NotServed(); }

        public virtual void GetSignedDocument(int inckeyNo, string uuid, int responseCode, int durum) { throw NotServed(); }

        public virtual void GetDocumentStatus(long id, string uuid, out string envelopeId, out int responseCode, out string responseDesc) { throw NotServed(); }

        public virtual void GetGIBDocumentStatus(string uuid, out int responseCode, out string responseDesc, out string GIBDocNo) { throw NotServed(); }

        public virtual void GetDocumentList(DateTime startDate, DateTime endDate, int dateBy, int userId) { throw NotServed(); }

        public virtual void GetIVDDocumentList(DateTime beginDate, DateTime endDate, int branch) { throw NotServed(); }

        public virtual int SendEMustahsilDocument(string fileName, byte[] bytes) { throw NotServed(); }

        public virtual int SendEMustahsilCancelDocument(string fileName, string UUID, string elementID, byte[] bytes) { throw NotServed(); }

        public virtual bool RetractCanceledEMustBase(string fileName, byte[] bytes, string UUID, string elementID) { throw NotServed(); }

        public virtual void GetMustahsilStatus(string uuID, out int responseCode, out string responseDesc) { throw NotServed(); }

        public virtual void GetMustSignedDocument(int inckeyNo, string uuid, int responseCode, int durum) { throw NotServed(); }

        public virtual string GetUserList() { throw NotServed(); }

        public virtual bool UpdateGIBUser(bool isEFatura, string vknTckn, bool isPasifGuncelle, bool isManuelPasifGuncelle) { throw NotServed(); }

        public virtual void Get2FACode(out int responseCode, out string responseDesc) { throw NotServed(); }

        /// <summary>
        /// Returns the exception rather than throwing it, so each caller writes throw NotServed();
        /// the message names the concrete integrator class.
        /// </summary>
        private NotSupportedException NotServed()
        {
            return new NotSupportedException(string.Format("{0} entegratörü bu işlemi sunmuyor.", GetType().Name));
        }
    }
}
