/*
 * Holds only a KullanpDTO array; CreateAndMapUser takes it together with object[] authParams.
 */
using System.Runtime.Serialization;
using Dorlevel.Framework.SsoService.SsoContracts.DTO;

namespace Dorlevel.Framework.SsoService.SsoContracts.Request
{
    [DataContract]
    public class CreateAndMapUserRequest
    {
        [DataMember]
        public KullanpDTO[] KullanpDtos { get; set; }
    }
}
