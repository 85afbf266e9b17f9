namespace EFaturaContracts.Utility
{
    /// <summary>
    /// SSO module ids that are asked for one by one.
    /// </summary>
    public static class NModules
    {
        public const int EFaturaEIntegrator = 97;
        public const int EInvoiceEIntegrator = 131;
    }
}
