// The e-archive web service's reference, imported by CyberService; none of its operations is called.
using System.ServiceModel;

namespace EFatura.EArchiveLogoService
{
    [ServiceContract(ConfigurationName = "EArchiveLogoService.IEArchiveService")]
    public interface IEArchiveService
    {
    }
}
