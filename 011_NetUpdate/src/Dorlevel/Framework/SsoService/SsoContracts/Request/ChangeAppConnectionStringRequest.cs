/*
 * Carries an AppId and the new ConnectionString; an unset AppId is sent as 0.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request
{
    [DataContract]
    public class ChangeAppConnectionStringRequest
    {
        [DataMember]
        public int AppId { get; set; }
        [DataMember]
        public string ConnectionString { get; set; }
    }
}
