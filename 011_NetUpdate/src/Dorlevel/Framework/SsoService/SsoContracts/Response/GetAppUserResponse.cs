/*
 * Response contract that adds nothing, so only the inherited result code and message are returned.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.Response
{
    [DataContract]
    public class GetAppUserResponse : BaseResponse
    {
    }
}
