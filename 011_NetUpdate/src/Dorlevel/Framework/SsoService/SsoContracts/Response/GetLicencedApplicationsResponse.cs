/*
 * Response contract that adds a LicencedAppDTO array to the inherited result code and message; the
 * array is null unless assigned.
 */
using System.Runtime.Serialization;
using Dorlevel.Framework.SsoService.SsoContracts.DTO;

namespace Dorlevel.Framework.SsoService.SsoContracts.Response
{
    [DataContract]
    public class GetLicencedApplicationsResponse : BaseResponse
    {
        [DataMember]
        public LicencedAppDTO[] LicencedApps { get; set; }
    }
}
