/*
 * Response contract that adds an array of AppAuthInfoDTO records to the inherited result code and
 * message; the array is null until assigned.
 */
using System.Runtime.Serialization;
using Dorlevel.Framework.SsoService.SsoContracts.DTO;

namespace Dorlevel.Framework.SsoService.SsoContracts.Response
{
    [DataContract]
    public class GetAppLocalUsersResponse : BaseResponse
    {
        [DataMember]
        public AppAuthInfoDTO[] AppAuthInfoDTOs { get; set; }
    }
}
