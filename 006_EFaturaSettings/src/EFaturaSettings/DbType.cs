namespace EFaturaSettings
{
    /// <summary>
    /// SqlServer is 0, the value of an unset DbType.
    /// </summary>
    public enum DbType
    {
        SqlServer,
        Oracle
    }
}
