// Stand-in for WixSharp's WixSharp.UI.MsiParser: opens the package read-only and reads its Property table.
// SetupUI reads the private field "db" by reflection, so the handle is kept under that name.
using System;
using WindowsInstaller;

namespace WixSharp.UI
{
    public class MsiParser
    {
        private readonly IntPtr db;

        public MsiParser(string msiFile)
        {
            Check(MsiInterop.MsiOpenDatabase(msiFile, IntPtr.Zero, out db));
        }

        public string GetProductName()
        {
            return GetProperty("ProductName");
        }

        public string GetProductVersion()
        {
            return GetProperty("ProductVersion");
        }

        internal string GetProductCode()
        {
            return GetProperty("ProductCode");
        }

        private string GetProperty(string name)
        {
            IntPtr view, record = IntPtr.Zero;
            Check(MsiInterop.MsiDatabaseOpenView(db, "SELECT `Value` FROM `Property` WHERE `Property` = '" + name + "'", out view));
            try
            {
                Check(MsiInterop.MsiViewExecute(view, IntPtr.Zero));
                if (MsiInterop.MsiViewFetch(view, ref record) != MsiError.Success)
                    return null;
                uint size = 2048;
                var value = new System.Text.StringBuilder((int)size);
                Check(MsiInterop.MsiRecordGetString(record, 1, value, ref size));
                return value.ToString();
            }
            finally
            {
                if (record != IntPtr.Zero)
                    MsiInterop.MsiCloseHandle(record);
                MsiInterop.MsiCloseHandle(view);
            }
        }

        private static void Check(MsiError result)
        {
            if (result != MsiError.Success)
                throw new Exception(result.ToString());
        }
    }
}
