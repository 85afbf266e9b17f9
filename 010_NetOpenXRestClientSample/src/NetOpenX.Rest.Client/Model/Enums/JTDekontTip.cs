/*
 * Two values, used as the nullable DekontTip of statement lines.
 */
namespace NetOpenX.Rest.Client.Model.Enums
{
    public enum JTDekontTip
    {
        BEN_ALACAKLI,
        CARI_ALACAKLI
    }
}
