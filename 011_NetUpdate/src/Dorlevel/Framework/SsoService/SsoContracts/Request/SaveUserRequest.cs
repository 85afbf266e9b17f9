/*
 * Request contract wrapping one SsoUserDTO in the SsoUser member, which is null unless assigned.
 */
using System.Runtime.Serialization;
using Dorlevel.Framework.SsoService.SsoContracts.DTO;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request
{
    [DataContract]
    public class SaveUserRequest
    {
        [DataMember]
        public SsoUserDTO SsoUser { get; set; }
    }
}
