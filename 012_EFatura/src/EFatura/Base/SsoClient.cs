/*
 * Finds the SSO service address in the 32-bit view of the local-machine registry and reads the
 * service settings through the proxy of its WCF base class. GetEndPointAddress builds the address
 * from the registry, and GetServiceSettings turns either the proxy's answer or an error into one
 * response object.
 */
using System;
using System.Runtime.InteropServices;
using Dorlevel.Framework.Service.Client;
using Dorlevel.Framework.SsoService.SsoContracts.Enums;
using Dorlevel.Framework.SsoService.SsoContracts.Interfaces;
using Dorlevel.Framework.SsoService.SsoContracts.Response;
using Microsoft.Win32;

namespace EFatura.Base
{
    /// <summary>
    /// The SSO service at the address of HKLM\Software\Dorlevel\{9.0|8.0|7.0}\Sso (the first version key
    /// that exists, 32-bit view), for the service settings.
    /// </summary>
    [ComVisible(false)]
    internal class SsoClient : NWcfClientConnectBase<ISsoServiceImpl, SsoClient>
    {
        /// <summary>
        /// The versions are tried newest first, so this order decides which installed version's
        /// address is used.
        /// </summary>
        private static readonly string[] Versions = { "9.0", "8.0", "7.0" };

        protected override string GetClientConnAddrKey() => string.Empty;

        protected override string Msg_EndPointNotFoundException() => "Sso servis parametresi bulunamadı";

        protected override string Msg_ServiceClosing() => "SSO servis bağlantısı kapatılıyor...";

        protected override string Msg_ServiceClosed() => "SSO servis bağlantısı kapatıldı.";

        protected override string Msg_ServiceFaulted() => "SSO servis bağlantısında hata..";

        protected override string GetEndPointAddress()
        {
            var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            foreach (var version in Versions)
            {
                using (var key = hklm.OpenSubKey(@"Software\Dorlevel\" + version))
                {
                    if (key == null) continue;
                    var address = key.GetValue("Sso") as string;
                    // An existing version key with no Sso value ends the search. Older version
                    // keys are not tried, and the exception below is thrown.
                    if (string.IsNullOrEmpty(address)) break;
                    return address.Contains("://") ? address : "net.tcp://" + address.TrimStart('/');
                }
            }
            throw new Exception(Msg_EndPointNotFoundException());
        }

        public GetServiceSettingsResponse GetServiceSettings()
        {
            GetServiceSettingsResponse response = null;
            // response is set by whichever delegate runs. The error delegate copies the error's
            // message into a response with ResultCode Error.
            Call(proxy => response = proxy.GetServiceConfiguration(),
                error => response = new GetServiceSettingsResponse { ResultCode = ResultCodes.Error, ResultMessage = error.Message }, false);
            return response;
        }
    }
}
