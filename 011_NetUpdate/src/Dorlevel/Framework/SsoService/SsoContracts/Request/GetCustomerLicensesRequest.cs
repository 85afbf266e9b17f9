/*
 * Request contract carrying a customer code plus the partner code and partner password as strings;
 * any unset member stays null.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request
{
    [DataContract]
    public class GetCustomerLicensesRequest
    {
        [DataMember]
        public string CustomerCode { get; set; }
        [DataMember]
        public string PartnerCode { get; set; }
        [DataMember]
        public string PartnerPassword { get; set; }
    }
}
