/*
 * Static helpers that each create a new EFaturaRepository and run one or a few statements. They
 * write a log entry stamped with local time and update envelope status and update time by ZARFID.
 * They look up a document key by UUID and check that a branch exists, and they set the reply
 * envelope reference. They also replace a user's integrator list by delete then insert, and read
 * tax office e-archive rows over a date range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorlevel.EFatura.DataObjects.Entity;
using Dorlevel.EFatura.DataObjects.Utility;
using EFatura.Enums;

namespace Dorlevel.EFatura.DataObjects.Repository
{
    /// <summary>
    /// The e-invoice service clients' log, envelope statuses and lists.
    /// </summary>
    public class EFaturaRepository : BaseRepository
    {
        private const string InsertLogSql = "INSERT INTO {0}TBLEFATLOG (TARIH, BELGETIP, MESAJ) VALUES ({1}TARIH, {1}BELGETIP, {1}MESAJ)";
        private const string UpdateZarfDurumSql = "UPDATE {0}TBLEFATZARF SET DURUM={1}DURUM, DURUMACIKLAMA={1}DURUMACIKLAMA WHERE ZARFID={1}ZARFID";
        private const string UpdateZarfGuncellemeTarihiSql = "UPDATE {0}TBLEFATZARF SET GUNCELLEMETARIHI={1}TARIH WHERE ZARFID={1}ZARFID";
        private const string InvoiceByUuidSql = "SELECT INCKEYNO FROM {0}TBLEFATURA WHERE UUID={1}UUID";
        private const string BranchSql = "SELECT ISLETME_KODU FROM {0}TBLISLETMELER WHERE ISLETME_KODU={1}ISLETME_KODU";
        private const string UpdateYanitRefZarfIdSql = "UPDATE {0}TBLEFATURA SET YANITREFZARFID={1}YANITREFZARFID WHERE UUID={1}UUID";
        private const string DeleteEntegEFatSql = "DELETE FROM {0}TBLENTEGEFAT WHERE USERID={1}USERID";
        private const string InsertEntegEFatSql = "INSERT INTO {0}TBLENTEGEFAT (ZARFID, UUID, USERID) VALUES ({1}ZARFID, {1}UUID, {1}USERID)";
        private const string IvdSql = "SELECT SUBE_KODU, GIB_FATIRS_NO, TARIH, UNVAN, VKNTCKN, TESISATNO, VERGIDAHILTUTAR, VERGITUTAR, ODENECEKTUTAR, PARABIRIMI, GONDERIMSEKLI, KAYITTARIHI, KAYITYAPANKUL"
            + " FROM {0}TBLEARSIVIVD WHERE SUBE_KODU={1}SUBE_KODU AND TARIH>={1}BASLANGIC AND TARIH<{1}BITIS";

        public static void InsertLog(string message, LogEDocType docType)
        {
            // DateTime.Now is this machine's local time. BELGETIP stores the enum as a short.
            new EFaturaRepository().Execute(InsertLogSql, new Dictionary<string, object> { { "TARIH", DateTime.Now }, { "BELGETIP", (short)docType }, { "MESAJ", message } });
        }

        public static void UpdateZarfDurum(string durum, string aciklama, string zarfId)
        {
            // Every envelope with the ZARFID is updated; when none matches, nothing happens.
            new EFaturaRepository().Execute(UpdateZarfDurumSql, new Dictionary<string, object> { { "DURUM", durum }, { "DURUMACIKLAMA", aciklama }, { "ZARFID", zarfId } });
        }

        public static void UpdateZarfGuncellemeTarihi(string zarfId)
        {
            // The parameter is named TARIH while the column is GUNCELLEMETARIHI; the {1}TARIH
            // marker in the SQL ties them together.
            new EFaturaRepository().Execute(UpdateZarfGuncellemeTarihiSql, new Dictionary<string, object> { { "TARIH", DateTime.Now }, { "ZARFID", zarfId } });
        }

        /// <summary>
        /// Whether a document has the UUID (an envelope sent with sendInvoice is named by its invoice's UUID).
        /// </summary>
        public static bool GetInvoiceWithSameUuid(string uuid)
        {
            // -1 is the not-found value from GetEFaturaInckeyNo, so true means at least one
            // document has the UUID.
            return GetEFaturaInckeyNo(uuid).InckeyNo != -1;
        }

        public static GetEFaturaInckeyNoDbResult GetEFaturaInckeyNo(string uuid)
        {
            var keys = new EFaturaRepository().Query(InvoiceByUuidSql, new Dictionary<string, object> { { "UUID", uuid } }, f => Convert.ToInt32(f("INCKEYNO")));
            // When several documents share the UUID, the first row's key is used; an unknown UUID
            // gives InckeyNo -1.
            return new GetEFaturaInckeyNoDbResult { InckeyNo = keys.Any() ? keys.First() : -1 };
        }

        public static bool BranchExists(short branchCode)
        {
            // Selects the code itself and only checks whether any row came back.
            return new EFaturaRepository().Query(BranchSql, new Dictionary<string, object> { { "ISLETME_KODU", branchCode } }, f => f("ISLETME_KODU")).Any();
        }

        public static void UpdateYanitRefZarfId(string yanitRefZarfId, string invoiceUuid)
        {
            new EFaturaRepository().Execute(UpdateYanitRefZarfIdSql, new Dictionary<string, object> { { "YANITREFZARFID", yanitRefZarfId }, { "UUID", invoiceUuid } });
        }

        /// <summary>
        /// Replaces the user's list with the given rows.
        /// </summary>
        public static void UpdateEntegEFat(List<TBLENTEGEFAT> rows, int userId)
        {
            var repository = new EFaturaRepository();
            // The delete uses userId, but each insert writes row.USERID as given. An empty rows
            // list leaves the user with no rows.
            repository.Execute(DeleteEntegEFatSql, new Dictionary<string, object> { { "USERID", userId } });
            foreach (var row in rows)
                repository.Execute(InsertEntegEFatSql, new Dictionary<string, object> { { "ZARFID", row.ZARFID }, { "UUID", row.UUID }, { "USERID", row.USERID } });
        }

        /// <summary>
        /// The branch's rows dated from beginDate's day to endDate's day.
        /// </summary>
        public static List<TBLEARSIVIVD> GetIVDEArchiveDocs(DateTime beginDate, DateTime endDate, int branch)
        {
            // The end bound is exclusive and one day past endDate's date, so any time on endDate
            // counts. For example, day D at 15:00 to day E at 09:00 gives D 00:00 <= TARIH < (E+1)
            // 00:00.
            return new EFaturaRepository().Query(IvdSql, new Dictionary<string, object> { { "SUBE_KODU", (short)branch }, { "BASLANGIC", beginDate.Date }, { "BITIS", endDate.Date.AddDays(1) } },
                f => new TBLEARSIVIVD
                {
                    SUBE_KODU = Convert.ToInt16(f("SUBE_KODU")), GIB_FATIRS_NO = f("GIB_FATIRS_NO") as string, TARIH = Convert.ToDateTime(f("TARIH")),
                    UNVAN = f("UNVAN") as string, VKNTCKN = f("VKNTCKN") as string, TESISATNO = f("TESISATNO") as string,
                    VERGIDAHILTUTAR = Convert.ToDecimal(f("VERGIDAHILTUTAR")), VERGITUTAR = Convert.ToDecimal(f("VERGITUTAR")), ODENECEKTUTAR = Convert.ToDecimal(f("ODENECEKTUTAR")),
                    PARABIRIMI = f("PARABIRIMI") as string, GONDERIMSEKLI = Convert.ToInt16(f("GONDERIMSEKLI")), KAYITTARIHI = Convert.ToDateTime(f("KAYITTARIHI")),
                    KAYITYAPANKUL = f("KAYITYAPANKUL") as string
                });
        }
    }
}
