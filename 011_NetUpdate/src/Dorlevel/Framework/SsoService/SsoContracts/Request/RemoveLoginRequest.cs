/*
 * Request contract carrying a UId string with Pid and AppId integers; the integers default to 0
 * when unset.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request
{
    [DataContract]
    public class RemoveLoginRequest
    {
        [DataMember]
        public string UId { get; set; }
        [DataMember]
        public int Pid { get; set; }
        [DataMember]
        public int AppId { get; set; }
    }
}
