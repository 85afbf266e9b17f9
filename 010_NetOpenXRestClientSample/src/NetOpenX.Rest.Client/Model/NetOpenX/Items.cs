/*
 * Models a stock card as StokTemelBilgi (ItemsPrimInfo) and StokEkBilgi (ItemsSuppInfo); every
 * field is nullable or a string, so each one can be left null.
 */
namespace NetOpenX.Rest.Client.Model.NetOpenX
{
    /// <summary>
    /// Stock card. Values left null are not sent, so a PUT changes only what it sets.
    /// </summary>
    public class Items
    {
        public ItemsPrimInfo StokTemelBilgi { get; set; }
        public ItemsSuppInfo StokEkBilgi { get; set; }
    }

    public class ItemsPrimInfo
    {
        public string Stok_Kodu { get; set; }
        public string Stok_Adi { get; set; }
        public decimal? KDV_Orani { get; set; }
        public int? Alis_Kdv_Kodu { get; set; }
        public decimal? Satis_Fiat1 { get; set; }
        public decimal? Satis_Fiat2 { get; set; }
        public decimal? Alis_Fiat1 { get; set; }
        public decimal? Alis_Fiat2 { get; set; }
        public string Giris_Seri { get; set; }
        public string Cikis_Seri { get; set; }
        public decimal? Pay_1 { get; set; }
        public decimal? Payda_1 { get; set; }
        public decimal? Pay2 { get; set; }
        public decimal? Payda2 { get; set; }
    }

    public class ItemsSuppInfo
    {
        /// <summary>
        /// Separate from ItemsPrimInfo.Stok_Kodu; these classes never copy one into the other, so
        /// setting one leaves the other null.
        /// </summary>
        public string Stok_Kodu { get; set; }
        public string Ingisim { get; set; }
        public int? I_Yedek1 { get; set; }
    }
}
