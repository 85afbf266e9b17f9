namespace Dorlevel.EFatura.DataObjects.Utility
{
    /// <summary>
    /// The TBLEFATURA key of a document; -1 when there is none.
    /// </summary>
    public class GetEFaturaInckeyNoDbResult
    {
        public int InckeyNo { get; set; }
    }
}
