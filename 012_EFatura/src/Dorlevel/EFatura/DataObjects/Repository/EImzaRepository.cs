/*
 * Builds the main TBLEIMZAREG statements from one Columns list, so select, insert and update name
 * the same columns in the same order; Map turns each row back into an entity. Rows are addressed
 * by computer name, company, branch and usage type. Key fills the first three and turns an empty
 * computer name into this machine's name. Save tries an update keyed on the usage type the entity
 * was read with and falls back to an insert. It then records the new usage type as the old one, so
 * a later Save updates the same row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorlevel.EFatura.DataObjects.Entity;
using Dorlevel.EFatura.DataObjects.Enums;

namespace Dorlevel.EFatura.DataObjects.Repository
{
    /// <summary>
    /// TBLEIMZAREG rows, keyed by computer, company, branch and usage type.
    /// </summary>
    public class EImzaRepository : BaseRepository
    {
        /// <summary>
        /// Order matters: UpdateSql skips the first three, which form the key, and sets the rest,
        /// including KULLANIM_YERI. A key column added or moved in front would break that split.
        /// </summary>
        private static readonly string[] Columns =
        {
            "COMPUTERNAME", "SIRKET", "ISLETME_KODU", "KULLANIM_YERI", "TEST", "SEAL_USAGE", "SEAL_LIBRARY", "SEAL_PASSWORD",
            "SLOTID", "CERTIFICATE_HANDLE", "PUBLICKEY_HANDLE", "PRIVATEKEY_HANDLE", "INTEGRATOR_USER", "INTEGRATOR_PASSWORD",
            "INTEGRATOR_VERSION", "INTEGRATOR_BRANCH", "INTEGRATOR_OLDDATA", "S_YEDEK1"
        };

        private static readonly string SelectSql = "SELECT " + string.Join(",", Columns) + " FROM {0}TBLEIMZAREG WHERE COMPUTERNAME={1}COMPUTERNAME";
        /// <summary>
        /// Every column becomes a {1}NAME marker, for example VALUES
        /// ({1}COMPUTERNAME,{1}SIRKET,...), so the parameter dictionary needs a key for each
        /// column.
        /// </summary>
        private static readonly string InsertSql = "INSERT INTO {0}TBLEIMZAREG (" + string.Join(",", Columns) + ") VALUES (" + string.Join(",", Columns.Select(c => "{1}" + c)) + ")";
        /// <summary>
        /// KULLANIM_YERI is set to the new value while the match uses OLD_KULLANIM_YERI; this is
        /// how a changed usage type moves the row.
        /// </summary>
        private static readonly string UpdateSql = "UPDATE {0}TBLEIMZAREG SET " + string.Join(",", Columns.Skip(3).Select(c => c + "={1}" + c))
            + " WHERE COMPUTERNAME={1}COMPUTERNAME AND SIRKET={1}SIRKET AND ISLETME_KODU={1}ISLETME_KODU AND KULLANIM_YERI={1}OLD_KULLANIM_YERI";
        private const string DeleteSql = "DELETE FROM {0}TBLEIMZAREG WHERE COMPUTERNAME={1}COMPUTERNAME AND SIRKET={1}SIRKET AND ISLETME_KODU={1}ISLETME_KODU";
        /// <summary>
        /// There is no computer or company condition, so rows of other computers and companies with
        /// this integrator user change too.
        /// </summary>
        private const string UpdatePasswordsSql = "UPDATE {0}TBLEIMZAREG SET INTEGRATOR_PASSWORD={1}INTEGRATOR_PASSWORD WHERE INTEGRATOR_USER={1}INTEGRATOR_USER";

        /// <summary>
        /// An empty computer name means this computer.
        /// </summary>
        public List<TBLEIMZAREG> GetAllByComputer(string computerName)
        {
            return Query(SelectSql, Key(computerName), Map);
        }

        /// <summary>
        /// A negative usage type matches every usage type.
        /// </summary>
        public TBLEIMZAREG Get(string computerName, string sirket, int isletmeKodu, int kullanimYeri)
        {
            // isletmeKodu is narrowed by Convert.ToInt16 in Key, which throws OverflowException
            // outside -32768 to 32767.
            var parameters = Key(computerName, sirket, isletmeKodu);
            var sql = SelectSql + " AND SIRKET={1}SIRKET AND ISLETME_KODU={1}ISLETME_KODU";
            // For example, -1 returns the first row for the company and branch whatever its usage
            // type, while 2 returns only the EFatura row.
            if (kullanimYeri >= 0)
            {
                sql += " AND KULLANIM_YERI={1}KULLANIM_YERI";
                parameters["KULLANIM_YERI"] = Convert.ToInt16(kullanimYeri);
            }
            // null when no row matches.
            return Query(sql, parameters, Map).FirstOrDefault();
        }

        /// <summary>
        /// Updates the row when it is there and inserts it otherwise. A new row (isNew) is looked up
        /// under its usage type; a row read before is looked up under the usage type it was read with,
        /// so a changed usage type moves it, unless another row already has that usage type.
        /// </summary>
        public void Save(TBLEIMZAREG entity, bool isNew = true)
        {
            // Cleared first, so a successful save leaves no message from an earlier failure.
            ErrorMessage = null;
            // For a new entity the old and new usage types are equal, so the conflict check is
            // skipped and the update looks under the entity's own usage type.
            var oldKullanimYeri = isNew ? entity.KULLANIM_YERI : entity.OldKullanimYeri;
            // For example, a row read as EDefter and changed to EFatura fails here when an EFatura
            // row already exists for the same computer, company and branch. When none exists, the
            // update below moves the row.
            if (oldKullanimYeri != entity.KULLANIM_YERI && Get(entity.COMPUTERNAME, entity.SIRKET, entity.ISLETME_KODU, (int)entity.KULLANIM_YERI) != null)
            {
                ErrorMessage = string.Format("{0} için {1} kullanım yerine ait ayar zaten var.", entity.Label, entity.KULLANIM_YERI);
                throw new InvalidOperationException(ErrorMessage);
            }

            // Booleans go in as 0 or 1 shorts and the enum as its short value. The same dictionary
            // serves the update and, without OLD_KULLANIM_YERI, the insert.
            var parameters = new Dictionary<string, object>
            {
                { "COMPUTERNAME", entity.COMPUTERNAME },
                { "SIRKET", entity.SIRKET },
                { "ISLETME_KODU", entity.ISLETME_KODU },
                { "KULLANIM_YERI", (short)entity.KULLANIM_YERI },
                { "TEST", (short)(entity.TEST ? 1 : 0) },
                { "SEAL_USAGE", (short)(entity.SEAL_USAGE ? 1 : 0) },
                { "SEAL_LIBRARY", entity.SEAL_LIBRARY },
                { "SEAL_PASSWORD", entity.SEAL_PASSWORD },
                { "SLOTID", entity.SLOTID },
                { "CERTIFICATE_HANDLE", entity.CERTIFICATE_HANDLE },
                { "PUBLICKEY_HANDLE", entity.PUBLICKEY_HANDLE },
                { "PRIVATEKEY_HANDLE", entity.PRIVATEKEY_HANDLE },
                { "INTEGRATOR_USER", entity.INTEGRATOR_USER },
                { "INTEGRATOR_PASSWORD", entity.INTEGRATOR_PASSWORD },
                { "INTEGRATOR_VERSION", entity.INTEGRATOR_VERSION },
                { "INTEGRATOR_BRANCH", entity.INTEGRATOR_BRANCH },
                { "INTEGRATOR_OLDDATA", entity.INTEGRATOR_OLDDATA },
                { "S_YEDEK1", entity.S_YEDEK1 },
                { "OLD_KULLANIM_YERI", (short)oldKullanimYeri }
            };
            // A zero from the update means no row had the old usage type, as on the first save of
            // a row; the row is then inserted under its new usage type.
            if (Execute(UpdateSql, parameters) == 0)
            {
                // InsertSql has no marker for the old usage type, so the key is removed first.
                parameters.Remove("OLD_KULLANIM_YERI");
                Execute(InsertSql, parameters);
            }
            // A later Save(entity, false) then finds the row under its current usage type.
            entity.OldKullanimYeri = entity.KULLANIM_YERI;
        }

        /// <summary>
        /// Deletes the rows of every usage type.
        /// </summary>
        public void Delete(string computerName, string sirket, int isletmeKodu)
        {
            Execute(DeleteSql, Key(computerName, sirket, isletmeKodu));
        }

        public void Delete(string computerName, string sirket, short isletmeKodu, UsageType kullanimYeri)
        {
            var parameters = Key(computerName, sirket, isletmeKodu);
            parameters["KULLANIM_YERI"] = (short)kullanimYeri;
            // The usage type condition is appended to DeleteSql, so only that usage type's row is
            // deleted.
            Execute(DeleteSql + " AND KULLANIM_YERI={1}KULLANIM_YERI", parameters);
        }

        /// <summary>
        /// Sets the integrator password of every row of the integrator user.
        /// </summary>
        public void UpdateAllPasswords(string integratorUser, string encryptedPassword)
        {
            Execute(UpdatePasswordsSql, new Dictionary<string, object> { { "INTEGRATOR_PASSWORD", encryptedPassword }, { "INTEGRATOR_USER", integratorUser } });
        }

        private static Dictionary<string, object> Key(string computerName)
        {
            // Null and empty both mean Environment.MachineName.
            return new Dictionary<string, object> { { "COMPUTERNAME", string.IsNullOrEmpty(computerName) ? Environment.MachineName : computerName } };
        }

        private static Dictionary<string, object> Key(string computerName, string sirket, int isletmeKodu)
        {
            var parameters = Key(computerName);
            parameters["SIRKET"] = sirket;
            parameters["ISLETME_KODU"] = Convert.ToInt16(isletmeKodu);
            return parameters;
        }

        private static TBLEIMZAREG Map(Func<string, object> field)
        {
            // Read once and used for both properties, so an entity fresh from the database updates
            // under its own usage type. A stored number outside 0-2 still casts, giving an unnamed
            // UsageType.
            var kullanimYeri = (UsageType)Convert.ToInt16(field("KULLANIM_YERI"));
            return new TBLEIMZAREG
            {
                COMPUTERNAME = field("COMPUTERNAME") as string,
                SIRKET = field("SIRKET") as string,
                ISLETME_KODU = Convert.ToInt16(field("ISLETME_KODU")),
                KULLANIM_YERI = kullanimYeri,
                OldKullanimYeri = kullanimYeri,
                TEST = Convert.ToBoolean(field("TEST")),
                SEAL_USAGE = Convert.ToBoolean(field("SEAL_USAGE")),
                SEAL_LIBRARY = field("SEAL_LIBRARY") as string,
                SEAL_PASSWORD = field("SEAL_PASSWORD") as string,
                SLOTID = ToInt(field("SLOTID")),
                CERTIFICATE_HANDLE = ToInt(field("CERTIFICATE_HANDLE")),
                PUBLICKEY_HANDLE = ToInt(field("PUBLICKEY_HANDLE")),
                PRIVATEKEY_HANDLE = ToInt(field("PRIVATEKEY_HANDLE")),
                INTEGRATOR_USER = field("INTEGRATOR_USER") as string,
                INTEGRATOR_PASSWORD = field("INTEGRATOR_PASSWORD") as string,
                INTEGRATOR_VERSION = field("INTEGRATOR_VERSION") as string,
                INTEGRATOR_BRANCH = field("INTEGRATOR_BRANCH") == null ? (short?)null : Convert.ToInt16(field("INTEGRATOR_BRANCH")),
                INTEGRATOR_OLDDATA = field("INTEGRATOR_OLDDATA") as string,
                S_YEDEK1 = field("S_YEDEK1") as string
            };
        }

        private static int? ToInt(object value)
        {
            // Null stays null rather than becoming 0, which is what Convert.ToInt32 returns for a
            // null object.
            return value == null ? (int?)null : Convert.ToInt32(value);
        }
    }
}
