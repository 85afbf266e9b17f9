/*
 * Models a mixed receipt with header fields on MixedReceiptsMain and its rows in Tahsilats; all
 * fields are nullable or references. DOVTIP sits on the header, while DovTutar and Kur sit on each
 * row.
 */
using System;
using System.Collections.Generic;

namespace NetOpenX.Rest.Client.Model.NetOpenX
{
    public class MixedReceiptsMain
    {
        public DateTime? IslemTarihi { get; set; }
        public string KasaKod { get; set; }
        public string BelgeNo { get; set; }
        public string CariKod { get; set; }
        public int? DOVTIP { get; set; }
        public List<MixedReceipts> Tahsilats { get; set; }
    }

    public class MixedReceipts
    {
        public string Aciklama { get; set; }
        public string SozKodu { get; set; }
        public decimal? Tutar { get; set; }
        public string PLA_KODU { get; set; }
        public string Referans_Kodu { get; set; }
        public int? TaksitSay { get; set; }
        public decimal? DovTutar { get; set; }
        public decimal? Kur { get; set; }
        public string Proje_Kodu { get; set; }
    }
}
