/*
 * Groups KasaKod, BelgeNo, CariKod and IslemTarihi; an unset IslemTarihi is DateTime.MinValue
 * rather than absent.
 */
using System;

namespace NetOpenX.Rest.Client.Model.Custom
{
    public class MixedReceiptsMainParam
    {
        public string KasaKod { get; set; }
        public string BelgeNo { get; set; }
        public string CariKod { get; set; }
        public DateTime IslemTarihi { get; set; }
    }
}
