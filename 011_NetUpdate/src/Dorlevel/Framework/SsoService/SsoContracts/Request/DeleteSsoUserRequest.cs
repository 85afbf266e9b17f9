/*
 * Serializable request that names, by its id, the SSO user to delete.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request
{
    [DataContract]
    public class DeleteSsoUserRequest
    {
        [DataMember]
        public int UserId { get; set; }
    }
}
