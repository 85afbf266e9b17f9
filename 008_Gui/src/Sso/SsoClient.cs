/*
 * WCF client for the Sso service. It reads the service address from the local machine registry and
 * builds a net.tcp channel with very large size limits. It wraps two service calls: one turns the
 * first licence summary into an EFModel holding a module and an integrator, and the other applies
 * the service's proxy settings to WebRequest.DefaultWebProxy. Both public methods swallow
 * exceptions: the licence lookup falls back to SaasEFatura, and the proxy setup leaves the proxy
 * unchanged.
 */
namespace Gui.Sso
{
    using System;
    using System.Linq;
    using System.Net;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Xml;
    using EFaturaContracts;
    using EFaturaContracts.Enums;
    using Dorlevel.Framework.Service.Client;
    using Dorlevel.Framework.SsoService.SsoContracts.Interfaces;
    using Dorlevel.Framework.Utils.Extensions;
    using Microsoft.Win32;

    [ComVisible(false)]
    public class SsoClient : NWcfClientConnectBase<ISsoServiceImpl, SsoClient>
    {
        protected override string GetClientConnAddrKey()
        {
            // An empty key is returned; the service address itself is read from the registry in
            // GetEndPointAddress.
            return string.Empty;
        }

        protected override string Msg_EndPointNotFoundException()
        {
            // GetEndPointAddress throws this same text when it finds no address value.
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

        protected override string GetEndPointAddress()
        {
            // Opens the current user's VirtualStore copy of the vendor key with write access and,
            // if it exists, deletes that whole tree before the machine key is read.
            RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Classes\VirtualStore\MACHINE\SOFTWARE\Wow6432Node\Dorlevel", true);
               if (key != null )
                 Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\VirtualStore\MACHINE\SOFTWARE\Wow6432Node\Dorlevel");
            object value = null;
            // The older key is read only when the newer key is missing; if the newer key exists
            // but has no "Sso" value, there is no fallback and the method throws.
            RegistryKey reg = Registry.LocalMachine.OpenSubKey(@"Software\Dorlevel\8.0");
            if (reg != null)
                value = reg.GetValue("Sso", null);
            else
            {
                reg = Registry.LocalMachine.OpenSubKey(@"Software\Dorlevel\7.0");
                if (reg != null)
                    value = reg.GetValue("Sso", null);
            }
            if (value == null)
            {
                throw new Exception("Sso servis parametresi bulunamadı");
            }
            return "net.tcp://" + value;
        }

        protected override ISsoServiceImpl CreateChannel(string addr, TimeSpan? operationTimeout)
        {
            // The receive timeout is unlimited and buffer and message sizes are raised to
            // Int32.MaxValue, so large responses are not rejected for size.
            NetTcpBinding binding = new NetTcpBinding(WcfSecurityMode())
            {
                ReceiveTimeout = TimeSpan.MaxValue,
                MaxBufferPoolSize = Int32.MaxValue,
                MaxBufferSize = Int32.MaxValue,
                MaxReceivedMessageSize = Int32.MaxValue,
                PortSharingEnabled = true
            };

            XmlDictionaryReaderQuotas readerQuotas = new XmlDictionaryReaderQuotas()
            {
                MaxStringContentLength = Int32.MaxValue,
                MaxArrayLength = Int32.MaxValue,
                MaxBytesPerRead = Int32.MaxValue,
                MaxDepth = Int32.MaxValue,
                MaxNameTableCharCount = Int32.MaxValue
            };

            // The reader quotas are replaced through reflection on the ReaderQuotas property,
            // which lifts every XML reader limit to Int32.MaxValue.
            binding.GetType().GetProperty("ReaderQuotas").SetValue(binding, readerQuotas, null);
            var endpointAddress = new EndpointAddress(addr);
            // Each call builds a new factory and channel for the given address.
            var myChannelFactory = new ChannelFactory<ISsoServiceImpl>(binding, endpointAddress);
            ISsoServiceImpl channel = myChannelFactory.CreateChannel();
            // The per-call timeout is set on the channel only when operationTimeout passes
            // Assigned; otherwise the binding default applies.
            if (operationTimeout.Assigned())
                ((IContextChannel)channel).OperationTimeout = operationTimeout.Value;
            return channel;
        }

        public EFModel GetEfLicenseModel()
        {
            try
            {
                var response = GetLicenseInfo();
                // A response with no licence summaries, or with no summary list at all, is treated
                // as the SaasEFatura module with no integrator.
                if (response.LicenseSummaries == null || !response.LicenseSummaries.Any())
                    return new EFModel
                    {
                        EFIntegrator = EFIntegrator.NULL,
                        EFModule = EFModule.SaasEFatura
                    };

                // Only the first summary is consulted; any later summaries are ignored.
                var licanceSummary = response.LicenseSummaries.First();

                // Modules are tested in a fixed order and the first match wins: HTTP, then the
                // basic, standard and premium licences. A summary holding both the basic and the
                // premium module therefore yields SaasEFaturaBasicLicence.
                if (licanceSummary.Modules.Any(t => t.ModuleId == EFModule.SaasHttpEFatura.ToInt()))
                    return new EFModel
                    {
                        EFIntegrator = EFIntegrator.HTTP,
                        EFModule = EFModule.SaasHttpEFatura
                    };
                if (licanceSummary.Modules.Any(t => t.ModuleId == EFModule.SaasEFaturaBasicLicence.ToInt()))
                    return new EFModel
                    {
                        EFIntegrator = EFIntegrator.Saas,
                        EFModule = EFModule.SaasEFaturaBasicLicence
                    };
                if (licanceSummary.Modules.Any(t => t.ModuleId == EFModule.SaasEFaturaStandartLicence.ToInt()))
                    return new EFModel
                    {
                        EFIntegrator = EFIntegrator.Premium,
                        EFModule = EFModule.SaasEFaturaStandartLicence
                    };
                if (licanceSummary.Modules.Any(t => t.ModuleId == EFModule.SaasEFaturaPremiumLicence.ToInt()))
                    return new EFModel
                    {
                        EFIntegrator = EFIntegrator.Standrt,
                        EFModule = EFModule.SaasEFaturaPremiumLicence
                    };
                // When none of the tiered modules is present, a SaasEFatura module gives
                // SaasEFatura and anything else gives plain EFatura, both with no integrator.
                return !licanceSummary.Modules.Any(t => t.ModuleId == EFModule.SaasEFatura.ToInt())
                    ? new EFModel
                    {
                        EFIntegrator = EFIntegrator.NULL,
                        EFModule = EFModule.EFatura
                    }
                    : new EFModel
                    {
                        EFIntegrator = EFIntegrator.NULL,
                        EFModule = EFModule.SaasEFatura
                    };
            }
            catch (Exception)
            {
                // Any exception falls back to the same SaasEFatura default as an empty licence
                // list. This includes a null response, which happens when Call runs neither
                // callback.
                return new EFModel
                {
                    EFIntegrator = EFIntegrator.NULL,
                    EFModule = EFModule.SaasEFatura
                };
            }
        }

        public void ConfigureProxy()
        {
            // Every failure here is swallowed, so the process keeps whatever default proxy it
            // already had.
            try
            {
                var response = GetServiceSettings();
                if (response == null)
                    return;
                // There are three outcomes. When UseDefaultProxy is set, the system proxy is used.
                // When an address is given, an explicit proxy is built with the stored user name
                // and password. Otherwise an empty WebProxy is set, so no proxy is used.
                if (response.ServiceSettings.ProxySettings.UseDefaultProxy)
                {
                    WebRequest.DefaultWebProxy = WebRequest.GetSystemWebProxy();
                }
                else if (!string.IsNullOrEmpty(response.ServiceSettings.ProxySettings.ProxyAddress))
                {
                    // The stored proxy password arrives encrypted and is decrypted with AES before
                    // the credentials are built.
                    var webProxy = new WebProxy(response.ServiceSettings.ProxySettings.ProxyAddress)
                    {
                        Credentials = new NetworkCredential(response.ServiceSettings.ProxySettings.Username,
                            Dorlevel.Framework.SsoService.SsoContracts.Security.CipherUtility.Decrypt<AesManaged>(response.ServiceSettings.ProxySettings.Password))
                    };
                    WebRequest.DefaultWebProxy = webProxy;
                }
                else
                {
                    WebRequest.DefaultWebProxy = new WebProxy();
                }
            }
            catch (Exception)
            {
            }
        }

        private Dorlevel.Framework.SsoService.SsoContracts.Response.GetLicensesResponse GetLicenseInfo()
        {
            Dorlevel.Framework.SsoService.SsoContracts.Response.GetLicensesResponse response = null;

            // Call hands the proxy to the first callback. If it reports an error instead, the
            // response becomes a Questioned result carrying only the error message, and
            // GetEfLicenseModel then reads it like any other response.
            Call(proxy =>
            {
                response = proxy.GetLicences("0");
            }, error =>
            {
                response =
                    new Dorlevel.Framework.SsoService.SsoContracts.Response.GetLicensesResponse()
                    {
                        ResultCode = Dorlevel.Framework.SsoService.SsoContracts.Enums.ResultCodes.Questioned,
                        ResultMessage = error.Message
                    };
            });

            return response;
        }

        private Dorlevel.Framework.SsoService.SsoContracts.Response.GetServiceSettingsResponse GetServiceSettings()
        {
            Dorlevel.Framework.SsoService.SsoContracts.Response.GetServiceSettingsResponse response = null;

            // Same pattern as GetLicenseInfo: a failed call yields a Questioned response rather
            // than null, so the null check in ConfigureProxy only catches the case where Call runs
            // neither callback.
            Call(proxy =>
            {
                response = proxy.GetServiceConfiguration();
            }, error =>
            {
                response =
                    new Dorlevel.Framework.SsoService.SsoContracts.Response.GetServiceSettingsResponse()
                    {
                        ResultCode = Dorlevel.Framework.SsoService.SsoContracts.Enums.ResultCodes.Questioned,
                        ResultMessage = error.Message
                    };
            });

            return response;
        }
    }
}
