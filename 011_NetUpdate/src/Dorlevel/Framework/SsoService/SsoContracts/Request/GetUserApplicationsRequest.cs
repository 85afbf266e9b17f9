/*
 * Request contract carrying one user id, which defaults to 0 when unset.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request
{
    [DataContract]
    public class GetUserApplicationsRequest
    {
        [DataMember]
        public int UserId { get; set; }
    }
}
