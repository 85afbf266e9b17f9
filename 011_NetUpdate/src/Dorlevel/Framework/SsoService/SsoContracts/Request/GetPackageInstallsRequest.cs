/*
 * Request contract carrying one package id, which is 0 when never set.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request
{
    [DataContract]
    public class GetPackageInstallsRequest
    {
        [DataMember]
        public int PackageId { get; set; }
    }
}
