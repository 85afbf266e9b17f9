/*
 * Response contract in the Updater namespace that adds nothing to the result code and message it
 * inherits.
 */
using System.Runtime.Serialization;
using Dorlevel.Framework.SsoService.SsoContracts.Response;

namespace Dorlevel.Framework.SsoService.SsoContracts.Response.Updater
{
    [DataContract]
    public class RefreshUpdaterApplicationResponse : BaseResponse
    {
    }
}
