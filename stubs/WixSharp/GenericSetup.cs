// Stand-in for WixSharp's WixSharp.UI.GenericSetup: runs the package through msi.dll on a worker thread
// with the installer's own UI turned off, logs to a file beside the package, and reports the result
// through SetupComplete (on InUiThread) or OnError.
using System;
using System.IO;
using System.Text;
using System.Threading;
using WindowsInstaller;

namespace WixSharp.UI
{
    public class GenericSetup
    {
        private const int UiLevelNone = 2;
        private const uint LogAll = 0x3FFF;

        private readonly string _msiFile;

        public Action<Action> InUiThread = action => action();

        public event Action SetupStarted;
        public event Action SetupComplete;

        public GenericSetup(string msiFile, bool enableLoging = true)
        {
            _msiFile = msiFile;
            if (enableLoging)
                LogFile = Path.ChangeExtension(msiFile, ".log");
            uint size = 64;
            var installDate = new StringBuilder((int)size);
            IsCurrentlyInstalled = MsiInterop.MsiGetProductInfo(new MsiParser(msiFile).GetProductCode(), "InstallDate", installDate, ref size) == MsiError.Success;
            ErrorStatus = string.Empty;
        }

        public string LogFile { get; set; }
        public string ErrorStatus { get; set; }
        public bool IsCurrentlyInstalled { get; set; }

        public bool CanInstall { get { return !IsCurrentlyInstalled; } }
        public bool CanUnInstall { get { return IsCurrentlyInstalled; } }
        public bool CanRepair { get { return IsCurrentlyInstalled; } }

        public virtual void StartInstall(string parameters = null)
        {
            Run("ACTION=INSTALL " + parameters);
        }

        public virtual void StartUninstall(string parameters = null)
        {
            Run("REMOVE=ALL " + parameters);
        }

        public virtual void OnError(string data, bool fatal, MsiInstallMessage? relatedMessageType = null)
        {
        }

        private void Run(string commandLine)
        {
            if (SetupStarted != null)
                InUiThread(SetupStarted);
            new Thread(() =>
            {
                try
                {
                    // Only the built-in UI is turned off and no external UI handler is set, so
                    // installer messages and progress never reach OnError or any progress hook;
                    // WixSharp's GenericSetup passes them to its message and progress handlers.
                    MsiInterop.MsiSetInternalUI(UiLevelNone, IntPtr.Zero);
                    if (LogFile != null)
                        MsiInterop.MsiEnableLog(LogAll, LogFile, 0);
                    var result = MsiInterop.MsiInstallProduct(_msiFile, commandLine);
                    ErrorStatus = result == MsiError.SuccessRebootRequired ? MsiError.Success.ToString() : result.ToString();
                    if (ErrorStatus == MsiError.Success.ToString())
                        IsCurrentlyInstalled = !commandLine.StartsWith("REMOVE");
                }
                catch (Exception e)
                {
                    ErrorStatus = MsiError.InstallFailure.ToString();
                    OnError(e.Message, true);
                }
                if (SetupComplete != null)
                    InUiThread(SetupComplete);
            }) { IsBackground = true }.Start();
        }
    }
}
