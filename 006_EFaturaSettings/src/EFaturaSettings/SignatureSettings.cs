/*
 * Sets up repository access from registry info and returns stored signature records by key. The
 * static constructor runs once, before the first use of any static member. It configures the
 * repository and, if the repository returns no records for an empty computer name, copies registry
 * entries into it. The getters then read record lists by fixed keys or by computer name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using EFaturaContracts;
using EFaturaContracts.Result;
using Dorlevel.EFatura.DataObjects.Entity;
using Dorlevel.EFatura.DataObjects.Repository;

namespace EFaturaSettings
{
    public class SignatureSettings
    {
        static SignatureSettings()
        {
            Configure();
        }

        static void Configure()
        {
            var registryInfo = new NRegistryInfo();
            var result = NRegistry.GetTemelsetInfo();
            // If no info is returned, a default NRegistryInfo is used.
            if (result != null) {
                registryInfo = result.RegistryInfo;
            }

            // A DatabaseType of "MSSQL", in any letter case, selects the MsSql provider with an
            // empty user; every other type selects Oracle and passes DatabaseUser.
            BaseRepository.Configure(registryInfo.ConnectionString,
                registryInfo.DatabaseType.Equals("MSSQL", StringComparison.InvariantCultureIgnoreCase) ? "" : registryInfo.DatabaseUser,
                registryInfo.DatabaseType.Equals("MSSQL", StringComparison.InvariantCultureIgnoreCase) ? ProviderType.MsSql : ProviderType.Oracle);

            MigrateSettings(registryInfo);
        }

        static void MigrateSettings(NRegistryInfo registryInfo)
        {
            if (registryInfo.EFaturaRegistryInfos == null) registryInfo.EFaturaRegistryInfos = new List<NEFaturaRegistryInfo>();

            //Migrate data from registry to database
            var repo = new EImzaRepository();
            var branchCode = 0;

            var records = repo.GetAllByComputer("");
            // Migration runs only while the repository returns no records for the empty computer
            // name, so once rows exist it is skipped on later starts.
            if (records != null && records.Count != 0) return;

            foreach (var efaturaRegistryInfo in registryInfo.EFaturaRegistryInfos) {
                // Labels are split on "_" with empty parts dropped: "ABC_12" gives company "ABC"
                // and branch 12. A label with fewer than two parts is skipped, and a second part
                // that is not numeric gives branch 0.
                var splitted = efaturaRegistryInfo.Label.Split("_".ToArray(), StringSplitOptions.RemoveEmptyEntries);
                if (splitted.Length < 2) continue;

                int.TryParse(splitted[1], out branchCode);
                var company = splitted[0];

                var signatureSettings = MapRegistryToTable(efaturaRegistryInfo, company, branchCode);

                repo.Save(signatureSettings);
            }
        }

        static TBLEIMZAREG MapRegistryToTable(NEFaturaRegistryInfo registryInfo, string company, int entity)
        {
            // ISLETME_KODU goes through Convert.ToInt16, which throws for values outside -32768 to
            // 32767. Non-empty passwords are stored encrypted with AesManaged and empty ones as
            // null. Every row is tagged with this machine's name.
            var signatureSettings = new TBLEIMZAREG
            {
                COMPUTERNAME = Environment.MachineName,
                SIRKET = company,
                ISLETME_KODU = Convert.ToInt16(entity),
                TEST = registryInfo.Test,

                SEAL_USAGE = registryInfo.SealUsage,
                SEAL_LIBRARY = registryInfo.LibraryPath,
                SEAL_PASSWORD = string.IsNullOrEmpty(registryInfo.Password) ? null : NCipherUtility.Encrypt<AesManaged>(registryInfo.Password),
                SLOTID = registryInfo.SlotId,
                CERTIFICATE_HANDLE = registryInfo.CertificateHandle,
                PUBLICKEY_HANDLE = registryInfo.PublicKeyHandle,
                PRIVATEKEY_HANDLE = registryInfo.PrivateKeyHandle,

                INTEGRATOR_USER = registryInfo.IntegratorUser,
                INTEGRATOR_PASSWORD = string.IsNullOrEmpty(registryInfo.IntegratorPassword) ? null : NCipherUtility.Encrypt<AesManaged>(registryInfo.IntegratorPassword),
                INTEGRATOR_VERSION = registryInfo.IntegratorVersion
            };

            return signatureSettings;
        }

        public static List<TBLEIMZAREG> GetEImzaRegList()
        {
            var repo = new EImzaRepository();
            // A local session reads the records stored under the empty computer name. A remote
            // session from a different computer reads that computer's records and falls back to
            // the empty-name records when it has none.
            if (!Helpers.IsRemoteSession())
                return repo.GetAllByComputer("");

            var remoteComputer = Helpers.GetComputerName();
            if (remoteComputer.Equals(Environment.MachineName, StringComparison.InvariantCultureIgnoreCase))
                return repo.GetAllByComputer("");

            var result = repo.GetAllByComputer(remoteComputer);
            return result.Any() ? result : repo.GetAllByComputer("");
        }

        public static TBLEIMZAREG GetTimeStampSettings()
        {
            var repo = new EImzaRepository();
            // Reads the single record whose key arguments are "TIMESTAMPSERVER" twice and -1
            // twice.
            return repo.Get("TIMESTAMPSERVER", "TIMESTAMPSERVER", -1, -1);
        }

        public static List<TBLEIMZAREG> GetAllTimeStampSettings()
        {
            var repo = new EImzaRepository();
            return repo.GetAllByComputer("TIMESTAMPSERVER");
        }


        public static List<TBLEIMZAREG> GetEArchiveRegList()
        {
            var repo = new EImzaRepository();
            return repo.GetAllByComputer("EARCHIVESETTINGS");
        }

        public static List<TBLEIMZAREG> GetEMustRegList()
        {
            var repo = new EImzaRepository();
            return repo.GetAllByComputer("EMUSTSETTINGS");
        }

        public static List<TBLEIMZAREG> GetReconRegList()
        {
            var repo = new EImzaRepository();
            return repo.GetAllByComputer("ERECONCILIATIONSETTINGS");
        }

        /// <summary>
        /// The body is empty, but calling it triggers the static constructor, so configuration and
        /// migration happen at the point of the call.
        /// </summary>
        public static void Initialize()
        {
        }
    }
}
