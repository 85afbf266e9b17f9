// Stand-in for the ERP's REST service that NetOpenX.Rest.Client talks to: an HTTP listener on
// http://localhost:PORT/ that serves RestService until the process is stopped.
// usage: NetOpenXRestService.exe [port]   (default 7070)
using System;
using System.IO;
using System.Net;
using Newtonsoft.Json.Linq;

namespace NetOpenXRestService
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string prefix = "http://localhost:" + (args.Length > 0 ? args[0] : "7070") + "/";
            var service = new RestService(JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.json"))));
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("NetOpenX REST stand-in listening at " + prefix);
            while (true)
                service.Handle(listener.GetContext());
        }
    }
}
