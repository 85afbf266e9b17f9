namespace jalriLioBanking.Common.Models.Enums
{
    /// <summary>
    /// Entry levels, in each spelling the callers use.
    /// </summary>
    public enum LogStatus
    {
        Info,
        Information,
        INFO,
        Debug,
        Error,
        ERROR,
        Exception,
        RUN,
        SUCCESS
    }
}
