/*
 * The database kind a connection string is opened as.
 */
namespace Dorlevel.EFatura.DataObjects.Repository
{
    public enum ProviderType
    {
        MsSql,
        Oracle
    }
}
