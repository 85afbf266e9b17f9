/*
 * Request contract carrying username and password strings plus a LoginType value, which defaults
 * to the enum's zero member when unset.
 */
using System.Runtime.Serialization;
using Dorlevel.Framework.SsoService.SsoContracts.Enums;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request
{
    [DataContract]
    public class LoginToConsoleRequest
    {
        [DataMember]
        public string Username { get; set; }
        [DataMember]
        public string Password { get; set; }
        [DataMember]
        public LoginType LoginType { get; set; }
    }
}
