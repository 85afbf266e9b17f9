/*
 * Request contract bundling a UserGroupDTO, a DbOperation value, a LicencedAppDTO and a company
 * string. An unset DbOperation goes out as the enum's zero value, and the other members as null.
 */
using System.Runtime.Serialization;
using Dorlevel.Framework.SsoService.SsoContracts.DTO;
using Dorlevel.Framework.SsoService.SsoContracts.Enums;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request
{
    [DataContract]
    public class SaveUserGroupRequest
    {
        [DataMember]
        public UserGroupDTO UserGroupDTO { get; set; }
        [DataMember]
        public DbOperation DbOperation { get; set; }
        [DataMember]
        public LicencedAppDTO LicencedAppDto { get; set; }
        [DataMember]
        public string Company { get; set; }
    }
}
