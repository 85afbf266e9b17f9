/*
 * Response contract that adds a PackageInstallDTO array, Installs, to the inherited result code
 * and message; it is null unless filled.
 */
using System.Runtime.Serialization;
using Dorlevel.Framework.SsoService.SsoContracts.DTO;

namespace Dorlevel.Framework.SsoService.SsoContracts.Response
{
    [DataContract]
    public class GetPackageInstallsResponse : BaseResponse
    {
        [DataMember]
        public PackageInstallDTO[] Installs { get; set; }
    }
}
