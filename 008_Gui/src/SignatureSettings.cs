/*
 * Copies signature settings from registry data into database rows, once per computer. If the
 * database already returns settings for this computer, nothing is changed. Otherwise each registry
 * entry whose label yields a company and an entity number is mapped to a row and saved.
 */
namespace Gui
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Cryptography;
    using EFaturaContracts;
    using Dorlevel.EFatura.DataObjects;
    using Dorlevel.EFatura.DataObjects.Entity;

    public class SignatureSettings
    {
        public static void MigrateSettings(NRegistryInfo registryInfo)
        {
            if (registryInfo.EFaturaRegistryInfos == null)
                registryInfo.EFaturaRegistryInfos = new List<NEFaturaRegistryInfo>();

            int entity;
            string company;
            var settings = DbProvider.GetSignatureSettingsByComputer();
            // Any existing row makes the whole migration a no-op, so running it again adds no
            // rows.
            if (settings != null && settings.Count > 0)
                return;

            foreach (var registryInfoLine in registryInfo.EFaturaRegistryInfos)
            {
                // Labels are split on underscores with empty pieces dropped, so "ABC_12" and
                // "ABC__12" both give company "ABC" and entity 12, while a bare "ABC" is skipped.
                var labelParts = registryInfoLine.Label.Split("_".ToArray(), StringSplitOptions.RemoveEmptyEntries);
                if (labelParts.Length < 2) continue;
                // A non-numeric second part leaves entity at 0 rather than skipping the entry.
                int.TryParse(labelParts[1], out entity);
                company = labelParts[0];
                var tblImzaReg = MapRegistryToTable(registryInfoLine, company, entity);
                DbProvider.SaveEImzaReg(tblImzaReg);
            }
        }
        private static TBLEIMZAREG MapRegistryToTable(NEFaturaRegistryInfo registryInfo, string company, int entity)
        {
            var tblImzaReg = new TBLEIMZAREG();
            tblImzaReg.COMPUTERNAME = Environment.MachineName;
            tblImzaReg.SIRKET = company;
            // Convert.ToInt16 here and for the slot and handle values throws OverflowException
            // outside -32768..32767, which ends the migration with earlier rows already saved.
            tblImzaReg.ISLETME_KODU = Convert.ToInt16(entity);
            tblImzaReg.TEST = registryInfo.Test;
            tblImzaReg.SEAL_USAGE = registryInfo.SealUsage;
            tblImzaReg.SEAL_LIBRARY = registryInfo.LibraryPath;
            // An empty or missing password is stored as null; any other password is encrypted with
            // AES before saving.
            tblImzaReg.SEAL_PASSWORD = string.IsNullOrEmpty(registryInfo.Password) ? null : NCipherUtility.Encrypt<AesManaged>(registryInfo.Password);
            tblImzaReg.SLOTID = Convert.ToInt16(registryInfo.SlotId);
            tblImzaReg.CERTIFICATE_HANDLE = Convert.ToInt16(registryInfo.CertificateHandle);
            tblImzaReg.PUBLICKEY_HANDLE = Convert.ToInt16(registryInfo.PublicKeyHandle);
            tblImzaReg.PRIVATEKEY_HANDLE = Convert.ToInt16(registryInfo.PrivateKeyHandle);
            tblImzaReg.INTEGRATOR_USER = registryInfo.IntegratorUser;
            tblImzaReg.INTEGRATOR_PASSWORD = string.IsNullOrEmpty(registryInfo.IntegratorPassword) ? null : NCipherUtility.Encrypt<AesManaged>(registryInfo.IntegratorPassword);
            tblImzaReg.INTEGRATOR_VERSION = registryInfo.IntegratorVersion;
            return tblImzaReg;
        }
    }
}
