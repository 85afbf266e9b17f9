/*
 * Response contract that adds a LoginDTO array, Logins, to the inherited result code and message.
 */
using System.Runtime.Serialization;
using Dorlevel.Framework.SsoService.SsoContracts.DTO;

namespace Dorlevel.Framework.SsoService.SsoContracts.Response
{
    [DataContract]
    public class GetLoginsResponse : BaseResponse
    {
        [DataMember]
        public LoginDTO[] Logins { get; set; }
    }
}
