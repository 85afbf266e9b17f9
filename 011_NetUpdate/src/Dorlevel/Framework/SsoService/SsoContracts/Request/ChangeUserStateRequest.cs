/*
 * Carries a UserId and an Enabled flag; an unset Enabled travels as false.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request
{
    [DataContract]
    public class ChangeUserStateRequest
    {
        [DataMember]
        public int UserId { get; set; }
        [DataMember]
        public bool Enabled { get; set; }
    }
}
