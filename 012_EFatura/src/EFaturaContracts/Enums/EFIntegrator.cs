/*
 * Lists the e-invoice integrators; NULL, declared first, is value 0 and so the default.
 */
namespace EFaturaContracts.Enums
{
    public enum EFIntegrator
    {
        NULL,
        Gib,
        Cybersoft,
        Logo,
        Veriban,
        Vakifbank,
        Akbank,
        Isis,
        HTTP,
        Saas,
        Premium,
        Standrt
    }
}
