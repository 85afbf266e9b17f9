/*
 * Request contract carrying an application id and a user id; both default to 0 when unset.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request
{
    [DataContract]
    public class GetAppAuthorizationInfoRequest
    {
        [DataMember]
        public int AppId { get; set; }
        [DataMember]
        public int UserId { get; set; }
    }
}
