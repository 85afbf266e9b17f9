namespace EFaturaSettings
{
    public enum AppPoolState
    {
        /// <summary>
        /// Unknown is the first member, so it is the value of an unset AppPoolState.
        /// </summary>
        Unknown,
        Running,
        Stopped
    }
}
