/*
 * Serialized by member name through EnumMember; an integer with no named member cannot be
 * serialized.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.Enums
{
    [DataContract]
    public enum DbOperation
    {
        [EnumMember]
        Insert,
        [EnumMember]
        Update,
        [EnumMember]
        Delete
    }
}
