/*
 * Splits a card into CariTemelBilgi (ARPsPrimInfo) and CariEkBilgi (ARPsSuppInfo), each a flat set
 * of fields. No field in either part is a non-nullable value type, so every field can be left
 * null.
 */
using System;

namespace NetOpenX.Rest.Client.Model.NetOpenX
{
    /// <summary>
    /// Customer account card. Values left null are not sent, so a PUT changes only what it sets.
    /// </summary>
    public class ARPs
    {
        public ARPsPrimInfo CariTemelBilgi { get; set; }
        public ARPsSuppInfo CariEkBilgi { get; set; }
    }

    public class ARPsPrimInfo
    {
        public string CARI_KOD { get; set; }
        public string CARI_ISIM { get; set; }
        public string CARI_TIP { get; set; }
        public int? Sube_Kodu { get; set; }
        public string ACIK1 { get; set; }
        public string ACIK2 { get; set; }
        public string ACIK3 { get; set; }
        public string CARI_ADRES { get; set; }
        public string CARI_IL { get; set; }
        public string CARI_ILCE { get; set; }
        public string CARI_TEL { get; set; }
        public string EMAIL { get; set; }
        public string WEB { get; set; }
        public DateTime? CM_RAP_TARIH { get; set; }
    }

    public class ARPsSuppInfo
    {
        /// <summary>
        /// Separate from ARPsPrimInfo.CARI_KOD; these classes never copy one into the other, so
        /// setting one leaves the other null.
        /// </summary>
        public string CARI_KOD { get; set; }
        public string TcKimlikNo { get; set; }
        public decimal? Kull1N { get; set; }
        public string Kull1S { get; set; }
        public string S_Yedek1 { get; set; }
    }
}
