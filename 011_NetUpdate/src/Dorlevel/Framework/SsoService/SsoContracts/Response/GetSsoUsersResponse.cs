/*
 * Response contract that adds an SsoUserDTO array, SsoUsers, to the inherited result code and
 * message.
 */
using System.Runtime.Serialization;
using Dorlevel.Framework.SsoService.SsoContracts.DTO;

namespace Dorlevel.Framework.SsoService.SsoContracts.Response
{
    [DataContract]
    public class GetSsoUsersResponse : BaseResponse
    {
        [DataMember]
        public SsoUserDTO[] SsoUsers { get; set; }
    }
}
