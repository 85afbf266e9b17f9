/*
 * Acts as a client for the SSO service, using the connection plumbing of NWcfClientConnectBase. It
 * finds the service endpoint in the 32-bit machine registry and calls the service through the base
 * Call helper, capturing each response in a local. The public methods turn the first license
 * summary into an e-invoice integrator and module choice or into module-presence flags.
 * ConfigureProxy applies the service's proxy settings process-wide. Every public method catches
 * its own exceptions and falls back to a fixed default instead of throwing.
 */
using System;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using EFaturaContracts;
using EFaturaContracts.Enums;
using Microsoft.Win32;
using Dorlevel.Framework.Service.Client;
using Dorlevel.Framework.SsoService.SsoContracts.Enums;
using Dorlevel.Framework.SsoService.SsoContracts.Interfaces;
using Dorlevel.Framework.SsoService.SsoContracts.Request;
using Dorlevel.Framework.SsoService.SsoContracts.Response;
using Dorlevel.Framework.Utils.Extensions;

namespace EFaturaSettings.Sso
{
    [ComVisible(false)]
    public class SsoClient : NWcfClientConnectBase<ISsoServiceImpl, SsoClient>
    {
        #region Base Overrides

        protected override string GetClientConnAddrKey() => string.Empty;

        /// <summary>
        /// GetEndPointAddress throws with this message when no registry version key yields an Sso
        /// value.
        /// </summary>
        protected override string Msg_EndPointNotFoundException()
        {
            return "Sso servis parametresi bulunamadı";
        }

        protected override string Msg_ServiceClosing()
        {
            return "SSO servis bağlantısı kapatılıyor...";
        }

        protected override string Msg_ServiceClosed()
        {
            return "SSO servis bağlantısı kapatıldı.";
        }

        protected override string Msg_ServiceFaulted()
        {
            return "SSO servis bağlantısında hata..";
        }

        #endregion

        #region protected

        /// <summary>
        /// Builds the endpoint address from the Sso value of the first Dorlevel version key found,
        /// checking 9.0, then 8.0, then 7.0.
        /// </summary>
        protected override string GetEndPointAddress()
        {
            // A VirtualStore copy under the current user is deleted, with its subkeys, before the
            // machine key is read.
            var duplicate =
                Registry.CurrentUser.OpenSubKey(
                    @"Software\Classes\VirtualStore\MACHINE\SOFTWARE\Wow6432Node\Dorlevel", true);
            if (duplicate != null)
                Registry.CurrentUser.DeleteSubKeyTree(
                    @"Software\Classes\VirtualStore\MACHINE\SOFTWARE\Wow6432Node\Dorlevel");

            object address = null;
            // Registry32 makes this read the 32-bit view, so on 64-bit Windows it sees the same
            // keys a 32-bit process would.
            var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            var key = hklm.OpenSubKey(@"Software\Dorlevel\9.0");
            // A version key is only a fallback when the newer key is missing entirely. If 9.0
            // exists but has no Sso value, 8.0 and 7.0 are never tried and the method throws.
            // Likewise an existing 8.0 key prevents any look at 7.0.
            if (key != null)
                address = key.GetValue("Sso", null);
            else if (hklm.OpenSubKey(@"Software\Dorlevel\8.0") != null)
            {
                key = hklm.OpenSubKey(@"Software\Dorlevel\8.0");
                if (key != null)
                    address = key.GetValue("Sso", null);
            }
            else
            {
                key = hklm.OpenSubKey(@"Software\Dorlevel\7.0");
                if (key != null)
                    address = key.GetValue("Sso", null);
            }

            if (address == null) throw new Exception(Msg_EndPointNotFoundException());

            return $"net.tcp://{address}";
        }

        #endregion

        /// <summary>
        /// Tests module ids in a fixed priority order, and the first match wins. For example, a
        /// license with both Veriban and Logo modules maps to Logo, because Logo is tested before
        /// Veriban. No summaries, a null response or any exception all give Gib with GibOnline.
        /// </summary>
        public EFModel GetEfLicenseModel()
        {
            try
            {
                var licenses = GetLicenseInfo();
                if (licenses.LicenseSummaries == null || !licenses.LicenseSummaries.Any())
                    return new EFModel {EFIntegrator = EFIntegrator.Gib, EFModule = EFModule.GibOnline};

                // Only the first license summary is considered; any later summaries are ignored.
                var license = licenses.LicenseSummaries.First();
                if (license.Modules.Any(t => t.ModuleId == (int) EFModule.Cybersoft))
                    return new EFModel {EFIntegrator = EFIntegrator.Cybersoft, EFModule = EFModule.Cybersoft};
                if (license.Modules.Any(t => t.ModuleId == (int) EFModule.Logo))
                    return new EFModel {EFIntegrator = EFIntegrator.Logo, EFModule = EFModule.Logo};
                if (license.Modules.Any(t => t.ModuleId == (int) EFModule.Veriban))
                    return new EFModel {EFIntegrator = EFIntegrator.Veriban, EFModule = EFModule.Veriban};
                if (license.Modules.Any(t => t.ModuleId == (int) EFModule.Vakifbank))
                    return new EFModel {EFIntegrator = EFIntegrator.Vakifbank, EFModule = EFModule.Vakifbank};
                if (license.Modules.Any(t => t.ModuleId == (int) EFModule.Akbank))
                    return new EFModel {EFIntegrator = EFIntegrator.Akbank, EFModule = EFModule.Akbank};
                if (license.Modules.Any(t => t.ModuleId == (int) EFModule.Isis))
                    return new EFModel {EFIntegrator = EFIntegrator.Isis, EFModule = EFModule.Isis};
                // The FirmaEfaturaLogo, FirmaEIrsaliyeLogo and IrsaliyeLogo modules all collapse
                // to the plain Logo integrator and module.
                if (license.Modules.Any(t => t.ModuleId == (int) EFModule.FirmaEfaturaLogo))
                    return new EFModel {EFIntegrator = EFIntegrator.Logo, EFModule = EFModule.Logo};
                if (license.Modules.Any(t => t.ModuleId == (int) EFModule.FirmaEIrsaliyeLogo))
                    return new EFModel {EFIntegrator = EFIntegrator.Logo, EFModule = EFModule.Logo};
                if (license.Modules.Any(t => t.ModuleId == (int) EFModule.IrsaliyeLogo))
                    return new EFModel {EFIntegrator = EFIntegrator.Logo, EFModule = EFModule.Logo};
                // An IrsaliyeOnline module selects GibOnline, the same result as having GibOnline
                // itself.
                if (license.Modules.Any(t => t.ModuleId == (int) EFModule.IrsaliyeOnline))
                    return new EFModel {EFIntegrator = EFIntegrator.Gib, EFModule = EFModule.GibOnline};

                // When no integrator module matches, GibOffline is chosen only if GibOnline is
                // also absent.
                return license.Modules.Any(t => t.ModuleId == (int) EFModule.GibOnline)
                    ? new EFModel {EFIntegrator = EFIntegrator.Gib, EFModule = EFModule.GibOnline}
                    : new EFModel {EFIntegrator = EFIntegrator.Gib, EFModule = EFModule.GibOffline};
            }
            catch (Exception)
            {
                return new EFModel {EFIntegrator = EFIntegrator.Gib, EFModule = EFModule.GibOnline};
            }
        }

        /// <summary>
        /// Returns true when the first summary holds any Logo-family module. The same check also
        /// counts EDefter, EDefterApi and Cybersoft. No summaries or any exception give false.
        /// </summary>
        public bool HasEfatEIrsLogo()
        {
            try
            {
                var licenses = GetLicenseInfo();
                if (licenses.LicenseSummaries == null || !licenses.LicenseSummaries.Any())
                    return false;

                var license = licenses.LicenseSummaries.First();
                return license.Modules.Any(t =>
                    t.ModuleId == (int) EFModule.Logo
                    || t.ModuleId == (int) EFModule.IrsaliyeLogo
                    || t.ModuleId == (int) EFModule.FirmaEIrsaliyeLogo
                    || t.ModuleId == (int) EFModule.FirmaEfaturaLogo
                    || t.ModuleId == (int) EFModule.EDefter
                    || t.ModuleId == (int) EFModule.EDefterApi
                    || t.ModuleId == (int) EFModule.Cybersoft);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Compares the caller's raw integer id against the first summary's modules, with no enum
        /// mapping, and returns false on any failure.
        /// </summary>
        public bool HasModule(int moduleMo)
        {
            try
            {
                var licenses = GetLicenseInfo();
                if (licenses.LicenseSummaries == null || !licenses.LicenseSummaries.Any())
                    return false;

                return licenses.LicenseSummaries.First().Modules.Any(t => t.ModuleId == moduleMo);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Unlike the other license checks, this method tests the response for null before reading
        /// it. It matches the literal module id 92.
        /// </summary>
        public bool CheckEdefterApi()
        {
            try
            {
                var licenses = GetLicenseInfo();
                if (licenses == null)
                    return false;
                if (licenses.LicenseSummaries == null || !licenses.LicenseSummaries.Any())
                    return false;

                return licenses.LicenseSummaries.First().Modules.Any(t => t.ModuleId == 92);

            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Changes WebRequest.DefaultWebProxy for the whole process, so it affects every later
        /// WebRequest that uses the default proxy.
        /// </summary>
        public void ConfigureProxy()
        {
            try
            {
                // A null response leaves the current default proxy unchanged.
                var serviceSettings = GetServiceSettings();
                if (serviceSettings == null)
                    return;

                // If UseDefaultProxy is set, the system proxy is used. Otherwise a non-empty
                // address gets a proxy with the configured username and password. With no address,
                // an empty WebProxy is installed, which sends requests without a proxy.
                if (serviceSettings.ServiceSettings.ProxySettings.UseDefaultProxy)
                    WebRequest.DefaultWebProxy = WebRequest.GetSystemWebProxy();
                else if (!string.IsNullOrEmpty(serviceSettings.ServiceSettings.ProxySettings.ProxyAddress))
                    WebRequest.DefaultWebProxy = new WebProxy(serviceSettings.ServiceSettings.ProxySettings.ProxyAddress)
                        { Credentials = new NetworkCredential(serviceSettings.ServiceSettings.ProxySettings.Username, serviceSettings.ServiceSettings.ProxySettings.Password) };
                else
                    WebRequest.DefaultWebProxy = new WebProxy();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Both delegates write into the captured local. On success it holds the service's reply.
        /// On error it holds a response with only ResultCode set to Error and ResultMessage set to
        /// the error text, so the callers' summary checks fall through to their defaults.
        /// </summary>
        private GetLicensesResponse GetLicenseInfo()
        {
            GetLicensesResponse response = null;
            Call(delegate (ISsoServiceImpl proxy)
                {
                    response = proxy.GetLicences("0");
                }, error =>
                {
                    response = new GetLicensesResponse
                    {
                        ResultCode = ResultCodes.Error,
                        ResultMessage = error.Message
                    };
                }, false, 0, false
            );
            return response;
        }

        /// <summary>
        /// Follows the same capture pattern as GetLicenseInfo. The error response sets only
        /// ResultCode and ResultMessage, so ConfigureProxy's read of ServiceSettings depends on
        /// what that object initializes by default.
        /// </summary>
        private GetServiceSettingsResponse GetServiceSettings()
        {
            GetServiceSettingsResponse response = null;
            Call(delegate (ISsoServiceImpl proxy)
                {
                    response = proxy.GetServiceConfiguration();
                }, error =>
                {
                    response = new GetServiceSettingsResponse
                    {
                        ResultCode = ResultCodes.Error,
                        ResultMessage = error.Message
                    };
                }, false, 0, false
            );
            return response;
        }
    }
}
