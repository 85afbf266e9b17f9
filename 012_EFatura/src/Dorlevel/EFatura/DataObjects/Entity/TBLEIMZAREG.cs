using Dorlevel.EFatura.DataObjects.Enums;

namespace Dorlevel.EFatura.DataObjects.Entity
{
    /// <summary>
    /// Signing and integrator settings of a computer for a company and branch, one row per usage type.
    /// </summary>
    public class TBLEIMZAREG
    {
        public string COMPUTERNAME { get; set; }

        public string SIRKET { get; set; }

        public short ISLETME_KODU { get; set; }

        public UsageType KULLANIM_YERI { get; set; }

        /// <summary>
        /// The usage type the row was read with; EImzaRepository.Save(entity, false) finds the row by it.
        /// </summary>
        public UsageType OldKullanimYeri { get; set; }

        public bool TEST { get; set; }

        public bool SEAL_USAGE { get; set; }

        public string SEAL_LIBRARY { get; set; }

        public string SEAL_PASSWORD { get; set; }

        public int? SLOTID { get; set; }

        public int? CERTIFICATE_HANDLE { get; set; }

        public int? PUBLICKEY_HANDLE { get; set; }

        public int? PRIVATEKEY_HANDLE { get; set; }

        public string INTEGRATOR_USER { get; set; }

        public string INTEGRATOR_PASSWORD { get; set; }

        public string INTEGRATOR_VERSION { get; set; }

        public short? INTEGRATOR_BRANCH { get; set; }

        public string INTEGRATOR_OLDDATA { get; set; }

        public string S_YEDEK1 { get; set; }

        /// <summary>
        /// "COMPANY_BRANCH", with "_USAGETYPE" added unless the row serves all usages.
        /// </summary>
        public string Label
        {
            get
            {
                return KULLANIM_YERI == UsageType.All
                    ? string.Format("{0}_{1}", SIRKET, ISLETME_KODU)
                    : string.Format("{0}_{1}_{2}", SIRKET, ISLETME_KODU, KULLANIM_YERI);
            }
        }
    }
}
