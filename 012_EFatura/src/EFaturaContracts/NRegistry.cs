/*
 * Finds the ERP's registry settings and returns them inside a result object. GetTemelsetInfo tries
 * each version key in turn and hands the first one found to Read. Read copies the top-level values
 * and walks the EFatura subkeys. Flag and Number turn raw registry values, which may be strings or
 * DWORDs, into bool and nullable int without throwing. Any exception, such as denied registry
 * access, comes back as an Error result carrying its message instead of propagating.
 */
using System;
using System.Collections.Generic;
using EFaturaContracts.Result;
using Microsoft.Win32;

namespace EFaturaContracts
{
    /// <summary>
    /// Reads the ERP's settings from HKLM\Software\Dorlevel\{9.0|8.0|7.0}\Ticari (the first version
    /// key that exists, 32-bit view): ProgramDizini, ConnectionString, DatabaseType, DatabaseUser, and
    /// one subkey of EFatura per company and branch, whose Label value is "COMPANY_BRANCH".
    /// </summary>
    public static class NRegistry
    {
        /// <summary>
        /// Tried in this order, so a machine with both 9.0 and 8.0 keys reads 9.0.
        /// </summary>
        private static readonly string[] Versions = { "9.0", "8.0", "7.0" };

        public static TemelSetInfo GetTemelsetInfo()
        {
            try
            {
                var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                foreach (var version in Versions)
                {
                    using (var key = hklm.OpenSubKey(@"Software\Dorlevel\" + version + @"\Ticari"))
                    {
                        // A missing version key just moves on to the next one; disposing a null
                        // key in the using block is harmless.
                        if (key == null) continue;
                        // Returning inside the loop stops at the first key found, even if that key
                        // lacks the EFatura subkey or some values.
                        return new TemelSetInfo { ResultCode = ResultCodes.Success, RegistryInfo = Read(key) };
                    }
                }
                // Reached only when none of the three version keys exists.
                return new TemelSetInfo { ResultCode = ResultCodes.Error, ResultMessage = "Program kayıt defteri bilgileri bulunamadı." };
            }
            catch (Exception ex)
            {
                return new TemelSetInfo { ResultCode = ResultCodes.Error, ResultMessage = ex.Message };
            }
        }

        private static NRegistryInfo Read(RegistryKey key)
        {
            // Missing values stay null, except DatabaseType, which becomes empty so callers can
            // compare it without a null check; "as string" also gives null for a value stored as a
            // DWORD.
            var info = new NRegistryInfo
            {
                ProgramDirectory = key.GetValue("ProgramDizini") as string,
                ConnectionString = key.GetValue("ConnectionString") as string,
                DatabaseType = key.GetValue("DatabaseType") as string ?? string.Empty,
                DatabaseUser = key.GetValue("DatabaseUser") as string,
                EFaturaRegistryInfos = new List<NEFaturaRegistryInfo>()
            };
            using (var efatura = key.OpenSubKey("EFatura"))
            {
                // With no EFatura subkey the read still succeeds, with an empty list rather than a
                // null one.
                if (efatura == null) return info;
                foreach (var name in efatura.GetSubKeyNames())
                {
                    // If a listed subkey cannot be opened, entry is null and the exception from
                    // GetValue reaches GetTemelsetInfo's catch, turning the whole read into an
                    // Error.
                    using (var entry = efatura.OpenSubKey(name))
                    {
                        info.EFaturaRegistryInfos.Add(new NEFaturaRegistryInfo
                        {
                            Label = entry.GetValue("Label") as string,
                            Test = Flag(entry.GetValue("Test")),
                            SealUsage = Flag(entry.GetValue("SealUsage")),
                            LibraryPath = entry.GetValue("LibraryPath") as string,
                            Password = entry.GetValue("Password") as string,
                            SlotId = Number(entry.GetValue("SlotId")),
                            CertificateHandle = Number(entry.GetValue("CertificateHandle")),
                            PublicKeyHandle = Number(entry.GetValue("PublicKeyHandle")),
                            PrivateKeyHandle = Number(entry.GetValue("PrivateKeyHandle")),
                            IntegratorUser = entry.GetValue("IntegratorUser") as string,
                            IntegratorPassword = entry.GetValue("IntegratorPassword") as string,
                            IntegratorVersion = entry.GetValue("IntegratorVersion") as string
                        });
                    }
                }
            }
            return info;
        }

        private static bool Flag(object value)
        {
            // Only a missing value, "0" or "false" in any casing gives false; every other value is
            // true. For example, DWORD 1 becomes "1" and so true, while the string "False" gives
            // false.
            return value != null && Convert.ToString(value) != "0" && !"false".Equals(Convert.ToString(value), StringComparison.OrdinalIgnoreCase);
        }

        private static int? Number(object value)
        {
            int number;
            // Accepts a DWORD or a numeric string; unparsable text such as "abc", or a string
            // beyond int range such as "3000000000", gives null instead of an exception.
            return value != null && int.TryParse(Convert.ToString(value), out number) ? number : (int?)null;
        }
    }

    /// <summary>
    /// On Error, RegistryInfo stays null and only ResultMessage explains why.
    /// </summary>
    public class TemelSetInfo : BaseResult
    {
        public NRegistryInfo RegistryInfo { get; set; }
    }

    public class NRegistryInfo
    {
        public string ProgramDirectory { get; set; }

        public string ConnectionString { get; set; }

        /// <summary>"MSSQL" for SQL Server; any other value means Oracle.</summary>
        public string DatabaseType { get; set; }

        public string DatabaseUser { get; set; }

        /// <summary>
        /// Never null when built by Read, though it may be empty.
        /// </summary>
        public List<NEFaturaRegistryInfo> EFaturaRegistryInfos { get; set; }
    }

    public class NEFaturaRegistryInfo
    {
        public string Label { get; set; }

        public bool Test { get; set; }

        public bool SealUsage { get; set; }

        public string LibraryPath { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Null when the value is absent or not an integer, and likewise for the three handles
        /// below.
        /// </summary>
        public int? SlotId { get; set; }

        public int? CertificateHandle { get; set; }

        public int? PublicKeyHandle { get; set; }

        public int? PrivateKeyHandle { get; set; }

        public string IntegratorUser { get; set; }

        public string IntegratorPassword { get; set; }

        public string IntegratorVersion { get; set; }
    }
}
