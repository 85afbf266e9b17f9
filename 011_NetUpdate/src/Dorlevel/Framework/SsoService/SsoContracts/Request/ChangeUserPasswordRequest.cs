/*
 * Carries UserId and NewPassword; NewPassword is a DataMember, so it is serialized with the
 * request.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request
{
    [DataContract]
    public class ChangeUserPasswordRequest
    {
        [DataMember]
        public int UserId { get; set; }
        [DataMember]
        public string NewPassword { get; set; }
    }
}
