/*
 * Response contract that adds a version string to the inherited result code and message.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.Response
{
    [DataContract]
    public class CheckVersionResponse : BaseResponse
    {
        [DataMember]
        public string Version { get; set; }
    }
}
