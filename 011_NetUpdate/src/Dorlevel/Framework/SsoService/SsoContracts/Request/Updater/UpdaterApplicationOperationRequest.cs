/*
 * Request contract carrying an updater id string with nullable application and sub-application
 * ids, so those two may be left null.
 */
using System.Runtime.Serialization;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request.Updater
{
    [DataContract]
    public class UpdaterApplicationOperationRequest
    {
        [DataMember]
        public string UpdaterId { get; set; }
        [DataMember]
        public int? AppId { get; set; }
        [DataMember]
        public int? SubAppId { get; set; }
    }
}
