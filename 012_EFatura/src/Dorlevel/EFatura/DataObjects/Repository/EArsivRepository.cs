/*
 * Writes to two e-archive tables with parameterized statements. One stores a signed zip against an
 * invoice key, and the other adds a row to the tax office list.
 * EFaturaRepository.GetIVDEArchiveDocs reads back the rows written here.
 */
using System.Collections.Generic;

namespace Dorlevel.EFatura.DataObjects.Repository
{
    /// <summary>
    /// E-archive invoices (TBLEARSIV) and the tax office's e-archive list (TBLEARSIVIVD).
    /// </summary>
    public class EArsivRepository : BaseRepository
    {
        private const string UpdateSignedXmlSql = "UPDATE {0}TBLEARSIV SET IMZALIXML={1}IMZALIXML WHERE INCKEYNO={1}INCKEYNO";
        private const string InsertIvdSql = "INSERT INTO {0}TBLEARSIVIVD (SUBE_KODU, GIB_FATIRS_NO, TARIH, UNVAN, VKNTCKN, TESISATNO, VERGIDAHILTUTAR, VERGITUTAR, ODENECEKTUTAR, PARABIRIMI, GONDERIMSEKLI, KAYITTARIHI, KAYITYAPANKUL)"
            + " VALUES ({1}SUBE_KODU, {1}GIB_FATIRS_NO, {1}TARIH, {1}UNVAN, {1}VKNTCKN, {1}TESISATNO, {1}VERGIDAHILTUTAR, {1}VERGITUTAR, {1}ODENECEKTUTAR, {1}PARABIRIMI, {1}GONDERIMSEKLI, {1}KAYITTARIHI, {1}KAYITYAPANKUL)";

        /// <summary>
        /// Keeps the signed zip of the e-archive invoice.
        /// </summary>
        public void UpdateSignedXml(int inckeyNo, byte[] signedZip)
        {
            // The zip bytes go in as a parameter value. When no row has the key, nothing is
            // updated.
            Execute(UpdateSignedXmlSql, new Dictionary<string, object> { { "IMZALIXML", signedZip }, { "INCKEYNO", inckeyNo } });
        }

        public void InsertIVDEArsiv(TBLEARSIVIVD row)
        {
            // Each key matches a {1} marker in InsertIvdSql, so a column added to the SQL needs a
            // key here as well.
            Execute(InsertIvdSql, new Dictionary<string, object>
            {
                { "SUBE_KODU", row.SUBE_KODU }, { "GIB_FATIRS_NO", row.GIB_FATIRS_NO }, { "TARIH", row.TARIH }, { "UNVAN", row.UNVAN }, { "VKNTCKN", row.VKNTCKN },
                { "TESISATNO", row.TESISATNO }, { "VERGIDAHILTUTAR", row.VERGIDAHILTUTAR }, { "VERGITUTAR", row.VERGITUTAR }, { "ODENECEKTUTAR", row.ODENECEKTUTAR },
                { "PARABIRIMI", row.PARABIRIMI }, { "GONDERIMSEKLI", row.GONDERIMSEKLI }, { "KAYITTARIHI", row.KAYITTARIHI }, { "KAYITYAPANKUL", row.KAYITYAPANKUL }
            });
        }
    }
}
