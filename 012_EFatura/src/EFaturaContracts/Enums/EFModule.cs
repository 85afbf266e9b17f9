/*
 * Numbers the e-document modules with explicit ids in two runs, 80 to 94 and 100 to 104. Casting
 * an id from outside these runs, such as 95, does not fail: it yields an enum value with no name.
 */
namespace EFaturaContracts.Enums
{
    /// <summary>
    /// E-document modules by their SSO module id (EDefterApi is 92).
    /// </summary>
    public enum EFModule
    {
        GibOnline = 80,
        GibOffline = 81,
        EFatura = 82,
        Logo = 83,
        Cybersoft = 84,
        Veriban = 85,
        Vakifbank = 86,
        Akbank = 87,
        Isis = 88,
        IrsaliyeOnline = 89,
        IrsaliyeLogo = 90,
        EDefter = 91,
        EDefterApi = 92,
        FirmaEfaturaLogo = 93,
        FirmaEIrsaliyeLogo = 94,
        SaasEFatura = 100,
        SaasHttpEFatura = 101,
        SaasEFaturaBasicLicence = 102,
        SaasEFaturaStandartLicence = 103,
        SaasEFaturaPremiumLicence = 104
    }
}
