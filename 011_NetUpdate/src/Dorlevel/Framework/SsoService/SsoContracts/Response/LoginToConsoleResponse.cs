/*
 * Response contract that adds one SsoUserDTO to the inherited result code and message; it stays
 * null unless set.
 */
using System.Runtime.Serialization;
using Dorlevel.Framework.SsoService.SsoContracts.DTO;

namespace Dorlevel.Framework.SsoService.SsoContracts.Response
{
    [DataContract]
    public class LoginToConsoleResponse : BaseResponse
    {
        [DataMember]
        public SsoUserDTO SsoUserDTO { get; set; }
    }
}
