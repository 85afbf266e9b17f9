/*
 * The two database provider kinds the setup distinguishes.
 */
namespace SetupUI.Utils
{
    public enum DbProviderType
    {
        SqlServer,
        Oracle
    }
}
