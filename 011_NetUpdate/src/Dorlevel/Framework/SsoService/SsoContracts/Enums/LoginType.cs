/*
 * Has one member, Normal, which is also its default value.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.Enums
{
    [DataContract]
    public enum LoginType
    {
        [EnumMember]
        Normal
    }
}
