/*
 * Request contract without data members, so it carries no fields at all.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request
{
    [DataContract]
    public class GetProductKeyInformationRequest
    {
    }
}
