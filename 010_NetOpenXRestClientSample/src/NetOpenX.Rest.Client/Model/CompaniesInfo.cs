/*
 * Pairs a SirketAdi with a SirketYili, which is 0 unless set.
 */
namespace NetOpenX.Rest.Client.Model
{
    public class CompaniesInfo
    {
        public string SirketAdi { get; set; }
        public int SirketYili { get; set; }
    }
}
