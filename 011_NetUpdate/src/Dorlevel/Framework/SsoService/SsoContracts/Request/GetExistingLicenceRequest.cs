/*
 * Request contract carrying a 64-bit InstallMasId with partner code and password strings; the id
 * defaults to 0 when unset.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request
{
    [DataContract]
    public class GetExistingLicenceRequest
    {
        [DataMember]
        public long InstallMasId { get; set; }
        [DataMember]
        public string PartnerCode { get; set; }
        [DataMember]
        public string PartnerPassword { get; set; }
    }
}
