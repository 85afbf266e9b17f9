/*
 * Calls an ISsoServiceImpl service over net.tcp through one cached static ChannelFactory.
 * Configure must run first to set the endpoint, and GetChannelFactory builds the factory lazily.
 * UseChannelFactory opens one channel per call and drops the factory on any failure. Each public
 * check clears the cache first, so every check starts from a new factory; CheckService turns
 * errors into false, while the two license checks let exceptions reach the caller.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Windows;
using System.Xml;
using Dorlevel.Framework.SsoService.SsoContracts.Enums;
using Dorlevel.Framework.SsoService.SsoContracts.Interfaces;

namespace SetupUI.Utils
{
    public class SsoProxy
    {
        private delegate void UseServiceDelegate<in T>(T proxy);

        /// <summary>
        /// The module id passed to CheckModuleDetail and used to filter license modules.
        /// </summary>
        private const int EArchiveModuleId = 97;

        static string _endPointAddress;

        public static void Configure(string endPointAddress)
        {
            // Only the scheme is prepended, so the argument must already carry the // and host
            // part of the URI.
            _endPointAddress = "net.tcp:" + endPointAddress;
        }

        private static ChannelFactory<ISsoServiceImpl> _channelFactory;

        static ChannelFactory<ISsoServiceImpl> GetChannelFactory()
        {
            // Reuses the cached factory only while it is Created or Opened; a closed, closing or
            // faulted one is replaced.
            if (_channelFactory != null &&
                (_channelFactory.State == CommunicationState.Created ||
                _channelFactory.State == CommunicationState.Opened))
                return _channelFactory;

            NetTcpBinding netTcpBinding = GetBindingInfo();
            EndpointAddress endpoint = new EndpointAddress(_endPointAddress);
            _channelFactory = new ChannelFactory<ISsoServiceImpl>(netTcpBinding, endpoint);

            //set max object graph
            var operations = _channelFactory.Endpoint.Contract.Operations;
            var op1 =
                operations.Select(op => op.Behaviors.Find<DataContractSerializerOperationBehavior>()).Where(
                    dataContractBehavior => dataContractBehavior != null);

            // Raises the serializer's object-graph limit on every contract operation that has a
            // data-contract behavior, so large replies are not rejected for item count.
            foreach (var dataContractBehavior in op1)
            {
                dataContractBehavior.MaxItemsInObjectGraph = int.MaxValue;
            }

            // On a fault, the handler aborts and clears this factory, so the next call builds a
            // new one.
            _channelFactory.Faulted += ChannelFactoryFaulted;

            return _channelFactory;
        }

        static NetTcpBinding GetBindingInfo()
        {
            // Message size, string, array and depth limits are all at their maximum. Receive and
            // send time out after 10 seconds, while open and close never do.
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None)
            {
                MaxReceivedMessageSize = 2147483647,
                ReceiveTimeout = TimeSpan.FromSeconds(10),
                CloseTimeout = TimeSpan.MaxValue,
                OpenTimeout = TimeSpan.MaxValue,
                SendTimeout = TimeSpan.FromSeconds(10)
            };

            XmlDictionaryReaderQuotas ReaderQuotas =
                new XmlDictionaryReaderQuotas
                {
                    MaxStringContentLength = int.MaxValue,
                    MaxArrayLength = int.MaxValue,
                    MaxBytesPerRead = int.MaxValue,
                    MaxDepth = int.MaxValue,
                    MaxNameTableCharCount = int.MaxValue
                };

            //set reader quotas
            Type type = binding.GetType();
            // ReaderQuotas is assigned through reflection, replacing the whole quotas object at
            // once.
            var promo = type.GetProperty("ReaderQuotas");
            promo.SetValue(binding, ReaderQuotas, null);

            return binding;
        }

        static void ChannelFactoryFaulted(object sender, EventArgs e)
        {
            ICommunicationObject communicationObject = sender as ICommunicationObject;
            if (communicationObject != null)
            {
                // Abort is used rather than Close, since a faulted communication object cannot
                // close gracefully.
                communicationObject.Abort();
            }
            _channelFactory = null;
        }

        static void UseChannelFactory(UseServiceDelegate<ISsoServiceImpl> codeBlock)
        {
            // A fresh channel is created for each call, and Close runs only after the code block
            // succeeds.
            IClientChannel proxy = (IClientChannel)GetChannelFactory().CreateChannel();
            try
            {
                codeBlock((ISsoServiceImpl)proxy);
                proxy.Close();
            }
            catch (CommunicationException)
            {
                // All three handlers do the same thing: abort the channel, drop the cached factory
                // and rethrow, so any failure rebuilds the factory on the next call.
                proxy.Abort();
                _channelFactory = null;
                throw;
            }
            catch (TimeoutException)
            {
                _channelFactory = null;
                proxy.Abort();
                throw;
            }
            catch (Exception)
            {
                _channelFactory = null;
                proxy.Abort();
                throw;
            }
        }

        public static bool CheckService()
        {
            bool result = false;
            try
            {
                // Clearing the cache makes the check open a new connection instead of reusing an
                // older factory.
                _channelFactory = null;

                UseChannelFactory(service =>
                {
                    result = service.CheckService();
                });
            }
            catch (Exception)
            {
                // Any failure, including an unreachable endpoint, reports the service as
                // unavailable.
                return false;
            }
            return result;
        }

        public static bool CheckArchiveVno(string vno)
        {
            var response = new Dorlevel.Framework.SsoService.SsoContracts.Response.BaseResponse();

            _channelFactory = null;
            UseChannelFactory(service =>
            {
                // The first argument is fixed at 0. The answer is true only for
                // ResultCodes.Success, and exceptions from the call reach the caller.
                response = service.CheckModuleDetail(0, EArchiveModuleId, vno);
            });

            return response.ResultCode == ResultCodes.Success;
        }

        public static bool CheckEArchviceLicense()
        {
            var response = new Dorlevel.Framework.SsoService.SsoContracts.Response.BaseResponse();

            _channelFactory = null;
            UseChannelFactory(service =>
            {
                var licenses = service.GetLicences("0");
                // Only the first license summary is examined: success requires its modules to
                // include EArchiveModuleId, and having no summaries gives Error.
                if (licenses.LicenseSummaries != null && licenses.LicenseSummaries.Any())
                {
                    //sadece arsiv in olabilmesi gerekir.
                    var accounting =
                        licenses.LicenseSummaries.First().Modules.Where(t => t.ModuleId == EArchiveModuleId);

                    response = accounting.Any() ? new Dorlevel.Framework.SsoService.SsoContracts.Response.BaseResponse { ResultCode = ResultCodes.Success } : new Dorlevel.Framework.SsoService.SsoContracts.Response.BaseResponse { ResultCode = ResultCodes.Error };
                }
                else
                    response = new Dorlevel.Framework.SsoService.SsoContracts.Response.BaseResponse { ResultCode = ResultCodes.Error };
            });

            return response.ResultCode == ResultCodes.Success;
        }
    }
}
