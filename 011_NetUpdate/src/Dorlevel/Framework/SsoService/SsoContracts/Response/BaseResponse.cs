/*
 * Base of the response contracts, carrying a ResultCodes value and a message. Derived responses
 * inherit both, and some add payload members of their own.
 */
using System.Runtime.Serialization;
using Dorlevel.Framework.SsoService.SsoContracts.Enums;

namespace Dorlevel.Framework.SsoService.SsoContracts.Response
{
    [DataContract]
    public class BaseResponse
    {
        [DataMember]
        public ResultCodes ResultCode { get; set; }
        [DataMember]
        public string ResultMessage { get; set; }
    }
}
