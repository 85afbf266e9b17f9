namespace EFatura.Enums
{
    /// <summary>
    /// Envelope status codes of the revenue administration, as kept in TBLEFATZARF.DURUM.
    /// </summary>
    public enum StateCodeType
    {
        stEnvelopeHandledSuccessfully = 1200,
        stSuccessful = 1300
    }
}
