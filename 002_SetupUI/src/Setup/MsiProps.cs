using System;
using SetupUI.Utils;
using WixSharp.UI;

namespace SetupUI.Setup
{
    /// <summary>
    /// Shared installer state. FillMsiInfo fills it and the UI reads it.
    /// </summary>
    public static class MsiProps
    {
        /// <summary>
        /// Gets or sets the msi product name that will be installed.
        /// </summary>
        public static string ProductName { get; set; }

        /// <summary>
        /// Gets or sets the name of the previously installed product.
        /// </summary>
        public static string InstalledProductName { get; set; }

        /// <summary>
        /// Gets or sets the installed date of the previous product.
        /// </summary>
        public static DateTime InstalledDate { get; set; }

        /// <summary>
        /// Gets or sets the path of the msi file that will be installed.
        /// </summary>
        public static string MsiFile { get; set; }

        /// <summary>
        /// Gets or sets the current version of the msi product that will be installed.
        /// </summary>
        public static Version CurrentVersion { get; set; }

        /// <summary>
        /// Gets or sets the previously installed version.
        /// </summary>
        public static Version InstalledVersion { get; set; }

        /// <summary>
        /// Gets or sets the log file path of the msi installation process.
        /// </summary>
        public static string LogPath { get; set; }

        #region enabled or not

        public static bool InitialCanInstall
        {
            get { return InstallationModes.HasFlag(MsiInstallationModes.Install); }
        }

        public static bool InitialCanUnInstall
        {
            get { return InstallationModes.HasFlag(MsiInstallationModes.Uninstall); }
        }

        public static bool InitialCanRepair
        {
            // Repair is offered only when the package is not an upgrade.
            get { return (!InitialCanUpgrade && InstallationModes.HasFlag(MsiInstallationModes.Reinstall)); }
        }

        public static MsiInstallationModes InstallationModes { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is upgrade.
        /// compare between CurrentVersion and InstalledVersion.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is upgrade; otherwise, <c>false</c>.
        /// </value>
        public static bool InitialCanUpgrade
        {
            // True only when a version is installed and the package version is strictly higher. An
            // equal or lower version gives false.
            get { return InstalledVersion != null && CurrentVersion > InstalledVersion; }
        }

        public static string PreviousInfo
        {
            get
            {
                // Turkish summary of the installed product, with the date formatted as
                // day.month.year.
                string previousInfo = String.Format("{0} - {1} ürünü {2} tarihinde kurulmuştur",
                                                                   InstalledProductName,
                                                                   InstalledVersion,
                                                                   InstalledDate.ToString("dd.MM.yyyy"));


                return previousInfo;
            }
        }

        #endregion

        /// <summary>
        /// sets initial variables
        /// </summary>
        public static void Initialize(string embeddedMsiName)
        {
            // The MSI is extracted to the temp folder first. ReInitialize reuses this path, so
            // Initialize must run before it.
            MsiFile = Helper.ExtractMsiFromResource(embeddedMsiName);
            new MsiParser(MsiFile).FillMsiInfo();
        }

        public static void ReInitialize()
        {
            // Re-reads the installed state so the offered modes match the current installation.
            new MsiParser(MsiFile).FillMsiInfo();

        }
    }
}
