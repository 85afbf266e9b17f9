/*
 * Request contract carrying an array of KullanpDTO records together with one SSO user id, which
 * defaults to 0.
 */
using System.Runtime.Serialization;
using Dorlevel.Framework.SsoService.SsoContracts.DTO;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request
{
    [DataContract]
    public class MapUserRequest
    {
        [DataMember]
        public KullanpDTO[] KullanpDtos { get; set; }
        [DataMember]
        public int SsoUserId { get; set; }
    }
}
