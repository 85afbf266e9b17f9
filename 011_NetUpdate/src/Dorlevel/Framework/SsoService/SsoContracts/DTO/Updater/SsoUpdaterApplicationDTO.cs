/*
 * An empty DataContract: with no DataMember, nothing of it is serialized.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.DTO.Updater
{
    [DataContract]
    public class SsoUpdaterApplicationDTO
    {
    }
}
