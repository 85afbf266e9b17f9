/*
 * DisplayValue joins code and name; for example, 3 and "Main" give "3-Main".
 */
namespace Dorlevel.EFatura.DataObjects.Entity
{
    public class TBLISLETMELER
    {
        public short ISLETME_KODU { get; set; }

        public string ADI { get; set; }

        public string DisplayValue
        {
            get { return string.Format("{0}-{1}", ISLETME_KODU, ADI); }
        }
    }
}
