/*
 * Wraps the WixSharp GenericSetup session for one MSI file. It copies the install, uninstall and
 * repair availability once, when constructed, and passes installer errors to SetupError
 * subscribers on the UI thread.
 */
using System;
using WixSharp.UI;
using WindowsInstaller;
using SetupUI.Utils;
using System.Windows;

namespace SetupUI.Setup
{
    public class ServiceSetup : GenericSetup
    {
        public bool InitialCanInstall { get; set; }
        public bool InitialCanUnInstall { get; set; }
        public bool InitialCanRepair { get; set; }

        public event EventHandler SetupError;

        public ServiceSetup(string msiFile, bool enableLoging = true):base(msiFile,enableLoging)
        {
            // These keep their constructor-time values even if the base CanInstall and the others
            // change later during setup.
            InitialCanInstall = CanInstall;
            InitialCanUnInstall = CanUnInstall;
            InitialCanRepair = CanRepair;

            SetupStarted += ServiceSetup_SetupStarted;
        }

        public override void OnError(string data, bool fatal, MsiInstallMessage? relatedMessageType = null)
        {
            // The event is raised through InUiThread so that WPF handlers can update controls.
            if (SetupError != null)
                InUiThread(() => SetupError(this, new ErrorEventArgs { ErrorDetail = data, IsFatal = fatal }));
        }

        public override void StartInstall(string parameters = null)
        {
            base.StartInstall(parameters);
        }

        void ServiceSetup_SetupStarted()
        {
        }
    }
}
