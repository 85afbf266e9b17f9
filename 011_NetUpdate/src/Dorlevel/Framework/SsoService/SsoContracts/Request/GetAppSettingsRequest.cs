/*
 * Request contract with nullable application and sub-application ids, so either can be left null
 * instead of 0.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request
{
    [DataContract]
    public class GetAppSettingsRequest
    {
        [DataMember]
        public int? AppId { get; set; }
        [DataMember]
        public int? SubAppId { get; set; }
    }
}
