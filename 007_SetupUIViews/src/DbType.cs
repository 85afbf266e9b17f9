namespace SetupUI.Views
{
    /// <summary>
    /// Has the same members as EFaturaSettings.DbType but is a separate type, so values do not
    /// convert between the two implicitly.
    /// </summary>
    public enum DbType
    {
        SqlServer,
        Oracle
    }
}
