/*
 * Success, Error or Questioned; Success is the default because it is the first member.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.Enums
{
    [DataContract]
    public enum ResultCodes
    {
        [EnumMember]
        Success,
        [EnumMember]
        Error,
        [EnumMember]
        Questioned
    }
}
