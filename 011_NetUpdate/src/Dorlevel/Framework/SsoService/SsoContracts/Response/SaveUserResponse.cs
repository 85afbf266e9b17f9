/*
 * Response contract declaring no members and carrying only BaseResponse's result code and message.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.Response
{
    [DataContract]
    public class SaveUserResponse : BaseResponse
    {
    }
}
