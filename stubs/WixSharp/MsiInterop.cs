// Stand-in for WixSharp's WindowsInstaller.MsiInterop, MsiError and MsiInstallMessage: the msi.dll calls
// that SetupUI and the GenericSetup/MsiParser stand-ins make. Only Windows has msi.dll.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace WindowsInstaller
{
    /// <summary>
    /// Only seven codes are named here, so any other result prints as its bare number through
    /// ToString, where WixSharp's fuller MsiError would give a name.
    /// </summary>
    public enum MsiError : uint
    {
        Success = 0,
        MoreData = 234,
        NoMoreItems = 259,
        InstallUserExit = 1602,
        InstallFailure = 1603,
        UnknownProduct = 1605,
        SuccessRebootRequired = 3010
    }

    public enum MsiInstallMessage
    {
        FatalExit = 0x00000000,
        Error = 0x01000000,
        Warning = 0x02000000,
        User = 0x03000000,
        Info = 0x04000000
    }

    public static class MsiInterop
    {
        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        public static extern MsiError MsiOpenDatabase(string databasePath, IntPtr persist, out IntPtr database);

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        public static extern MsiError MsiDatabaseOpenView(IntPtr database, string query, out IntPtr view);

        [DllImport("msi.dll")]
        public static extern MsiError MsiViewExecute(IntPtr view, IntPtr record);

        [DllImport("msi.dll")]
        public static extern MsiError MsiViewFetch(IntPtr view, ref IntPtr record);

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        public static extern MsiError MsiRecordGetString(IntPtr record, uint field, StringBuilder value, ref uint valueSize);

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        public static extern MsiError MsiGetProductInfo(string product, string property, StringBuilder value, ref uint valueSize);

        [DllImport("msi.dll")]
        public static extern MsiError MsiCloseHandle(IntPtr handle);

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        public static extern MsiError MsiInstallProduct(string packagePath, string commandLine);

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        public static extern int MsiEnableLog(uint logMode, string logFile, uint logAttributes);

        [DllImport("msi.dll")]
        public static extern int MsiSetInternalUI(int uiLevel, IntPtr window);
    }
}
