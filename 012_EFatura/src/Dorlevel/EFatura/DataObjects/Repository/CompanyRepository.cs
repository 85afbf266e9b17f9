using System;
using System.Collections.Generic;
using Dorlevel.EFatura.DataObjects.Entity;

namespace Dorlevel.EFatura.DataObjects.Repository
{
    /// <summary>
    /// The ERP's companies and their branches.
    /// </summary>
    public class CompanyRepository : BaseRepository
    {
        private const string SirketlerSql = "SELECT SIRKET, SIRKETYILI FROM {0}SIRKETLER30 ORDER BY SIRKET";
        private const string IsletmelerSql = "SELECT ISLETME_KODU, ADI FROM {0}TBLISLETMELER WHERE SIRKET={1}SIRKET ORDER BY ISLETME_KODU";

        public List<SIRKETLER30> GetSirketler30()
        {
            return Query(SirketlerSql, new Dictionary<string, object>(),
                f => new SIRKETLER30 { SIRKET = f("SIRKET") as string, SIRKETYILI = Convert.ToInt32(f("SIRKETYILI")) });
        }

        public List<TBLISLETMELER> GetIsletmeler(string sirket)
        {
            return Query(IsletmelerSql, new Dictionary<string, object> { { "SIRKET", sirket } },
                f => new TBLISLETMELER { ISLETME_KODU = Convert.ToInt16(f("ISLETME_KODU")), ADI = f("ADI") as string });
        }
    }
}
