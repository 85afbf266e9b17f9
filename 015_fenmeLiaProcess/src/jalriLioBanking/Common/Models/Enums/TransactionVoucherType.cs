using System.ComponentModel;

namespace jalriLioBanking.Common.Models.Enums
{
    /// <summary>
    /// The voucher type of a statement line (DorlevelAccountSummaryData.VoucherType, 1-10) and of a
    /// POS settlement. The names of the three naming schemes are aliases of the same values.
    /// </summary>
    public enum TransactionVoucherType
    {
        [Description("Havale/EFT Fişi")] HavaleEft = 1,
        [Description("Havale/EFT Fişi")] Receipt = 1,
        [Description("Havale/EFT Fişi")] Para_Cikis = 1,
        [Description("Virman Fişi")] Virman = 2,
        [Description("Virman Fişi")] Payment = 2,
        [Description("Virman Fişi")] Para_Giris = 2,
        [Description("Banka Dekontu")] DebitTransactionDetail = 3,
        [Description("Banka Dekontu")] EFT_Havale = 3,
        [Description("Çek Fişi")] Cek = 4,
        [Description("Çek Fişi")] Seans_Cek = 4,
        [Description("Senet Fişi")] Senet = 5,
        [Description("Senet Fişi")] Seans_Senet = 5,
        [Description("Kredi Kartı Dekontu")] CreditTransactionDetail = 6,
        [Description("Kredi Kartı Dekontu")] GelenKasaVirman = 6,
        [Description("Masraf Fişi")] InvestmentTranfer = 7,
        [Description("Masraf Fişi")] Masraf = 7,
        [Description("Mahsup Fişi")] SlipMaster = 10,
        [Description("Mahsup Fişi")] MahsupisKodfisi = 10,
        [Description("Pos Fişi")] PosCredit = 11,
        [Description("Pos Komisyon Fişi")] PosCreditCommissionDiscount = 12
    }
}
