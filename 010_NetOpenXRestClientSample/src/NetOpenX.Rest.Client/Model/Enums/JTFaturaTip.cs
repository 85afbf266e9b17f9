/*
 * JTFaturaTip types the header Tip; the separate JTFaturaTipi types TIPI.
 */
namespace NetOpenX.Rest.Client.Model.Enums
{
    public enum JTFaturaTip
    {
        SATIS_FATURASI,
        PERAKENDE_SATIS
    }

    public enum JTFaturaTipi
    {
        Perakende
    }
}
