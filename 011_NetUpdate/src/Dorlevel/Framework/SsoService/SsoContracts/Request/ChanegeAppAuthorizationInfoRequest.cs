/*
 * Carries AppId and a KullanpDTO array, as AddAppAuthorizationInfoRequest does, plus EmailAdress,
 * GroupCode, CardId and the flags LimitedInternetUser and SirketAdmin. Both flags are plain bool,
 * so a flag left unset arrives as false.
 */
using System.Runtime.Serialization;
using Dorlevel.Framework.SsoService.SsoContracts.DTO;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request
{
    [DataContract]
    public class ChanegeAppAuthorizationInfoRequest
    {
        [DataMember]
        public int AppId { get; set; }
        [DataMember]
        public KullanpDTO[] KullanpDtos { get; set; }
        [DataMember]
        public string EmailAdress { get; set; }
        [DataMember]
        public string GroupCode { get; set; }
        [DataMember]
        public bool LimitedInternetUser { get; set; }
        [DataMember]
        public bool SirketAdmin { get; set; }
        [DataMember]
        public string CardId { get; set; }
    }
}
