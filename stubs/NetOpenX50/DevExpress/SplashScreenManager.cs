// Stand-in for DevExpress's SplashScreenManager (DevExpress is not served): only CloseForm, which the
// add-on calls to close a splash form that may be open.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraSplashScreen
{
    public static class SplashScreenManager
    {
        static Form splashForm;

        public static void CloseForm(bool throwExceptionIfAlreadyClosed)
        {
            if (splashForm == null || splashForm.IsDisposed)
            {
                if (throwExceptionIfAlreadyClosed) throw new InvalidOperationException("Splash form is not open.");
                return;
            }
            splashForm.Close();
            splashForm = null;
        }
    }
}
