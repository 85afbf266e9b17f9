/*
 * Sets up shared state for the EFaturaSettings test collection, built once before its first test
 * and disposed after its last. The constructor starts the SSO service, records and overwrites the
 * registry values the program reads, builds a schema with company rows, and forces the
 * SignatureSettings static constructor while temporary EFatura registry entries exist. Dispose
 * undoes each step: it deletes rows by the generated company codes, restores every saved registry
 * value, stops the service and removes the program directory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Dorlevel.EFatura.DataObjects.Repository;
using EFaturaSettings;
using Microsoft.Win32;
using Oracle.DataAccess.Client;
using Xunit;
using static Tests.StandIn;

namespace EFaturaSettings.Tests
{
    /// <summary>
    /// Test classes marked with this collection name share one StandIns instance.
    /// </summary>
    [CollectionDefinition("EFaturaSettings")]
    public class EFaturaSettingsCollection : ICollectionFixture<StandIns>
    {
    }

    // Starts the SSO stand-in on a free local port, points the registry values the program reads at it
    // and at the PostgreSQL database of .ci/setup (reached through the Oracle path) with a database user,
    // and so a schema, of its own, makes that schema and two companies, and lets SignatureSettings copy
    // two registry settings into the table.
    public sealed class StandIns : IDisposable
    {
        /// <summary>
        /// Execute uses this string, and it is also written as the program's ConnectionString, so
        /// the tests and the program reach the same database.
        /// </summary>
        public const string Database = "Data Source=localhost:5432/dorlevel;User Id=dorlevel;Password=dorlevel";
        private const string DorlevelKey = @"Software\Dorlevel\9.0";
        private const string Schema = "EFATURASETTINGSTESTS";
        /// <summary>
        /// Each code is a letter plus the first 12 hex digits of a new GUID in upper case, 13
        /// characters in all, so rows from another run do not collide and Dispose deletes only this
        /// run's rows.
        /// </summary>
        public readonly string Company = "F" + Guid.NewGuid().ToString("N").Substring(0, 12).ToUpperInvariant();
        public readonly string OtherCompany = "G" + Guid.NewGuid().ToString("N").Substring(0, 12).ToUpperInvariant();
        public readonly string Branchless = "H" + Guid.NewGuid().ToString("N").Substring(0, 12).ToUpperInvariant();
        public readonly string Migrated = "M" + Guid.NewGuid().ToString("N").Substring(0, 12).ToUpperInvariant();
        public readonly string ProgramDirectory = Path.Combine(Path.GetTempPath(), "efaturasettings-" + Guid.NewGuid().ToString("N"));
        private readonly Process _sso;
        /// <summary>
        /// Maps "key|name" to the value found before Set overwrote it, or to null when there was
        /// none; Dispose deletes the value instead of restoring it when it finds null.
        /// </summary>
        private readonly Dictionary<string, object> _saved = new Dictionary<string, object>();

        public StandIns()
        {
            int port = FreePort();
            _sso = Start("SsoService.exe", "net.tcp://localhost:" + port + "/DorlevelSsoService");

            Directory.CreateDirectory(ProgramDirectory);
            Set(DorlevelKey, "Sso", "localhost:" + port + "/DorlevelSsoService");
            Set(DorlevelKey + @"\Ticari", "ProgramDizini", ProgramDirectory);
            Set(DorlevelKey + @"\Ticari", "ConnectionString", Database);
            Set(DorlevelKey + @"\Ticari", "DatabaseType", "ORACLE");
            Set(DorlevelKey + @"\Ticari", "DatabaseUser", Schema);

            // The script is rewritten so that its tables are built in this fixture's own schema,
            // the one written as DatabaseUser.
            Execute(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Repository", "Schema.sql")).Replace("DORLEVEL", Schema));
            // BindByName lets :A and :B appear in several rows with one binding each; Company and
            // OtherCompany get two branches each, and Branchless gets none.
            Execute("INSERT INTO " + Schema + ".SIRKETLER30 VALUES (:A, 2026), (:B, 2026), (:H, 2026); INSERT INTO " + Schema + ".TBLISLETMELER VALUES (:A, 1, 'Merkez'), (:A, 2, 'Şube'), (:B, 1, 'Merkez'), (:B, 2, 'Depo')",
                "A", Company, "B", OtherCompany, "H", Branchless);

            // The registry settings are copied only while this computer has no row.
            Execute("DELETE FROM " + Schema + ".TBLEIMZAREG WHERE COMPUTERNAME = :C", "C", Environment.MachineName);
            using (var efatura = Registry.LocalMachine.CreateSubKey(DorlevelKey + @"\Ticari\EFatura"))
            {
                // One label ends in an underscore and a digit, one has a longer underscore suffix,
                // and one has no underscore.
                foreach (var label in new[] { Migrated + "_7", Migrated + "X_x_EFatura", Migrated + "Y" })
                    using (var entry = efatura.CreateSubKey(label))
                    {
                        entry.SetValue("Label", label);
                        entry.SetValue("Test", "1");
                        entry.SetValue("Password", "1234");
                        entry.SetValue("IntegratorUser", "kullanici");
                        entry.SetValue("SlotId", "5");
                    }
            }
            try
            {
                // A static constructor runs at most once per AppDomain, so this call must come
                // after the registry values and the DELETE; the finally removes the EFatura key
                // even if the constructor throws.
                RuntimeHelpers.RunClassConstructor(typeof(SignatureSettings).TypeHandle);
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(DorlevelKey + @"\Ticari\EFatura", false);
            }
        }

        private void Set(string key, string name, string value)
        {
            using (var k = Registry.LocalMachine.CreateSubKey(key))
            {
                _saved[key + "|" + name] = k.GetValue(name);
                k.SetValue(name, value);
            }
        }

        /// <summary>
        /// Parameters come as name, value pairs; with an odd count the loop reads past the end and
        /// throws.
        /// </summary>
        public static void Execute(string sql, params string[] parameters)
        {
            using (var connection = new OracleConnection(Database))
            {
                connection.Open();
                var command = new OracleCommand(sql, connection) { BindByName = true };
                for (int i = 0; i < parameters.Length; i += 2)
                    command.Parameters.Add(new OracleParameter(parameters[i], parameters[i + 1]));
                command.ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            // For each company the signature and branch rows go before the company row; Migrated +
            // "X" is cleaned up as well.
            foreach (var company in new[] { Company, OtherCompany, Branchless, Migrated, Migrated + "X" })
                Execute(string.Format("DELETE FROM {0}.TBLEIMZAREG WHERE SIRKET = :S; DELETE FROM {0}.TBLISLETMELER WHERE SIRKET = :S; DELETE FROM {0}.SIRKETLER30 WHERE SIRKET = :S", Schema), "S", company);
            foreach (var saved in _saved)
            {
                var parts = saved.Key.Split('|');
                using (var key = Registry.LocalMachine.CreateSubKey(parts[0]))
                {
                    // Null means the value did not exist before Set, so it is removed; false stops
                    // a missing value from throwing.
                    if (saved.Value == null) key.DeleteValue(parts[1], false);
                    else key.SetValue(parts[1], saved.Value);
                }
            }
            if (!_sso.HasExited)
                _sso.Kill();
            _sso.Dispose();
            Directory.Delete(ProgramDirectory, true);
        }
    }
}
