/*
 * Runs EImzaRepository, DbProvider and CompanyRepository against the database that
 * Database.Configure prepares. Each test instance gets its own computer name, so its rows never
 * mix with those of other tests or earlier runs. Row builds a full settings row for company ABC,
 * branch 3. The first test walks one computer's rows through update on save, a usage change, a
 * refused usage conflict, a password update, lookups and deletes. The other tests create their own
 * company keys and delete them in finally blocks.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using Dorlevel.EFatura.DataObjects;
using Dorlevel.EFatura.DataObjects.Entity;
using Dorlevel.EFatura.DataObjects.Enums;
using Dorlevel.EFatura.DataObjects.Repository;
using EFaturaContracts;
using Xunit;

namespace EFaturaLibs.Tests
{
    // Runs the Oracle path against the PostgreSQL database that .ci/setup makes, with the schema of Schema.sql.
    public class EImzaRepositoryTests
    {
        /// <summary>
        /// xUnit builds a new instance per test, so every test gets "PC" plus 12 new hex digits.
        /// </summary>
        private readonly string computer = "PC" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public EImzaRepositoryTests()
        {
            Database.Configure();
        }

        private TBLEIMZAREG Row(string user, UsageType usage)
        {
            return new TBLEIMZAREG
            {
                COMPUTERNAME = computer, SIRKET = "ABC", ISLETME_KODU = 3, KULLANIM_YERI = usage, TEST = true, SEAL_USAGE = true,
                SEAL_LIBRARY = "/usr/lib/softhsm/libsofthsm2.so", SEAL_PASSWORD = NCipherUtility.Encrypt<AesManaged>("5678"),
                SLOTID = 481481540, CERTIFICATE_HANDLE = 2, PUBLICKEY_HANDLE = 3, PRIVATEKEY_HANDLE = 4, INTEGRATOR_USER = user, INTEGRATOR_VERSION = "1"
            };
        }

        [Fact]
        public void EImzaRepository_SavesReadsChangesAndDeletesRows()
        {
            var repo = new EImzaRepository();
            repo.Save(Row("user1", UsageType.All));
            var changed = Row("user1", UsageType.All);
            changed.INTEGRATOR_VERSION = "2";
            // Saving a row with the same key again updates it: one row remains, with version 2.
            repo.Save(changed);

            var row = Assert.Single(repo.GetAllByComputer(computer));
            // The label joins company and branch as ABC_3 for usage All; INTEGRATOR_BRANCH is
            // never set, so it stays null.
            Assert.Equal(new object[] { "ABC_3", (short)3, true, true, 481481540, 2, 3, 4, "2", null },
                new object[] { row.Label, row.ISLETME_KODU, row.TEST, row.SEAL_USAGE, row.SLOTID, row.CERTIFICATE_HANDLE, row.PUBLICKEY_HANDLE, row.PRIVATEKEY_HANDLE, row.INTEGRATOR_VERSION, row.INTEGRATOR_BRANCH });
            Assert.Equal("5678", NCipherUtility.Decrypt<AesManaged>(row.SEAL_PASSWORD));

            // A row read before moves to its new usage type, unless another row already has that one.
            row.KULLANIM_YERI = UsageType.EFatura;
            // Saving the read row with false moves it to its new usage type, and the label gains
            // the _EFatura suffix.
            repo.Save(row, false);
            Assert.Equal("ABC_3_EFatura", Assert.Single(repo.GetAllByComputer(computer)).Label);
            repo.Save(Row("user2", UsageType.All));
            row.KULLANIM_YERI = UsageType.All;
            // Usage All is now held by user2's row, so moving back to it throws and leaves an
            // error message; the check after it shows both rows unchanged.
            Assert.Throws<InvalidOperationException>(() => repo.Save(row, false));
            Assert.False(string.IsNullOrEmpty(repo.ErrorMessage));
            Assert.Equal(new[] { "ABC_3", "ABC_3_EFatura" }, repo.GetAllByComputer(computer).Select(r => r.Label).OrderBy(l => l));

            repo.UpdateAllPasswords("user1", "yeni");
            // Only user1's row gets the new password. Usage All orders before EFatura, so user2's
            // All row gives null first.
            Assert.Equal(new[] { null, "yeni" }, repo.GetAllByComputer(computer).OrderBy(r => r.KULLANIM_YERI).Select(r => r.INTEGRATOR_PASSWORD));
            // The test expects a row for usage -1 and none for EDefter, which no row has.
            Assert.NotNull(repo.Get(computer, "ABC", 3, -1));
            Assert.Null(repo.Get(computer, "ABC", 3, (int)UsageType.EDefter));

            // Deleting with a usage type removes only that row; the overload without one removes
            // the rest of the branch.
            repo.Delete(computer, "ABC", 3, UsageType.EFatura);
            Assert.Equal("ABC_3", Assert.Single(repo.GetAllByComputer(computer)).Label);
            repo.Delete(computer, "ABC", (short)3);
            Assert.Empty(repo.GetAllByComputer(computer));
        }

        [Fact]
        public void DbProvider_KeepsTheRowsOfThisComputer()
        {
            var sirket = "T" + Guid.NewGuid().ToString("N").Substring(0, 12);
            try
            {
                // Saved under this machine's name, which is the name
                // GetSignatureSettingsByComputer is expected to read.
                DbProvider.SaveEImzaReg(new TBLEIMZAREG { COMPUTERNAME = Environment.MachineName, SIRKET = sirket, ISLETME_KODU = 1 });
                Assert.Contains(DbProvider.GetSignatureSettingsByComputer(), r => r.SIRKET == sirket);
            }
            finally
            {
                new EImzaRepository().Delete(Environment.MachineName, sirket, 1);
            }
        }

        [Fact]
        public void CompanyRepository_ListsCompaniesAndTheirBranches()
        {
            var sirket = "S" + Guid.NewGuid().ToString("N").Substring(0, 12);
            // Two statements in one command with a single value bound to every :P0; the branches
            // are inserted in reverse order on purpose.
            Database.Execute("INSERT INTO DORLEVEL.SIRKETLER30 VALUES (:P0, 2026); INSERT INTO DORLEVEL.TBLISLETMELER VALUES (:P0, 2, 'Şube'), (:P0, 1, 'Merkez')", sirket);
            try
            {
                var repo = new CompanyRepository();
                Assert.Contains(repo.GetSirketler30(), s => s.SIRKET == sirket && s.SIRKETYILI == 2026);
                // DisplayValue is code-name, and the list is expected ordered by branch code, not
                // by insertion.
                Assert.Equal(new[] { "1-Merkez", "2-Şube" }, repo.GetIsletmeler(sirket).Select(i => i.DisplayValue));
            }
            finally
            {
                Database.Execute("DELETE FROM DORLEVEL.TBLISLETMELER WHERE SIRKET = :P0; DELETE FROM DORLEVEL.SIRKETLER30 WHERE SIRKET = :P0", sirket);
            }
        }
    }
}
