/*
 * Supplies RadMessageBox button captions from the application's resources for the seven ids Abort,
 * Cancel, Ignore, No, OK, Retry and Yes. Any other id falls back to the base provider's text.
 */
using Telerik.WinControls;

namespace EFaturaSettings
{
    public class CustomRadMessageLocalizationProvider : RadMessageLocalizationProvider
    {
        /// <summary>
        /// The switch matches ids exactly, case included, so an id that differs only in case falls
        /// to the base provider.
        /// </summary>
        public override string GetLocalizedString(string id)
        {
            switch (id)
            {
                case "Abort":
                    return EFaturaSettings.Properties.Resources.MsgBoxAbort;

                case "Cancel":
                    return EFaturaSettings.Properties.Resources.MsgBoxCancel;

                case "Ignore":
                    return EFaturaSettings.Properties.Resources.MsgBoxIgnore;

                case "No":
                    return EFaturaSettings.Properties.Resources.MsgBoxNO;

                case "OK":
                    return EFaturaSettings.Properties.Resources.MsgBoxOK;

                case "Retry":
                    return EFaturaSettings.Properties.Resources.MsgBoxRetry;

                case "Yes":
                    return EFaturaSettings.Properties.Resources.MsgBoxYes;

                default:
                    return base.GetLocalizedString(id);
            }
        }
    }
}
