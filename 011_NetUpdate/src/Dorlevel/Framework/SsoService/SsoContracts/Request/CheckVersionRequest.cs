/*
 * Identifies the check by a CustomerId string and a PackageId; PackageId is 0 when unset.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request
{
    [DataContract]
    public class CheckVersionRequest
    {
        [DataMember]
        public string CustomerId { get; set; }
        [DataMember]
        public int PackageId { get; set; }
    }
}
