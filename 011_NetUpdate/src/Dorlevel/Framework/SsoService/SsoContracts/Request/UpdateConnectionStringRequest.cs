/*
 * Request contract pairing a package id with a connection string; unset members go as 0 and null.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request
{
    [DataContract]
    public class UpdateConnectionStringRequest
    {
        [DataMember]
        public int PackageId { get; set; }
        [DataMember]
        public string ConnectionString { get; set; }
    }
}
