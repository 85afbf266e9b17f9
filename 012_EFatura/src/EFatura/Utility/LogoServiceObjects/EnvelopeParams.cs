namespace EFatura.Utility.LogoServiceObjects
{
    /// <summary>
    /// An envelope whose status is asked for: its TBLEFATZARF key and its instance identifier.
    /// </summary>
    public class EnvelopeParams
    {
        public int Inckeyno { get; set; }

        public string InstanceIdentifier { get; set; }
    }
}
