/*
 * Runs SignatureSettings.MigrateSettings with the repository configured for the Oracle provider
 * and the default schema, then reads back this computer's rows. The constructor calls Dispose so
 * each test starts with no rows for the machine, and Dispose deletes them again afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Dorlevel.EFatura.DataObjects.Repository;
using EFaturaContracts;
using Oracle.DataAccess.Client;
using Xunit;

namespace Gui.Tests
{
    // The migration on the Oracle path, run against the PostgreSQL database that .ci/setup makes.
    public class SignatureSettingsTests : IDisposable
    {
        private const string Database = "Data Source=localhost:5432/dorlevel;User Id=dorlevel;Password=dorlevel";

        public SignatureSettingsTests()
        {
            using (var connection = new OracleConnection(Database))
            {
                connection.Open();
                // The script runs unchanged, so its tables are in the schema that Configure names
                // below.
                new OracleCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Repository", "Schema.sql")), connection).ExecuteNonQuery();
            }
            BaseRepository.Configure(Database, "DORLEVEL", ProviderType.Oracle);
            Dispose();
        }

        public void Dispose()
        {
            var repository = new EImzaRepository();
            // Rows are deleted one at a time by computer, company and branch code.
            foreach (var row in repository.GetAllByComputer(Environment.MachineName))
                repository.Delete(Environment.MachineName, row.SIRKET, row.ISLETME_KODU);
        }

        [Fact]
        public void MigrateSettings_WritesOneRowPerEntry_OnlyWhileTheComputerHasNone()
        {
            var info = new NRegistryInfo
            {
                EFaturaRegistryInfos = new List<NEFaturaRegistryInfo>
                {
                    new NEFaturaRegistryInfo { Label = "ABC_3", Test = true, SealUsage = true, LibraryPath = "/usr/lib/softhsm/libsofthsm2.so", Password = "5678", SlotId = 12, CertificateHandle = 2, PublicKeyHandle = 3, PrivateKeyHandle = 4, IntegratorUser = "user", IntegratorPassword = "gizli", IntegratorVersion = "1" },
                    new NEFaturaRegistryInfo { Label = "XYZ__x" },
                    new NEFaturaRegistryInfo { Label = "TEK" }
                }
            };
            SignatureSettings.MigrateSettings(info);

            var rows = new EImzaRepository().GetAllByComputer(Environment.MachineName).OrderBy(r => r.SIRKET).ToList();
            // Three entries give two rows: the entry without an underscore gets none, and "XYZ__x"
            // is stored as "XYZ_0"; sorting by company puts ABC first.
            Assert.Equal(new[] { "ABC_3", "XYZ_0" }, rows.Select(r => r.Label));
            var row = rows[0];
            Assert.Equal(new object[] { true, true, "/usr/lib/softhsm/libsofthsm2.so", 12, 2, 3, 4, "user", "1" },
                new object[] { row.TEST, row.SEAL_USAGE, row.SEAL_LIBRARY, row.SLOTID, row.CERTIFICATE_HANDLE, row.PUBLICKEY_HANDLE, row.PRIVATEKEY_HANDLE, row.INTEGRATOR_USER, row.INTEGRATOR_VERSION });
            // Passwords are stored encrypted, and NCipherUtility with AES turns them back into the
            // originals.
            Assert.NotEqual("5678", row.SEAL_PASSWORD);
            Assert.Equal(new[] { "5678", "gizli" }, new[] { NCipherUtility.Decrypt<AesManaged>(row.SEAL_PASSWORD), NCipherUtility.Decrypt<AesManaged>(row.INTEGRATOR_PASSWORD) });
            // The entry with no settings stores null passwords and slot 0.
            Assert.Equal(new object[] { null, null, 0 }, new object[] { rows[1].SEAL_PASSWORD, rows[1].INTEGRATOR_PASSWORD, rows[1].SLOTID });

            info.EFaturaRegistryInfos.Add(new NEFaturaRegistryInfo { Label = "DEF_1" });
            // A second run adds nothing, not even DEF_1, because the computer already has rows.
            SignatureSettings.MigrateSettings(info);
            Assert.Equal(2, new EImzaRepository().GetAllByComputer(Environment.MachineName).Count);
        }
    }
}
