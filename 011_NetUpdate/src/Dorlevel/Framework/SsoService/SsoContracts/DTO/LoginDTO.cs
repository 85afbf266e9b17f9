/*
 * Describes one login by UId, Pid, AppId, Username, AppName and ComputerName, each a DataMember,
 * so renaming a property changes its name on the wire.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.DTO
{
    [DataContract]
    public class LoginDTO
    {
        [DataMember]
        public string UId { get; set; }
        [DataMember]
        public int Pid { get; set; }
        [DataMember]
        public int AppId { get; set; }
        [DataMember]
        public string Username { get; set; }
        [DataMember]
        public string AppName { get; set; }
        [DataMember]
        public string ComputerName { get; set; }
    }
}
