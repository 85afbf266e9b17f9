using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace EFaturaContracts
{
    public static class Helpers
    {
        /// <summary>
        /// A remote desktop session names itself "RDP-..." in SESSIONNAME; the console session does not.
        /// </summary>
        public static bool IsRemoteSession()
        {
            var session = Environment.GetEnvironmentVariable("SESSIONNAME");
            return !string.IsNullOrEmpty(session) && session.StartsWith("RDP-", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The name of the computer the user sits at: the remote desktop client's name in a remote
        /// session, this machine's name otherwise.
        /// </summary>
        public static string GetComputerName()
        {
            var client = Environment.GetEnvironmentVariable("CLIENTNAME");
            return IsRemoteSession() && !string.IsNullOrEmpty(client) ? client : Environment.MachineName;
        }

        public static byte[] ObjectToByteArray(object obj)
        {
            if (obj == null) return null;
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, obj);
                return stream.ToArray();
            }
        }

        internal static T ByteArrayToObject<T>(byte[] data)
        {
            using (var stream = new MemoryStream(data))
                return (T)new BinaryFormatter().Deserialize(stream);
        }
    }
}
