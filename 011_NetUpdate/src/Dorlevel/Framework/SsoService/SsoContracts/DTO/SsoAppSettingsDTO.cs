/*
 * Holds a Settings string for an AppId and a SubAppId; both ids are nullable, so either may be
 * absent.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.DTO
{
    [DataContract]
    public class SsoAppSettingsDTO
    {
        [DataMember]
        public int? AppId { get; set; }
        [DataMember]
        public int? SubAppId { get; set; }
        [DataMember]
        public string Settings { get; set; }
    }
}
