/*
 * Response contract that adds an array of SsoAppUserDTO records, AppUsers, to the inherited result
 * code and message.
 */
using System.Runtime.Serialization;
using Dorlevel.Framework.SsoService.SsoContracts.DTO;

namespace Dorlevel.Framework.SsoService.SsoContracts.Response
{
    [DataContract]
    public class GetAppUsersResponse : BaseResponse
    {
        [DataMember]
        public SsoAppUserDTO[] AppUsers { get; set; }
    }
}
