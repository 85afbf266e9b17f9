using System;
using System.Configuration;
using System.Diagnostics;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Transactions;
using Dorlevel.Framework.Utils.Extensions;

namespace Dorlevel.Framework.Service.Client
{
    /// <summary>
    /// Keeps one WCF channel to a service open and runs calls on it. The channel is opened by Connect or,
    /// when none is open, by the first Call at the address of GetEndPointAddress. A socket error in a
    /// call is reported as a CommunicationException, as WCF on Windows reports it. A call that fails on
    /// the connection drops the channel, so the next call opens a new one.
    /// </summary>
    public abstract class NWcfClientConnectBase<TService, TSelf> : IDisposable
        where TService : class
        where TSelf : NWcfClientConnectBase<TService, TSelf>, new()
    {
        private static readonly object InstanceLock = new object();
        private static TSelf _instance;

        private readonly object _channelLock = new object();
        private TService _channel;
        private string _address;

        public static TSelf Instance()
        {
            lock (InstanceLock)
            {
                return _instance ?? (_instance = new TSelf());
            }
        }

        protected abstract string GetClientConnAddrKey();

        protected abstract string Msg_EndPointNotFoundException();

        protected abstract string Msg_ServiceClosing();

        protected abstract string Msg_ServiceClosed();

        protected abstract string Msg_ServiceFaulted();

        protected virtual SecurityMode WcfSecurityMode()
        {
            return SecurityMode.None;
        }

        /// <summary>
        /// The address from the application's configuration, under the key of GetClientConnAddrKey.
        /// </summary>
        protected virtual string GetEndPointAddress()
        {
            string address = ConfigurationManager.AppSettings[GetClientConnAddrKey()];
            if (string.IsNullOrEmpty(address))
                throw new EndpointNotFoundException(Msg_EndPointNotFoundException());
            return address;
        }

        protected virtual TService CreateChannel(string addr, TimeSpan? operationTimeout)
        {
            var factory = new ChannelFactory<TService>(new NetTcpBinding(WcfSecurityMode()), new EndpointAddress(addr));
            TService channel = factory.CreateChannel();
            if (operationTimeout.Assigned())
                ((IContextChannel)channel).OperationTimeout = operationTimeout.Value;
            return channel;
        }

        /// <summary>
        /// Opens a channel to the address. An address without a scheme, such as "//host:2023/Service",
        /// is taken as net.tcp.
        /// </summary>
        public void Connect(string address)
        {
            var ambient = Transaction.Current;
            try
            {
                lock (_channelLock)
                {
                    Disconnect();
                    _address = address.Contains("://") ? address : "net.tcp:" + address;
                    var channel = CreateChannel(_address, null);
                    var communication = (ICommunicationObject)channel;
                    communication.Closing += (sender, e) => Trace.TraceInformation(Msg_ServiceClosing());
                    communication.Closed += (sender, e) => Trace.TraceInformation(Msg_ServiceClosed());
                    communication.Faulted += (sender, e) => Trace.TraceWarning(Msg_ServiceFaulted());
                    try
                    {
                        communication.Open();
                    }
                    catch
                    {
                        communication.Abort();
                        throw;
                    }
                    _channel = channel;
                }
            }
            finally
            {
                // Mono's WCF client leaves an ambient transaction of its own on the thread that makes
                // a channel or a call; database work on that thread would enlist in it and never be
                // committed.
                Transaction.Current = ambient;
            }
        }

        public bool CheckIfConnected()
        {
            var communication = _channel as ICommunicationObject;
            return communication != null && communication.State == CommunicationState.Opened;
        }

        public void Disconnect()
        {
            lock (_channelLock)
            {
                var communication = _channel as ICommunicationObject;
                _channel = null;
                if (communication == null)
                    return;
                try
                {
                    if (communication.State == CommunicationState.Opened)
                        communication.Close();
                    else
                        communication.Abort();
                }
                catch (Exception)
                {
                    communication.Abort();
                }
            }
        }

        /// <summary>
        /// Runs the action on the open channel, connecting first when there is none. On a failure the
        /// channel is dropped unless the service answered with a fault; a connection failure is tried
        /// again up to retryCount times (a timeout too when retryOnTimeout), then onError gets the
        /// exception, which is thrown on when throwError.
        /// </summary>
        protected void Call(Action<TService> action, Action<Exception> onError, bool throwError = true, int retryCount = 0, bool retryOnTimeout = false)
        {
            var ambient = Transaction.Current;
            try
            {
                CallOnChannel(action, onError, throwError, retryCount, retryOnTimeout);
            }
            finally
            {
                Transaction.Current = ambient;
            }
        }

        private void CallOnChannel(Action<TService> action, Action<Exception> onError, bool throwError, int retryCount, bool retryOnTimeout)
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    try
                    {
                        if (!CheckIfConnected())
                            Connect(_address ?? GetEndPointAddress());
                        action(_channel);
                        return;
                    }
                    catch (SocketException ex)
                    {
                        throw new CommunicationException(ex.Message, ex);
                    }
                }
                catch (Exception ex)
                {
                    bool connectionError = ex is CommunicationException && !(ex is FaultException);
                    if (connectionError || ex is TimeoutException)
                        Disconnect();
                    if (attempt < retryCount && (connectionError || (retryOnTimeout && ex is TimeoutException)))
                        continue;
                    if (onError != null)
                        onError(ex);
                    if (throwError)
                        throw;
                    return;
                }
            }
        }

        protected Task AsyncCall(Action<TService> action, Action<Exception> onError, Action onCompleted)
        {
            return Task.Run(() =>
            {
                Call(action, onError, false);
                if (onCompleted != null)
                    onCompleted();
            });
        }

        public void Dispose()
        {
            Disconnect();
        }
    }
}
