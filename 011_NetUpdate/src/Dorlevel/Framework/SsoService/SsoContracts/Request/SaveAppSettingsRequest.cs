/*
 * Request contract wrapping one SsoAppSettingsDTO, whose property name AppSettingsDTO is also its
 * serialized member name.
 */
using System.Runtime.Serialization;
using Dorlevel.Framework.SsoService.SsoContracts.DTO;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request
{
    [DataContract]
    public class SaveAppSettingsRequest
    {
        [DataMember]
        public SsoAppSettingsDTO AppSettingsDTO { get; set; }
    }
}
