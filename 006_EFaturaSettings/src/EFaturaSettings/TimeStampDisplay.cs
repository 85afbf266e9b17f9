/*
 * Plain data holder with eight auto-properties, seven strings and a short Isletme, for time-stamp
 * settings; it contains no logic.
 */
namespace EFaturaSettings
{
    public class TimeStampDisplay
    {
        public string IsletmelerdeOrtak { get; set; }
        public short Isletme { get; set; }
        public string IsletmeAdi { get; set; }
        public string Sirket { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public string ServiceUrl { get; set; }
        public string Id { get; set; }
    }
}
