/*
 * Request contract carrying two independent arrays of ModulRightDTO and ProgramRightDTO records;
 * either array can be null or empty on its own.
 */
using System.Runtime.Serialization;
using Dorlevel.Framework.SsoService.SsoContracts.DTO;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request
{
    [DataContract]
    public class SaveUserRightsRequest
    {
        [DataMember]
        public ModulRightDTO[] ModulRightDTOs { get; set; }
        [DataMember]
        public ProgramRightDTO[] ProgramRightDTOs { get; set; }
    }
}
