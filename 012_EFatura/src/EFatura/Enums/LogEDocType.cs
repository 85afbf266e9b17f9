namespace EFatura.Enums
{
    /// <summary>
    /// The kind of e-document a log line of TBLEFATLOG belongs to (its BELGETIP column).
    /// </summary>
    public enum LogEDocType
    {
        ldtEInvoice = 1
    }
}
