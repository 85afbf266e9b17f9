/*
 * Request contract carrying a single username string, which is null unless the caller sets it.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request
{
    [DataContract]
    public class RemoveUserLoginsRequest
    {
        [DataMember]
        public string Username { get; set; }
    }
}
