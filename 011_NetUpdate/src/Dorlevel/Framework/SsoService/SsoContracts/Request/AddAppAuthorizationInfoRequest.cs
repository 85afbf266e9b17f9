/*
 * Pairs an AppId with a KullanpDTO array; an unset AppId is 0 and an unset array stays null.
 */
using System.Runtime.Serialization;
using Dorlevel.Framework.SsoService.SsoContracts.DTO;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request
{
    [DataContract]
    public class AddAppAuthorizationInfoRequest
    {
        [DataMember]
        public int AppId { get; set; }
        [DataMember]
        public KullanpDTO[] KullanpDtos { get; set; }
    }
}
