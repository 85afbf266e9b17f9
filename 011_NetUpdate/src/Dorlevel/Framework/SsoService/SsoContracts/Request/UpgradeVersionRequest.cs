/*
 * Request contract carrying one package id, which defaults to 0 when unset.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request
{
    [DataContract]
    public class UpgradeVersionRequest
    {
        [DataMember]
        public int PackageId { get; set; }
    }
}
