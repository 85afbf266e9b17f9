/*
 * Request contract carrying an application id with branch code and company strings; the strings
 * stay null unless set.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request
{
    [DataContract]
    public class GetLogsRequest
    {
        [DataMember]
        public int AppId { get; set; }
        [DataMember]
        public string BranchCode { get; set; }
        [DataMember]
        public string Company { get; set; }
    }
}
