/*
 * Setup wizard step for choosing online or offline installation. On entry it asks the licence
 * service which module is licensed, stores that model in the setup globals, then preselects and
 * locks the matching radio button, or unlocks both if the lookup throws. On moving next, the
 * choice switches the EFaturaWebService feature on or off.
 */
using SharpSetup.Base;
using SharpSetup.UI.Forms.Modern;
using System;
using EFaturaContracts.Enums;
using EFaturaContracts;
using Dorlevel.Framework.Service.Client;
using Dorlevel.Framework.SsoService.SsoContracts.Interfaces;
using Gui.Sso;
namespace Gui
{
    public partial class InstallationTypeStep : ModernActionStep
    {
        public InstallationTypeStep()
        {
            InitializeComponent();
        }

        private void InstallationTypeStep_MoveNext(object sender, ChangeStepEventArgs e)
        {
           
            // Only an explicit offline choice disables the feature; with neither button checked it
            // is still installed locally.
            MsiConnection.Instance.Features["EFaturaWebService"].State = !radioOffline.Checked ? FeatureState.Local : FeatureState.Disabled;
        }

        private void InstallationTypeStep_Entered(object sender, EventArgs e)
        {
            try
            {

                var value = Dorlevel.Framework.Service.Client.NWcfClientConnectBase<Dorlevel.Framework.SsoService.SsoContracts.Interfaces.ISsoServiceImpl, SsoClient>.Instance().GetEfLicenseModel(); ;
                 Globals.SetVariable<EFModel>("EFModel", value);
                // Only SaasEFatura counts as online; every other module, including SaasHttpEFatura
                // and the licence tiers, selects offline.
                if (value.EFModule.Equals(EFModule.SaasEFatura))
                {
                    radioOnline.Checked = true;
                    radioOffline.Checked = false;
                }
                else
                {
                    radioOnline.Checked = false;
                    radioOffline.Checked = true;
                }
                radioOnline.Enabled = false;
                radioOffline.Enabled = false;
            }
            catch (Exception)
            {
                radioOnline.Enabled = true;
                radioOffline.Enabled = true;
            }
        }
    }
}
