/*
 * Reads companies and branches, and reads, inserts and flags e-invoice and e-despatch aliases,
 * through Query and Execute. The SQL is kept as templates. The two alias tables share one column
 * list, and CariTable fills in the table name from the entity type's name, so TBLEFATCARI and
 * TBLEIRSCARI use the same statements. GetCari maps alias rows through a factory, so both entity
 * types share one mapping.
 */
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
        /// <summary>
        /// {0} and {1} stay in the text passed to Query and Execute, and each {1}NAME marker has a
        /// dictionary key NAME.
        /// </summary>
        private const string SirketlerSql = "SELECT SIRKET, SIRKETYILI FROM {0}SIRKETLER30 ORDER BY SIRKET";
        private const string IsletmelerSql = "SELECT ISLETME_KODU, ADI FROM {0}TBLISLETMELER WHERE SIRKET={1}SIRKET ORDER BY ISLETME_KODU";

        private const string CariColumns = "IDENTIFIER, ALIAS, TITLE, EFATTYPE, TARIH, PROFILEID, AKTIF, C_YEDEK1";
        /// <summary>
        /// {2} is filled by CariTable; for example, CariTable&lt;TBLEIRSCARI&gt;(CariSql) reads
        /// FROM {0}TBLEIRSCARI.
        /// </summary>
        private const string CariSql = "SELECT " + CariColumns + " FROM {0}{2} WHERE IDENTIFIER={1}IDENTIFIER";
        private const string InsertCariSql = "INSERT INTO {0}{2} (" + CariColumns + ") VALUES ({1}IDENTIFIER, {1}ALIAS, {1}TITLE, {1}EFATTYPE, {1}TARIH, {1}PROFILEID, {1}AKTIF, {1}C_YEDEK1)";
        private const string UpdateCariAktifSql = "UPDATE {0}{2} SET AKTIF={1}AKTIF WHERE IDENTIFIER={1}IDENTIFIER AND ALIAS={1}ALIAS";

        public List<SIRKETLER30> GetSirketler30()
        {
            // SIRKET is read with as string, so a value that is not a string becomes null;
            // SIRKETYILI goes through Convert.ToInt32.
            return Query(SirketlerSql, new Dictionary<string, object>(),
                f => new SIRKETLER30 { SIRKET = f("SIRKET") as string, SIRKETYILI = Convert.ToInt32(f("SIRKETYILI")) });
        }

        public List<TBLISLETMELER> GetIsletmeler(string sirket)
        {
            return Query(IsletmelerSql, new Dictionary<string, object> { { "SIRKET", sirket } },
                f => new TBLISLETMELER { ISLETME_KODU = Convert.ToInt16(f("ISLETME_KODU")), ADI = f("ADI") as string });
        }

        /// <summary>
        /// The e-invoice aliases of the tax number.
        /// </summary>
        public List<TBLEFATCARI> GetTblEfatCari(string identifier)
        {
            return GetCari(CariTable<TBLEFATCARI>(CariSql), identifier, () => new TBLEFATCARI());
        }

        public List<TBLEIRSCARI> GetTblEIrsCari(string identifier)
        {
            return GetCari(CariTable<TBLEIRSCARI>(CariSql), identifier, () => new TBLEIRSCARI());
        }

        /// <summary>
        /// Inserts the alias into TBLEIRSCARI when it is a TBLEIRSCARI, else into TBLEFATCARI.
        /// </summary>
        public void Save(TBLEFATCARI cari)
        {
            // The check uses the object's runtime type, so a TBLEIRSCARI passed as a TBLEFATCARI
            // still goes to TBLEIRSCARI.
            Execute(cari is TBLEIRSCARI ? CariTable<TBLEIRSCARI>(InsertCariSql) : CariTable<TBLEFATCARI>(InsertCariSql), new Dictionary<string, object>
            {
                { "IDENTIFIER", cari.IDENTIFIER }, { "ALIAS", cari.ALIAS }, { "TITLE", cari.TITLE }, { "EFATTYPE", cari.EFATTYPE }, { "TARIH", cari.TARIH },
                { "PROFILEID", cari.PROFILEID }, { "AKTIF", cari.AKTIF }, { "C_YEDEK1", cari.C_YEDEK1 }
            });
        }

        public void UpdateEFatCariAktif(string identifier, string alias, string aktif)
        {
            // Only AKTIF of the exact identifier and alias pair changes. When no row matches,
            // nothing changes and no row is inserted.
            Execute(CariTable<TBLEFATCARI>(UpdateCariAktifSql), new Dictionary<string, object> { { "AKTIF", aktif }, { "IDENTIFIER", identifier }, { "ALIAS", alias } });
        }

        public void UpdateEIrsCariAktif(string identifier, string alias, string aktif)
        {
            Execute(CariTable<TBLEIRSCARI>(UpdateCariAktifSql), new Dictionary<string, object> { { "AKTIF", aktif }, { "IDENTIFIER", identifier }, { "ALIAS", alias } });
        }

        /// <summary>
        /// The SQL with {2} replaced by the entity's table, keeping {0} and {1} for the dialect.
        /// </summary>
        private static string CariTable<T>(string sql)
        {
            // Relies on typeof(T).Name matching the table name, so renaming an entity class
            // changes the table its statements reach.
            return sql.Replace("{2}", typeof(T).Name);
        }

        /// <summary>
        /// create lets the caller choose the concrete type while the mapping is written once; the
        /// constraint gives access to the shared columns.
        /// </summary>
        private List<T> GetCari<T>(string sql, string identifier, Func<T> create) where T : TBLEFATCARI
        {
            return Query(sql, new Dictionary<string, object> { { "IDENTIFIER", identifier } }, f =>
            {
                var cari = create();
                cari.IDENTIFIER = f("IDENTIFIER") as string;
                cari.ALIAS = f("ALIAS") as string;
                cari.TITLE = f("TITLE") as string;
                cari.EFATTYPE = f("EFATTYPE") as string;
                // Convert turns the date and profile columns into the entity's non-nullable
                // DateTime and short.
                cari.TARIH = Convert.ToDateTime(f("TARIH"));
                cari.PROFILEID = Convert.ToInt16(f("PROFILEID"));
                cari.AKTIF = f("AKTIF") as string;
                cari.C_YEDEK1 = f("C_YEDEK1") as string;
                return cari;
            });
        }
    }
}
