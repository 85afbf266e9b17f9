/*
 * Response contract that adds one ServiceSettings object from the Settings namespace to the
 * inherited result code and message.
 */
using System.Runtime.Serialization;
using Dorlevel.Framework.SsoService.SsoContracts.Settings;

namespace Dorlevel.Framework.SsoService.SsoContracts.Response
{
    [DataContract]
    public class GetServiceSettingsResponse : BaseResponse
    {
        [DataMember]
        public ServiceSettings ServiceSettings { get; set; }
    }
}
