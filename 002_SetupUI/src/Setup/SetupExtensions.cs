/*
 * Reads MSI data for the setup UI. Small helpers wrap Windows Installer view and record handles.
 * MsiParser extensions read the package's UpgradeCode through the parser's private database
 * handle, enumerate the installed products related by that code, and write their version, name and
 * date into the static MsiProps. FillMsiInfo then derives MsiProps.InstallationModes from the
 * installed and package versions.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using SetupUI.Utils;
using WindowsInstaller;
using WixSharp.UI;

namespace SetupUI.Setup
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public static class SetupExtensions
    {
        /// <summary>
        /// Opens and executes a query on a database handle; a non-Success result from either call
        /// throws through Invoke.
        /// </summary>
        public static IntPtr View(this IntPtr db, string sql)
        {
            IntPtr view = IntPtr.Zero;
            Invoke(() => MsiInterop.MsiDatabaseOpenView(db, sql, out view));
            Invoke(() => MsiInterop.MsiViewExecute(view, IntPtr.Zero));
            return view;
        }

        /// <summary>
        /// Fetches the next row. IntPtr.Zero marks the end of the result set, and any other failure
        /// throws with the error name.
        /// </summary>
        public static IntPtr NextRecord(this IntPtr view)
        {
            IntPtr record = IntPtr.Zero;
            var res = MsiInterop.MsiViewFetch(view, ref record);
            if (res == MsiError.NoMoreItems)
                return IntPtr.Zero;

            if (res != MsiError.Success)
                throw new Exception(res.ToString());

            return record;
        }

        public static string GetString(this IntPtr record, uint fieldIndex)
        {
            // The buffer holds 2048 characters, and valueSize is passed by reference as the buffer
            // size going in and the length written coming out.
            uint valueSize = 2048;
            StringBuilder builder = new StringBuilder((int)valueSize);
            Invoke(() => MsiInterop.MsiRecordGetString(record, fieldIndex, builder, ref valueSize));

            return builder.ToString();
        }

        /// <summary>
        /// Runs a Windows Installer call and turns any result other than Success into an Exception
        /// that carries the error name.
        /// </summary>
        public static void Invoke(Func<MsiError> action)
        {
            var res = action.Invoke();
            if (res != MsiError.Success)
                throw new Exception(res.ToString());
        }

        public static string GetUpgradeCode(this MsiParser parser)
        {
            // MsiParser keeps its database handle in a non-public field named db, which is read
            // here by reflection.
            var db = (IntPtr) Helper.GetInstanceField(parser.GetType(), parser, "db");
            var query = "SELECT `Value` FROM `Property` WHERE `Property` = 'UpgradeCode'";
            // Takes field 1 of the first row only. With no UpgradeCode row, NextRecord returns
            // IntPtr.Zero, and that is handed to GetString.
            return db.View(query).NextRecord().GetString(1);
        }

        public static void FillMsiInfo(this MsiParser parser)
        {
            // Clears earlier results first, so that a ReInitialize after an uninstall keeps no
            // stale values when no related product is found.
            MsiProps.InstalledVersion = null;
            MsiProps.InstalledProductName = null;
            MsiProps.InstalledDate = DateTime.MinValue;
            parser.ExtractRelatedProducts();
            Version curVer;
            Version.TryParse(parser.GetProductVersion(), out curVer);
            MsiProps.CurrentVersion = curVer;
            MsiProps.ProductName = parser.GetProductName();

            if (MsiProps.InitialCanUpgrade)
                MsiProps.InstallationModes = MsiInstallationModes.Uninstall | MsiInstallationModes.Upgrade;

            if (MsiProps.InstalledVersion == null)
                MsiProps.InstallationModes = MsiInstallationModes.Install;

            if (MsiProps.InitialCanUpgrade || MsiProps.InstalledVersion == null)
                return;
            MsiProps.InstallationModes = MsiInstallationModes.Reinstall | MsiInstallationModes.Uninstall;
        }

        public static void ExtractRelatedProducts(this MsiParser parser)
        {
            var index = 0;

            var upgradeCode = parser.GetUpgradeCode();

            // 39 characters hold a braced product-code GUID plus its terminator.
            const int MAX_PROPERTY_SIZE = 39;
            uint propertySize = 100;
            StringBuilder productCode = new StringBuilder(MAX_PROPERTY_SIZE);

            // A return of 0 means a related product was found at this index, and the loop stops at
            // the first nonzero result. Each product found overwrites the MsiProps values, so the
            // last one enumerated wins.
            while (NativeMethods.MsiEnumRelatedProducts(upgradeCode, 0, index++, productCode) == 0)
            {
                propertySize = 100;
                var version = new StringBuilder((int)propertySize);
                const string VERSION = "Version";

                if (MsiInterop.MsiGetProductInfo(productCode.ToString(), VERSION, version, ref propertySize) == 0)
                {
                    // Version comes back as a packed decimal integer. For example, 16908291 is
                    // 0x01020003, which gives major 1, minor 2 and revision 3, so Version 1.2.3.0.
                    uint verAsInt = uint.Parse(version.ToString());
                    uint major = (verAsInt & 0xFF000000) >> 24;
                    uint minor = (verAsInt & 0x00FF0000) >> 16;
                    uint revision = verAsInt & 0x0000FFFF;
                    MsiProps.InstalledVersion = new Version(((int)major), (int)minor, (int)revision, 0);
                }

                //get name of the product
                uint productNameSize = 512;
                StringBuilder productName = new StringBuilder((int)productNameSize);
                if (MsiInterop.MsiGetProductInfo(productCode.ToString(), "ProductName", productName, ref productNameSize) == 0)
                    MsiProps.InstalledProductName = productName.ToString();


                //get install date of the product
                uint installDateSize = 512;
                StringBuilder installDate = new StringBuilder((int)installDateSize);
                if (MsiInterop.MsiGetProductInfo(productCode.ToString(), "InstallDate", installDate, ref installDateSize) == 0)
                    MsiProps.InstalledDate = DateTime.ParseExact(installDate.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture);

            }
        }
    }
}
