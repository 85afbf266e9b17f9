using System;
using System.Collections.Generic;
using NetOpenX.Rest.Client.Model.Enums;

namespace NetOpenX.Rest.Client.Model.NetOpenX
{
    /// <summary>
    /// Statement (dekont). The service gives the next Dekont_No of the series when it is left empty.
    /// </summary>
    public class StatementsHeader
    {
        public string Seri_No { get; set; }
        public int? Dekont_No { get; set; }
        public List<Statements> Kalemler { get; set; }
    }

    public class Statements
    {
        public JTDekontTip? DekontTip { get; set; }
        public string Kod { get; set; }
        public decimal? Miktar { get; set; }
        public string Aciklama1 { get; set; }
        public string B_A { get; set; }
        public string DovTL { get; set; }
        public DateTime? Tarih { get; set; }
        public string Plasiyer { get; set; }
        public string Proje_Kodu { get; set; }
        public decimal? Tutar { get; set; }
        public int? DEPO_KODU { get; set; }
    }
}
