/*
 * Pairs an integrator with a module as two plain settable enums.
 */
using EFaturaContracts.Enums;

namespace EFaturaContracts
{
    public class EFModel
    {
        public EFIntegrator EFIntegrator { get; set; }

        public EFModule EFModule { get; set; }
    }
}
