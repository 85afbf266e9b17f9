/*
 * Models an invoice as ItemSlips holding Seri, an ItemSlipsHeader in FatUst and a list of
 * ItemSlipLines in Kalems. The header's Tip takes JTFaturaTip while TIPI takes the separate
 * JTFaturaTipi. Every field in all three classes is nullable or a reference, so any of them can be
 * left unset.
 */
using System;
using System.Collections.Generic;
using NetOpenX.Rest.Client.Model.Enums;

namespace NetOpenX.Rest.Client.Model.NetOpenX
{
    /// <summary>
    /// Invoice: header and lines. The service gives BelgeNo (series and a running number) when it is
    /// left empty, and fills the totals from the lines.
    /// </summary>
    public class ItemSlips
    {
        public string Seri { get; set; }
        /// <summary>
        /// A nullable bool, so null here is distinct from false.
        /// </summary>
        public bool? EPostaGonderilsin { get; set; }
        public ItemSlipsHeader FatUst { get; set; }
        public List<ItemSlipLines> Kalems { get; set; }
    }

    public class ItemSlipsHeader
    {
        /// <summary>
        /// Nullable, unlike ItemSlipsParam.DocumentType, so a header can leave the type unset.
        /// </summary>
        public JTFaturaTip? Tip { get; set; }
        public string BelgeNo { get; set; }
        public string CariKod { get; set; }
        public DateTime? Tarih { get; set; }
        public DateTime? SIPARIS_TEST { get; set; }
        public JTFaturaTipi? TIPI { get; set; }
        public string KOD1 { get; set; }
        public string PLA_KODU { get; set; }
        public string Proje_Kodu { get; set; }
        public bool? KDV_DAHILMI { get; set; }
        public decimal? AraToplam { get; set; }
        public decimal? KdvTutari { get; set; }
        public decimal? GenelToplam { get; set; }
    }

    public class ItemSlipLines
    {
        public string StokKodu { get; set; }
        public int? DEPO_KODU { get; set; }
        public decimal? STra_GCMIK { get; set; }
        public string ProjeKodu { get; set; }
        public decimal? STra_NF { get; set; }
        public decimal? STra_BF { get; set; }
    }
}
