/*
 * Request contract carrying an array of SSO user ids, which is null unless assigned.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request
{
    [DataContract]
    public class GetSsoUsersRequest
    {
        [DataMember]
        public int[] SsoUserIds { get; set; }
    }
}
