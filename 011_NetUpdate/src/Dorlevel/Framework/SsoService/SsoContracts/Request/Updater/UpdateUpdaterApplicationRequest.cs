/*
 * Request contract in the Updater namespace wrapping one SsoUpdaterApplicationDTO, which stays
 * null unless the caller assigns it.
 */
using System.Runtime.Serialization;
using Dorlevel.Framework.SsoService.SsoContracts.DTO.Updater;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request.Updater
{
    [DataContract]
    public class UpdateUpdaterApplicationRequest
    {
        [DataMember]
        public SsoUpdaterApplicationDTO UpdaterApplicationDTO { get; set; }
    }
}
