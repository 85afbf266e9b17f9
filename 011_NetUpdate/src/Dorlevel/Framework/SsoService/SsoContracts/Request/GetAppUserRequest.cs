/*
 * Request contract pairing an application id with an SSO user id; both are plain ints defaulting
 * to 0.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request
{
    [DataContract]
    public class GetAppUserRequest
    {
        [DataMember]
        public int ApplicationId { get; set; }
        [DataMember]
        public int SsoUserId { get; set; }
    }
}
