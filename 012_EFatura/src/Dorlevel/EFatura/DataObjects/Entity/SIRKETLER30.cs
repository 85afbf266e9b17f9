/*
 * A company row, as read by CompanyRepository.GetSirketler30.
 */
namespace Dorlevel.EFatura.DataObjects.Entity
{
    public class SIRKETLER30
    {
        public string SIRKET { get; set; }

        public int SIRKETYILI { get; set; }
    }
}
