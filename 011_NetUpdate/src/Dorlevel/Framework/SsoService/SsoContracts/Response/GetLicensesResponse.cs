/*
 * Response contract that adds a LicenseSummaryDTO array to the inherited result code and message;
 * the array stays null until filled.
 */
using System.Runtime.Serialization;
using Dorlevel.Framework.SsoService.SsoContracts.DTO;

namespace Dorlevel.Framework.SsoService.SsoContracts.Response
{
    [DataContract]
    public class GetLicensesResponse : BaseResponse
    {
        [DataMember]
        public LicenseSummaryDTO[] LicenseSummaries { get; set; }
    }
}
