/*
 * Carries raw NetInfoNss bytes with PartnerCode and PartnerPassword; DataContractSerializer writes
 * the byte array as a single base64 element.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request
{
    [DataContract]
    public class ConvertNetInfoNssRequest
    {
        [DataMember]
        public byte[] NetInfoNss { get; set; }
        [DataMember]
        public string PartnerCode { get; set; }
        [DataMember]
        public string PartnerPassword { get; set; }
    }
}
