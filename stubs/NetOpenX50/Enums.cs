// Stand-in for the enumerations of the ERP's COM library NetOpenX50 (not available here).
namespace NetOpenX50
{
    public enum TVTTipi { vtMSSQL }
    public enum TCekSenType { csMCEK, csMSEN, csBCEK, csBSEN }
    public enum TDekontTip { dekCari, dekMuhasebe, dekBanka, dekKrediKarti }
    public enum TBankaHavaleEftTip { tbCariHvl, tbBankaHvl, tbVirman }
    public enum TDekCSTip { csCek, csSenet }
    public enum TKasaIslem { tkBankaHareket }
    public enum TFisType { ftMahsup }
    public enum TFisAnaDetayType { adtBorc, adtAlacak }
}
