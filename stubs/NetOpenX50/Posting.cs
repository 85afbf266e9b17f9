// Stand-in for the posting objects of the ERP's COM library NetOpenX50 (Dekomas/Dekont, BankaHavaleEftVirman/
// BankaLogTra, DekCekSen, Kasa, FisAna/FisAnaDetay), which is not available here. Each one writes the rows
// the ERP would write into the ErpDatabase stand-in, so that what was posted can be read back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetOpenX50
{
    public class Dekont
    {
        public string Kod, C_M, B_A, Plasiyer, Proje_Kodu, Referans, Aciklama1, Aciklama2, Belge_Tipi, DovTL, CRapKod, Rapor_Kodu2;
        public int ValorGun, DOVTIP;
        public DateTime ValorTrh, Tarih;
        public double Tutar, DOVTUT;
        public string Seri_No { get; internal set; }
        public int Dekont_No { get; internal set; }
        internal TDekontTip Tip;
    }

    public class Dekomas
    {
        readonly Sirket sirket;
        readonly List<Dekont> lines = new List<Dekont>();
        string seri;
        int number;

        internal Dekomas(Sirket sirket) { this.sirket = sirket; }

        public void YeniNumaraAl(string seriNo)
        {
            seri = seriNo ?? "";
            number = ErpDatabase.Rows("TBLDEKOTRA").Where(r => ErpDatabase.Text(r["SERI_NO"]) == seri).Select(r => Convert.ToInt32(r["DEKONT_NO"])).DefaultIfEmpty(0).Max() + 1;
        }

        public Dekont KalemEkle(TDekontTip tip)
        {
            var dekont = new Dekont { Tip = tip };
            lines.Add(dekont);
            return dekont;
        }

        public void Tamamla()
        {
            if (seri == null) throw new InvalidOperationException("Dekont numarası alınmadı.");
            if (lines.Count == 0) throw new InvalidOperationException("Dekontta kalem yok.");
            int sira = 0;
            foreach (var d in lines)
            {
                d.Seri_No = seri;
                d.Dekont_No = number;
                var key = ErpDatabase.NewKey("DEK");
                ErpDatabase.Insert("TBLDEKOTRA", ("SERI_NO", seri), ("DEKONT_NO", number), ("SIRA_NO", ++sira), ("FISNO", null), ("ENTEGREFKEY", key),
                    ("C_M", d.C_M), ("KOD", d.Kod), ("B_A", d.B_A), ("TUTAR", d.Tutar), ("DOVTIP", d.DOVTIP), ("DOVTUT", d.DOVTUT), ("DOVTL", d.DovTL),
                    ("TARIH", d.Tarih), ("VALORTRH", d.ValorTrh), ("PLASIYER", d.Plasiyer), ("PROJE_KODU", d.Proje_Kodu), ("REFERANS", d.Referans),
                    ("ACIKLAMA1", d.Aciklama1), ("ACIKLAMA2", d.Aciklama2), ("BELGE_TIPI", d.Belge_Tipi), ("CRAPKOD", d.CRapKod), ("RAPOR_KODU2", d.Rapor_Kodu2));
                if (d.C_M == "B")
                    ErpDatabase.Insert("TBLBNKHESTRA", ("ENTEGREFKEY", key), ("NETHESKODU", d.Kod), ("BA", d.B_A), ("TUTAR", d.Tutar), ("DOVIZTIPI", d.DOVTIP),
                        ("DOVIZTUTAR", d.DOVTUT), ("TARIH", d.Tarih), ("BELGENO", seri + number), ("ACIKLAMA", d.Aciklama1), ("HARTURU", 3), ("YEDEK15", null));
            }
        }
    }

    public class BankaLogTra
    {
        public DateTime EffektifTarih, BnkOpTarih;
        public string NetHesKodu, KarsiHesKod, YevAciklama, Aciklama, KarsiAciklama, ProjeKodu, MuhRefKod, PlasiyerKodu, DekontNo, Yedek1,
            KarsiIbanNo, KarsiSubeKodu, KarsiBankaKodu, KarsiBankaHesNo;
        public double Tutar, DovizTutar, KarsiDovizTutar;
        public int DovizTipi, KarsiDovizTipi;
        public string Entegrefkey { get; internal set; }
    }

    public class BankaHavaleEftVirman
    {
        readonly TBankaHavaleEftTip tip;
        readonly int cariBorclu;
        readonly string netHesKodu;
        BankaLogTra evrak;

        internal BankaHavaleEftVirman(Sirket sirket, TBankaHavaleEftTip tip, int cariBorclu, string netHesKodu)
        {
            this.tip = tip;
            this.cariBorclu = cariBorclu;
            this.netHesKodu = netHesKodu;
        }

        public BankaLogTra EvrakYeni() => evrak = new BankaLogTra { NetHesKodu = netHesKodu };

        public void EvrakKaydet()
        {
            if (evrak == null) throw new InvalidOperationException("Evrak oluşturulmadı.");
            if (string.IsNullOrEmpty(evrak.NetHesKodu) || string.IsNullOrEmpty(evrak.KarsiHesKod)) throw new InvalidOperationException("Banka veya karşı hesap kodu boş.");
            if (evrak.Tutar <= 0) throw new InvalidOperationException("Tutar sıfırdan büyük olmalıdır.");
            evrak.Entegrefkey = ErpDatabase.NewKey("HVL");
            var referans = ErpDatabase.NewKey("R");
            var ba = cariBorclu == 1 ? "A" : "B";
            ErpDatabase.Insert("TBLBNKLOGTRA", ("REFERANSNO", referans), ("ENTEGREFKEY", evrak.Entegrefkey), ("ISLEMTIPI", (int)tip), ("BA", ba),
                ("NETHESKODU", evrak.NetHesKodu), ("KARSIHESKOD", evrak.KarsiHesKod), ("TUTAR", evrak.Tutar), ("DOVIZTIPI", evrak.DovizTipi), ("DOVIZTUTAR", evrak.DovizTutar),
                ("KARSIDOVIZTIPI", evrak.KarsiDovizTipi), ("KARSIDOVIZTUTAR", evrak.KarsiDovizTutar), ("ACIKLAMA", evrak.Aciklama), ("KARSIACIKLAMA", evrak.KarsiAciklama),
                ("YEVACIKLAMA", evrak.YevAciklama), ("PROJEKODU", evrak.ProjeKodu), ("MUHREFKOD", evrak.MuhRefKod), ("PLASIYERKODU", evrak.PlasiyerKodu),
                ("DEKONTNO", evrak.DekontNo), ("YEDEK1", evrak.Yedek1), ("KARSIIBANNO", evrak.KarsiIbanNo), ("KARSIBANKAKODU", evrak.KarsiBankaKodu),
                ("KARSISUBEKODU", evrak.KarsiSubeKodu), ("KARSIBANKAHESNO", evrak.KarsiBankaHesNo), ("BNKOPTARIH", evrak.BnkOpTarih), ("EFFEKTIFTARIH", evrak.EffektifTarih), ("DURUM", 0));
            ErpDatabase.Insert("TBLBNKHESTRA", ("ENTEGREFKEY", evrak.Entegrefkey), ("NETHESKODU", evrak.NetHesKodu), ("BA", ba), ("TUTAR", evrak.Tutar),
                ("DOVIZTIPI", evrak.DovizTipi), ("DOVIZTUTAR", evrak.DovizTutar), ("TARIH", evrak.BnkOpTarih), ("BELGENO", referans), ("ACIKLAMA", evrak.Aciklama), ("HARTURU", 2), ("YEDEK15", null));
        }
    }

    public class DekCekSen
    {
        readonly TDekCSTip tip;
        public string Proje_Kodu, Plasiyer_Kodu, ReferansKodu, SC_NO, Seri, Aciklama, Fisno, Banka_Kodu, VirmanHesapKodu, C_M;
        public double Tutar, DovizKuru;
        public short DovizTipi;
        public DateTime Dekont_Tarihi, Islem_Tarihi;

        internal DekCekSen(Sirket sirket, TDekCSTip tip) { this.tip = tip; }

        public void CSDOdeme(TCekSenType type) => Post(type);

        public void BCSDOdeme(TCekSenType type) => Post(type);

        void Post(TCekSenType type)
        {
            if ((tip == TDekCSTip.csCek) != (type == TCekSenType.csMCEK || type == TCekSenType.csBCEK)) throw new InvalidOperationException("Dekont tipi ile çek/senet tipi uyuşmuyor.");
            if (string.IsNullOrEmpty(SC_NO) || string.IsNullOrEmpty(Banka_Kodu)) throw new InvalidOperationException("Çek/senet numarası veya banka kodu boş.");
            int cekSenTip = type == TCekSenType.csMCEK ? 1 : type == TCekSenType.csBCEK ? 2 : type == TCekSenType.csMSEN ? 3 : 4;
            var key = ErpDatabase.NewKey("CS");
            ErpDatabase.Insert("TBLCEKSENDEK", ("SC_NO", SC_NO), ("FISNO", Fisno), ("CEKSENTIP", cekSenTip), ("SERI_NO", Seri), ("BANKAKODU", Banka_Kodu),
                ("VIRMANHES_KOD", VirmanHesapKodu), ("C_M", C_M), ("DEKTUTAR", Tutar), ("DEKDOVTUT", DovizTipi == 0 ? 0 : Tutar), ("DOVTIP", DovizTipi), ("DOVKUR", DovizKuru),
                ("DEKONTACIK", Aciklama), ("DEKPLASKODU", Plasiyer_Kodu), ("DEKPROJEKODU", Proje_Kodu), ("DEKREFKODU", ReferansKodu),
                ("DEKONT_TARIHI", Dekont_Tarihi), ("ISLEM_TARIHI", Islem_Tarihi), ("ENTEGREFKEY", key));
            ErpDatabase.Insert("TBLBNKHESTRA", ("ENTEGREFKEY", key), ("NETHESKODU", Banka_Kodu), ("BA", cekSenTip % 2 == 1 ? "B" : "A"), ("TUTAR", DovizTipi == 0 ? Tutar : Tutar * DovizKuru),
                ("DOVIZTIPI", DovizTipi), ("DOVIZTUTAR", DovizTipi == 0 ? 0 : Tutar), ("TARIH", Islem_Tarihi), ("BELGENO", Fisno), ("ACIKLAMA", Aciklama), ("HARTURU", 5), ("YEDEK15", null));
        }
    }

    public class Kasa
    {
        public string KsMas_Kod, IO, Tip, Kod, Fisno, Plasiyer_Kodu, Proje_Kodu, ReferansKodu, Aciklama, BankaAciklama, BankaYevmiyeAciklama;
        public double Tutar, DovizTut, Kur;
        public short DovizTipi;
        public DateTime Tarih, BankaEfektifTarih;
        public string Entegrefkey { get; internal set; }

        internal Kasa(Sirket sirket) { }

        public void Islem(TKasaIslem islem)
        {
            if (string.IsNullOrEmpty(KsMas_Kod) || string.IsNullOrEmpty(Kod)) throw new InvalidOperationException("Kasa veya banka kodu boş.");
            if (IO != "G" && IO != "C") throw new InvalidOperationException("Giriş/çıkış bilgisi geçersiz.");
            Entegrefkey = ErpDatabase.NewKey("KS");
            ErpDatabase.Insert("TBLKASA", ("KSMAS_KOD", KsMas_Kod), ("FISNO", Fisno), ("IO", IO), ("TIP", Tip), ("KOD", Kod), ("TUTAR", Tutar), ("DOVIZTIPI", DovizTipi),
                ("DOVIZTUT", DovizTut), ("KUR", Kur), ("ACIKLAMA", Aciklama), ("TARIH", Tarih), ("PLASIYER_KODU", Plasiyer_Kodu), ("PROJE_KODU", Proje_Kodu),
                ("REFKOD", ReferansKodu), ("ZAMAN", DateTime.Now.ToString("HH:mm:ss")), ("ENTEGREFKEY", Entegrefkey));
            ErpDatabase.Insert("TBLBNKHESTRA", ("ENTEGREFKEY", Entegrefkey), ("NETHESKODU", Kod), ("BA", IO == "G" ? "A" : "B"), ("TUTAR", Tutar), ("DOVIZTIPI", DovizTipi),
                ("DOVIZTUTAR", DovizTut), ("TARIH", BankaEfektifTarih), ("BELGENO", Fisno), ("ACIKLAMA", BankaAciklama), ("HARTURU", 4), ("YEDEK15", null));
            ErpDatabase.Insert("TBLMUHFIS", ("ENTEGREFKEY", Entegrefkey), ("FISNO", Fisno), ("SIRA", 1), ("ACIKLAMA", BankaYevmiyeAciklama), ("TUTAR", Tutar), ("TARIH", Tarih));
            ErpDatabase.Insert("TBLMUHAGEC", ("ENTEGREFKEY", Entegrefkey), ("ACIKLAMA", BankaYevmiyeAciklama), ("TUTAR", Tutar));
        }
    }

    public class FisAnaDetay
    {
        public TFisAnaDetayType BorcAlacak;
        public string HesapKodu, Aciklama, Aciklama2, RefKodu, ProjeKodu;
        public int DovizTipi;
        public double DovizTut, Tutar;
        public bool Dovizli;
        public DateTime EvrakTarihi;
    }

    public class FisAna
    {
        readonly List<FisAnaDetay> details = new List<FisAnaDetay>();
        public bool TransactSupport;
        public int AyKodu, YilKodu;
        public TFisType FisTip;
        public string ACIK1, ACIK2;
        public DateTime Tarih;
        public string Fisno { get; private set; }

        internal FisAna(Sirket sirket) { }

        public FisAnaDetay detayYeni()
        {
            var detay = new FisAnaDetay();
            details.Add(detay);
            return detay;
        }

        public int detaySayisi() => details.Count;

        public FisAnaDetay detayOku(int index) => details[index];

        public void kayitYeni()
        {
            var rows = ErpDatabase.Rows("TBLMUHFIS");
            if (details.Sum(d => d.BorcAlacak == TFisAnaDetayType.adtBorc ? d.Tutar : -d.Tutar) is double fark && Math.Abs(fark) > 0.005)
                throw new InvalidOperationException("Borç ve alacak toplamları eşit değil.");
            Fisno = (rows.Select(r => long.TryParse(ErpDatabase.Text(r["FISNO"]), out var n) ? n : 0).DefaultIfEmpty(0).Max() + 1).ToString("D15");
            int sira = rows.Select(r => Convert.ToInt32(r["SIRA"])).DefaultIfEmpty(0).Max();
            foreach (var d in details)
                ErpDatabase.Insert("TBLMUHFIS", ("FISNO", Fisno), ("SIRA", ++sira), ("HES_KOD", d.HesapKodu), ("BA", d.BorcAlacak == TFisAnaDetayType.adtAlacak ? "1" : "2"),
                    ("TUTAR", d.Tutar), ("DOVIZTIP", d.DovizTipi), ("DOVIZTUT", d.DovizTut), ("ACIKLAMA", d.Aciklama), ("ACIKLAMA2", d.Aciklama2), ("TARIH", Tarih),
                    ("REF_KOD", d.RefKodu), ("PROJE_KODU", d.ProjeKodu), ("KAYITTARIHI", DateTime.Now), ("GUID", null), ("ACIK1", ACIK1), ("ACIK2", ACIK2));
        }
    }
}
