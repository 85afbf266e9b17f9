// Stand-in for the NetUpdate service: an HttpListener on http://localhost:<port>/ (and 127.0.0.1) that serves
// NetUpdateStandIn until the process is stopped. It also listens on the loopback ports named in the clients'
// SERVIS_ADRES, where it answers as those clients' agents.
// usage: NetUpdateService.exe [port (default 2027)] [clients file (default clients.json beside the exe)]
// clients.json: a JSON array of clients, e.g.
//   [{"INCKEYNO":1,"PCADI":"SUNUCU","IP":"127.0.0.1","SERVIS_ADRES":"http://localhost:2027/","VERSIYON":"9.0.40","TIP":0,"HARIC":false},
//    {"INCKEYNO":2,"PCADI":"ISTEMCI1","IP":"127.0.0.1","SERVIS_ADRES":"http://localhost:2028/","VERSIYON":"9.0.39","TIP":1}]
// with TIP 0 server, 1 ClientNetwork, 2 ClientLocal; any other field of Client may be given too. [] is no clients.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace NetUpdateService
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 2027;
            string clientsFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "clients.json");
            var clients = File.Exists(clientsFile)
                ? JsonConvert.DeserializeObject<List<Client>>(File.ReadAllText(clientsFile)) ?? new List<Client>()
                : new List<Client>();
            var service = new NetUpdateStandIn(clients);

            var listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            foreach (var uri in clients.Select(c => c.SERVIS_ADRES).Where(a => !NetUpdateStandIn.IsOwnAddress(a, port))
                .Select(a => Uri.TryCreate(a, UriKind.Absolute, out var u) && u.IsLoopback ? u : null).Where(u => u != null))
            {
                string prefix = "http://" + uri.Host + ":" + uri.Port + "/";
                if (!listener.Prefixes.Contains(prefix))
                    listener.Prefixes.Add(prefix);
            }
            listener.Start();
            Console.WriteLine("NetUpdate stand-in listening at http://localhost:" + port + "/");

            while (true)
            {
                var context = listener.GetContext();
                Tuple<int, object> result;
                try
                {
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        body = reader.ReadToEnd();
                    result = service.Handle(context.Request.HttpMethod, context.Request.Url.AbsolutePath, body, context.Request.LocalEndPoint.Port);
                }
                catch (Exception ex)
                {
                    result = Tuple.Create(500, (object)new ErrorResponse
                    {
                        Message = "An error has occurred.", ExceptionMessage = ex.Message, ExceptionType = ex.GetType().FullName, StackTrace = ex.StackTrace
                    });
                }
                try
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(result.Item2));
                    context.Response.StatusCode = result.Item1;
                    context.Response.ContentType = "application/json; charset=utf-8";
                    context.Response.ContentLength64 = bytes.Length;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
                catch (HttpListenerException)
                {
                }
            }
        }
    }
}
