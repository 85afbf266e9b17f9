/*
 * Replaces the whole registered users' table with a given list of users. Each user is written as a
 * tab-delimited line to a temp file with a unique name. The file is read back into a typed
 * DataTable, the table is emptied through Execute, and the rows are loaded with BulkCopy. The temp
 * file is deleted whether the load succeeds or fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using EFatura.Utility.LogoServiceObjects;

namespace Dorlevel.EFatura.DataObjects.Repository
{
    /// <summary>
    /// The registered users' list (TBLGIBKULLANICI), replaced as a whole.
    /// </summary>
    public class UserListRepository : BaseRepository
    {
        private const string Table = "TBLGIBKULLANICI";
        private const string DeleteSql = "DELETE FROM {0}" + Table;

        /// <summary>
        /// Writes the users to a tab-delimited file, loads the file into the emptied table in bulk and
        /// deletes it; gives the number of rows loaded as a message.
        /// </summary>
        public string CreateFileForBulkInsert(List<FatIrsUser> users)
        {
            // The GUID in the file name keeps concurrent calls from writing to the same file.
            string file = Path.Combine(Path.GetTempPath(), "gibusers_" + Guid.NewGuid().ToString("N") + ".txt");
            try
            {
                // The text fields pass through Clean so a value cannot split a line or a field;
                // RegisterTime uses the invariant sortable "s" format (yyyy-MM-ddTHH:mm:ss), which
                // the parse below reads back the same way on any locale.
                File.WriteAllLines(file, users.Select(u => string.Join("\t", u.Identifier, Clean(u.Alias), Clean(u.Title), Clean(u.Type),
                    u.RegisterTime.ToString("s", CultureInfo.InvariantCulture), (short)u.FatIrsUserType)), Encoding.UTF8);

                // The columns are filled by position from each line's six fields, in the order
                // they were written above.
                var rows = new DataTable();
                rows.Columns.Add("IDENTIFIER", typeof(string));
                rows.Columns.Add("ALIAS", typeof(string));
                rows.Columns.Add("TITLE", typeof(string));
                rows.Columns.Add("TYPE", typeof(string));
                rows.Columns.Add("REGISTERTIME", typeof(DateTime));
                rows.Columns.Add("BELGETIP", typeof(short));
                foreach (var line in File.ReadAllLines(file, Encoding.UTF8))
                {
                    var fields = line.Split('\t');
                    rows.Rows.Add(fields[0], fields[1], fields[2], fields[3], DateTime.Parse(fields[4], CultureInfo.InvariantCulture), short.Parse(fields[5]));
                }

                // The table is emptied only after every line has parsed, so a date or number that
                // fails to parse leaves the existing rows in place.
                Execute(DeleteSql, new Dictionary<string, object>());
                BulkCopy(Table, rows);
                return string.Format("{0} kullanıcı kaydedildi.", rows.Rows.Count);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Null becomes an empty string, and tabs and line breaks become spaces, because they would
        /// otherwise split a field or a line.
        /// </summary>
        private static string Clean(string value)
        {
            return (value ?? string.Empty).Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
        }
    }
}
