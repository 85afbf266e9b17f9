/*
 * Describes a product by ProductName and Version with its LicenseModuleDTO array; only the
 * DataMember-marked properties cross the wire.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.DTO
{
    [DataContract]
    public class LicenseSummaryDTO
    {
        [DataMember]
        public string ProductName { get; set; }
        [DataMember]
        public string Version { get; set; }
        [DataMember]
        public LicenseModuleDTO[] Modules { get; set; }
    }
}
