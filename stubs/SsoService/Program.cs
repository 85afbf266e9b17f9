// Stand-in for the product's SSO service: hosts SsoServiceStandIn over net.tcp without security, with
// message limits as large as the clients' own, until the process is stopped.
// usage: SsoService.exe [net.tcp://host:port/path]
using System;
using System.ServiceModel;
using System.Threading;
using System.Xml;
using Dorlevel.Framework.SsoService.SsoContracts.Interfaces;

namespace SsoService
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : "net.tcp://localhost:2023/DorlevelSsoService";
            var host = new ServiceHost(new SsoServiceStandIn(AppDomain.CurrentDomain.BaseDirectory));
            var binding = new NetTcpBinding(SecurityMode.None)
            {
                MaxReceivedMessageSize = int.MaxValue, MaxBufferSize = int.MaxValue, ReaderQuotas = XmlDictionaryReaderQuotas.Max
            };
            host.AddServiceEndpoint(typeof(ISsoServiceImpl), binding, address);
            host.Open();
            Console.WriteLine("SSO stand-in listening at " + address);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
