using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Tests
{
    // Shared by the test assemblies: a free local port, and a stand-in program of the test's output folder
    // started under Mono, waited for until it prints the line it writes once it serves.
    public static class StandIn
    {
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static Process Start(string exe, string arguments)
        {
            string folder = Path.GetDirectoryName(typeof(StandIn).Assembly.Location);
            var process = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(folder, exe) + "\" " + arguments) { UseShellExecute = false, RedirectStandardOutput = true });
            process.StandardOutput.ReadLine();
            return process;
        }
    }
}
