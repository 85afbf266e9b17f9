// Stand-in for DevExpress's SplashScreenManager (DevExpress is not served): only CloseForm, which the
// add-on calls to close a splash form that may be open.
using System;

namespace DevExpress.XtraSplashScreen
{
    public static class SplashScreenManager
    {
        // Nothing here shows a splash form, so none is ever open to close.
        public static void CloseForm(bool throwExceptionIfAlreadyClosed)
        {
            if (throwExceptionIfAlreadyClosed) throw new InvalidOperationException("Splash form is not open.");
        }
    }
}
