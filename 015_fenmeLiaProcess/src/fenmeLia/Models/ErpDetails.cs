/*
 * Declares plain data shapes for ERP records with settable properties and no behaviour. The shapes
 * mix ints, doubles and strings for similar-looking fields, so a value moved between two shapes
 * may need converting. No shape sets defaults, so unset numbers read 0, unset dates read
 * DateTime.MinValue and unset strings read null.
 */
using System;
using NetOpenX50;

namespace fenmeLia.Models
{
    /// <summary>
    /// Amount and DovTutar, like DEKTUTAR and DEKDOVTUT, are separate doubles that nothing here
    /// ties together.
    /// </summary>
    public class CheckBillModel
    {
        public string CheckBillNo { get; set; }
        public string SeriNo { get; set; }
        /// <summary>
        /// Reads DateTime.MinValue when never set, since it cannot be null.
        /// </summary>
        public DateTime DueDate { get; set; }
        public double Amount { get; set; }
        public double DovTutar { get; set; }
        public string Currency { get; set; }
        public string DovCinsi { get; set; }
        public int DOVTIP { get; set; }
        public double DEKTUTAR { get; set; }
        public double DEKDOVTUT { get; set; }
        public string PlasiyerCode { get; set; }
        public string ProjectCode { get; set; }
        public string MuhRefCode { get; set; }
        public string ScVerilenK { get; set; }
        public string ScYeri { get; set; }
        /// <summary>
        /// Typed by the NetOpenX50 library's enum, so this model depends on that library.
        /// </summary>
        public TCekSenType CekSenType { get; set; }
        public string BankaKodu { get; set; }
        public string VirmanHesapKodu { get; set; }
        public string BorcCariKodu { get; set; }
        public string Description { get; set; }
    }

    public class BnkHesSabitDetail
    {
        public string NetHesKodu { get; set; }
        public string IbanNo { get; set; }
        public string BankaHesNo { get; set; }
        /// <summary>
        /// An int, so nothing here checks it against a list of currencies.
        /// </summary>
        public int DovizTipi { get; set; }
        public string TcmbBankaKodu { get; set; }
        public string Aciklama { get; set; }
    }

    public class CariSabitDetail
    {
        public string CariKod { get; set; }
        public string CariIsim { get; set; }
        public string VergiNumarasi { get; set; }
        public string TcKimlikNo { get; set; }
        public string IbanNo { get; set; }
        public string BankaHesNo { get; set; }
        /// <summary>
        /// A string rather than a bool, so any text can appear and it must be compared as text.
        /// </summary>
        public string DovizliMi { get; set; }
        public int DovizTipi { get; set; }
    }

    public class DekoTraDetail
    {
        public string SeriNo { get; set; }
        /// <summary>
        /// An int here but a string in BankLogTraDetail, so copying a value between the two needs a
        /// conversion.
        /// </summary>
        public int DekontNo { get; set; }
        public int SiraNo { get; set; }
        public string FisNo { get; set; }
        public string EntegrefKey { get; set; }
        public string CM { get; set; }
        public string Kod { get; set; }
        public string ProjeKodu { get; set; }
        public string PlasiyerKodu { get; set; }
        public string MuhRefKodu { get; set; }
        public string ACIKLAMA1 { get; set; }
        public string ACIKLAMA2 { get; set; }
        public int DOVTIP { get; set; }
        public double DOVTUT { get; set; }
        /// <summary>
        /// TUTAR and DOVTUT are doubles, so a total of many lines can differ in its last digits
        /// from a decimal sum; compare totals with a tolerance.
        /// </summary>
        public double TUTAR { get; set; }
        public string CariRaporKodu { get; set; }
        public string CariRaporKodu2 { get; set; }
    }

    public class BankLogTraDetail
    {
        public int IslemTipi { get; set; }
        public string KarsiHesKod { get; set; }
        public string BA { get; set; }
        public string PlasiyerKodu { get; set; }
        public string MuhRefKod { get; set; }
        public string ProjeKodu { get; set; }
        public double Tutar { get; set; }
        public int DovizTipi { get; set; }
        public string DekontNo { get; set; }
        /// <summary>
        /// KARSIDOVIZTIPI and KARSIDOVIZTUTAR read 0 when unset, the same as a real zero.
        /// </summary>
        public int KARSIDOVIZTIPI { get; set; }
        public double KARSIDOVIZTUTAR { get; set; }
        public double DOVIZTUTAR { get; set; }
        public string KarsiAciklama { get; set; }
        public string YevAciklama { get; set; }
        public string CariRaporKodu2 { get; set; }
    }

    public class KasaFisModel
    {
        public string KSMAS_KOD { get; set; }
        public string KOD { get; set; }
        public string PLASIYER_KODU { get; set; }
        public string PROJE_KODU { get; set; }
        public string REFKOD { get; set; }
        public int DOVIZTIPI { get; set; }
        public double TUTAR { get; set; }
        public double DOVIZTUTAR { get; set; }
        public string BankaCariAciklama { get; set; }
        public string YevmiyeAciklama { get; set; }
        public string GenelAciklama { get; set; }
    }

    /// <summary>
    /// Its CurrencyType property is an int, not the CurrencyType enum from fenmeLia.LogoApp.Enums,
    /// though casting between them works for values 0 to 5.
    /// </summary>
    public class PerDiemModel
    {
        public string AccountingCode { get; set; }
        public string BankAccountingCode { get; set; }
        public string ProjectCode { get; set; }
        public string RefCode { get; set; }
        public int CurrencyType { get; set; }
        public double Total { get; set; }
        public double CurrencyTotal { get; set; }
    }

    public class DorlevelTransferModel
    {
        /// <summary>
        /// Text rather than DateTime, so its format is whatever the writer chose, and nothing here
        /// parses it.
        /// </summary>
        public string Date { get; set; }
        public double Amount { get; set; }
        public int Curr { get; set; }
    }

    public class DorlevelCheckTransferModel
    {
        /// <summary>
        /// TARIH is text as well, and LINENR is a plain int with no range enforced.
        /// </summary>
        public string TARIH { get; set; }
        public string BA { get; set; }
        public int DOVIZTIPI { get; set; }
        public double TUTAR { get; set; }
        public string NETHESKODU { get; set; }
        public string BELGENO { get; set; }
        public int LINENR { get; set; }
    }

    public class NetHesModel
    {
        public string NetHesCode { get; set; }
        public string NetBankCode { get; set; }
    }

    public class FicheModel
    {
        public string ErpFicheNo { get; set; }
        public string TRK_ErpFicheNo { get; set; }
        public string GeneralExplanation { get; set; }
    }

    public class ApproximateData
    {
        /// <summary>
        /// Debt and CreditBalance are strings, so any arithmetic on them needs a parse first.
        /// </summary>
        public string Debt { get; set; }
        public string CreditBalance { get; set; }
        public string BankTitle { get; set; }
    }

    public class TransferReportModel
    {
        public string id { get; set; }
    }
}
