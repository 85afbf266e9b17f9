/*
 * Response contract that adds a UserGroupDTO array, UserGroups, to the inherited result code and
 * message.
 */
using System.Runtime.Serialization;
using Dorlevel.Framework.SsoService.SsoContracts.DTO;

namespace Dorlevel.Framework.SsoService.SsoContracts.Response
{
    [DataContract]
    public class GetUserGroupsResponse : BaseResponse
    {
        [DataMember]
        public UserGroupDTO[] UserGroups { get; set; }
    }
}
