/*
 * Checks settings rules through the repository and through shown forms, using the StandIns fixture
 * of the EFaturaSettings collection for company names and a database. Forms are driven with the
 * statically imported Ui helpers. Show opens a form, Get finds a control by name, Pick, Type and
 * Click act on controls, and Dialogs returns the texts of dialogs raised during an action. Tests
 * that create rows for this machine delete them in a finally block. The last test runs the
 * connection dialog through a handler and reads back what the form stores.
 */
using System;
using System.Data.Common;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using Dorlevel.EFatura.DataObjects.Entity;
using Dorlevel.EFatura.DataObjects.Enums;
using Dorlevel.EFatura.DataObjects.Repository;
using EFaturaContracts;
using EFaturaSettings.Properties;
using Telerik.WinControls.UI;
using Xunit;
using static EFaturaSettings.Tests.Ui;

namespace EFaturaSettings.Tests
{
    // The rules the jobs rest on: the registry migration's label parsing, the usage types, the copy checks
    // and the connection change of the web-service settings.
    [Collection("EFaturaSettings")]
    public class RuleTests
    {
        private readonly StandIns _standIns;

        public RuleTests(StandIns standIns)
        {
            _standIns = standIns;
        }

        [Fact]
        public void Migration_TakesCompanyAndBranchFromTheLabel_AndSkipsLabelsWithoutBranch()
        {
            // Only rows whose company starts with the fixture's Migrated prefix, ordered by
            // company, so the labels come in a fixed order.
            var rows = new EImzaRepository().GetAllByComputer(Environment.MachineName).Where(r => r.SIRKET.StartsWith(_standIns.Migrated)).OrderBy(r => r.SIRKET).ToList();
            // The migration is expected to have produced exactly these two rows; a label without a
            // branch gives none.
            Assert.Equal(new[] { _standIns.Migrated + "_7", _standIns.Migrated + "X_0" }, rows.Select(r => r.Label));
            Assert.All(rows, r => Assert.Equal(new object[] { true, 5, "kullanici", "1234" },
                new object[] { r.TEST, r.SLOTID, r.INTEGRATOR_USER, NCipherUtility.Decrypt<AesManaged>(r.SEAL_PASSWORD) }));
        }

        [Fact]
        public void UsageTypes_FollowTheListOrder_AndAnUsageTakenByAnotherRowIsRefused()
        {
            var repo = new EImzaRepository();
            foreach (var usage in new[] { UsageType.All, UsageType.EFatura })
                repo.Save(new TBLEIMZAREG { COMPUTERNAME = Environment.MachineName, SIRKET = _standIns.Company, ISLETME_KODU = 2, KULLANIM_YERI = usage, INTEGRATOR_VERSION = usage.ToString() });
            try
            {
                using (var form = Show(new ExistingSettingsForm()))
                {
                    var usages = Get<RadDropDownList>(form, "ddlUsageType");
                    Assert.Equal(new[] { Resources.UsageTypeAll, Resources.UsageTypeEDefter, Resources.UsageTypeEFatura },
                        new[] { UsageType.All, UsageType.EDefter, UsageType.EFatura }.Select(u => usages.Items[(int)u].Text));
                    var settings = Get<RadDropDownList>(form, "ddlSettings");
                    Pick(settings, _standIns.Company + "_2_EFatura");
                    // Picking the EFatura row selects that usage by index.
                    Assert.Equal((int)UsageType.EFatura, usages.SelectedIndex);

                    Pick(settings, _standIns.Company + "_2");
                    usages.SelectedIndex = (int)UsageType.EFatura;
                    // EFatura is already held by the other row, so saving shows exactly one
                    // dialog, starting with the save error text and a newline.
                    var refused = Assert.Single(Dialogs(() => Click(form, "btnSave")));
                    Assert.StartsWith(Resources.ErrorOnSavingSettings + Environment.NewLine, refused);
                    // The refused change is undone on the bound row as well, not only in the
                    // database.
                    Assert.Equal(UsageType.All, ((TBLEIMZAREG)settings.SelectedItem.DataBoundItem).KULLANIM_YERI);
                }
                // The database still holds both rows with their usages unchanged.
                Assert.Equal(new[] { "All", "EFatura" }, repo.GetAllByComputer(Environment.MachineName).Where(r => r.SIRKET == _standIns.Company).Select(r => r.INTEGRATOR_VERSION).OrderBy(v => v));
            }
            finally
            {
                repo.Delete(Environment.MachineName, _standIns.Company, 2);
            }
        }

        [Fact]
        public void CopyDialog_OffersOnlyOtherCompanies_AndSelectsAnyEntryTypedExactly()
        {
            // A source row of the fixture's company, which the dialog must not offer as a copy
            // target.
            var source = new TBLEIMZAREG { COMPUTERNAME = "PC", SIRKET = _standIns.Company, ISLETME_KODU = 1 };
            using (var dialog = Show(new CopySettingsDialog(source)))
            {
                var companies = Get<RadDropDownList>(dialog, "ddlCompany");
                Assert.DoesNotContain(companies.Items, i => ((SIRKETLER30)i.DataBoundItem).SIRKET == _standIns.Company);
                Assert.Contains(companies.Items, i => ((SIRKETLER30)i.DataBoundItem).SIRKET == _standIns.OtherCompany);

                Pick(companies, _standIns.OtherCompany);
                var branches = Get<RadDropDownList>(dialog, "ddlIsletme");
                branches.SelectedIndex = 1;
                // Typing the exact text of another item selects it, moving the selection from
                // index 1 to 0; the company list is checked the same way from its last item.
                Type(branches, branches.Items[0].Text);
                Assert.Equal(0, branches.SelectedIndex);
                companies.SelectedIndex = companies.Items.Count - 1;
                Type(companies, companies.Items[0].Text);
                Assert.Equal(0, companies.SelectedIndex);
            }
        }

        [Fact]
        public void WebServiceConnection_ChangedToSqlServer_TakesTheDatabaseAsSchema_AndEncryptsThePassword()
        {
            WebServiceSettingsForm form = null;
            // Dialogs surrounds showing the form, so dialogs the form raises while loading do not
            // block the test.
            Dialogs(() => form = Show(new WebServiceSettingsForm()));
            using (form)
            {
                // A site entry whose connection string is the fixture's database, with no
                // addresses.
                var directory = new VirtualDirectory { Name = "EFaturaWS", ConnectionStringBuilder = new DbConnectionStringBuilder { ConnectionString = StandIns.Database }, AdressList = new System.Collections.Generic.List<string>() };
                SelectSite(form, directory);

                // The handler only takes the connection dialog and returns false for other forms.
                // BeginInvoke queues the edits and the accept click to run inside the dialog's own
                // message loop, after the modal dialog is up.
                Dialogs(() => Click(form, "btnConnection"), handle: f =>
                {
                    if (!(f is DataSourceDialog connection)) return false;
                    connection.BeginInvoke((Action)(() =>
                    {
                        connection.Controls["txtInitialCatalog"].Text = "EFATURA";
                        connection.Controls["txtPassword"].Text = "yeni";
                        ((Button)connection.AcceptButton).PerformClick();
                    }));
                    return true;
                });
                var schema = Get<RadTextBoxControl>(form, "txtSchema");
                // For SQL Server the schema is taken from the initial catalog and its box is
                // hidden.
                Assert.Equal(new object[] { "EFATURA", false }, new object[] { schema.Text, schema.Visible });
                var saved = new DbConnectionStringBuilder { ConnectionString = Get<RadTextBoxControl>(form, "txtConnectionString").Text };
                // The connection string kept in the form holds the new password encrypted;
                // decrypting it must give the typed value back.
                Assert.Equal("yeni", NCipherUtility.Decrypt<AesManaged>((string)saved["password"]));
            }
        }
    }
}
