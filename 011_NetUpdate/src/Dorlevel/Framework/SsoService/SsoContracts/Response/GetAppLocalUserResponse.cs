/*
 * Response contract that adds an array of KullanpDTO records to the inherited result code and
 * message; the array stays null unless filled.
 */
using System.Runtime.Serialization;
using Dorlevel.Framework.SsoService.SsoContracts.DTO;

namespace Dorlevel.Framework.SsoService.SsoContracts.Response
{
    [DataContract]
    public class GetAppLocalUserResponse : BaseResponse
    {
        [DataMember]
        public KullanpDTO[] KullanpDtos { get; set; }
    }
}
