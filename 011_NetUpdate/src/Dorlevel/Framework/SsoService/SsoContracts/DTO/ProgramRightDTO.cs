/*
 * An empty DataContract with no DataMember, so no state is serialized.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.DTO
{
    [DataContract]
    public class ProgramRightDTO
    {
    }
}
