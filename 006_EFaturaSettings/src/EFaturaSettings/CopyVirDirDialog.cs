/*
 * Lets the user copy an existing VirtualDirectory into a chosen web site, with the form prefilled
 * from the source entry. The constructor loads the source values into the controls.
 * btnConnection_Click and SetNewConnectionInfo replace the connection string and keep the schema
 * box in step with the database type. btnSave_Click builds a new VirtualDirectory, checks it
 * through ValidateConnectionString and passes it to NIISConfigurator. A connection string counts
 * as SQL Server when it has an "initial catalog" key and as Oracle otherwise. Passwords go through
 * TryDecryptPassword before re-encryption or testing, so the box can hold plain or encrypted text.
 */
using EFaturaContracts;
using EFaturaContracts.Result;
using Dorlevel.EFatura.DataObjects.Repository;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Telerik.WinControls;

namespace EFaturaSettings
{
    public partial class CopyVirDirDialog : NBaseForm
    {
        /// <summary>
        /// Web sites offered as copy targets; the same list is bound to cmbWebSites.
        /// </summary>
        private List<WebSite> _webSites;
        /// <summary>
        /// The entry being copied. Its values prefill the form, and it is passed as the source to
        /// both copy calls.
        /// </summary>
        private VirtualDirectory _sourceVirtualDirectory;

        public CopyVirDirDialog(List<WebSite> webSites, VirtualDirectory sourceVirtualDirectory)
        {
            InitializeComponent();

            _webSites = webSites;
            _sourceVirtualDirectory = sourceVirtualDirectory;

            cmbWebSites.DataSource = webSites;
            cmbWebSites.DisplayMember = "Name";

            txtConnectionString.Text = sourceVirtualDirectory.ConnectionStringBuilder.ConnectionString;
            txtSchema.Text = sourceVirtualDirectory.Schema;
            txtOldSchema.Text = sourceVirtualDirectory.OldSchema;
            txtReceivePath.Text = sourceVirtualDirectory.ReceivedDocumentsPath;

            // The schema box is shown and editable only when the source string has no "initial
            // catalog" key, so it counts as Oracle. DbConnectionStringBuilder matches keys
            // case-insensitively, so "Initial Catalog" counts too.
            if (!sourceVirtualDirectory.ConnectionStringBuilder.ContainsKey("initial catalog"))
            {
                this.lblSchema.Visible = this.txtSchema.Visible = this.txtSchema.Enabled = true;
            }
            else
            {
                this.lblSchema.Visible = this.txtSchema.Visible = this.txtSchema.Enabled = false;
            }

            chkTest.Checked = sourceVirtualDirectory.IsEFaturaTest;
            spnBranchCode.Value = sourceVirtualDirectory.BranchCode;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            VirtualDirectory newVirDir;
            // SelectedItem is null when nothing is selected, for example when the list is empty.
            // The null-conditional then yields null and the save stops with an error.
            WebSite webSite = cmbWebSites.SelectedItem?.DataBoundItem as WebSite;
            if (webSite == null)
            {
                RadMessageBox.Show(EFaturaSettings.Properties.Resources.CopyWebSiteMustBeSelected, EFaturaSettings.Properties.Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                return;
            }
            else
            {
                // The new entry takes every setting from the form. Its physical path is the target
                // site's folder plus the entered name: folder D:\web and name app2 give
                // D:\web\app2.
                newVirDir = new VirtualDirectory()
                {
                    IsEFaturaTest = chkTest.Checked,
                    BranchCode = Convert.ToInt32(spnBranchCode.Value),
                    ConnectionStringBuilder = new DbConnectionStringBuilder()
                    {
                        ConnectionString = txtConnectionString.Text
                    },
                    Name = txtNewVirDir.Text,
                    Path = System.IO.Path.Combine(webSite.FolderPath, txtNewVirDir.Text),
                    Schema = txtSchema.Text,
                    OldSchema = txtOldSchema.Text,
                    ReceivedDocumentsPath = txtReceivePath.Text
                };
                // Whether the box holds a plain or an already encrypted password,
                // TryDecryptPassword returns the plain form when it can. That form is then
                // encrypted once, so copying a source whose password is stored encrypted does not
                // encrypt it twice. This happens before the checks below, which read the same
                // builder.
                if (newVirDir.ConnectionStringBuilder.ContainsKey("password"))
                    newVirDir.ConnectionStringBuilder["password"] = NCipherUtility.Encrypt<AesManaged>(TryDecryptPassword(newVirDir.ConnectionStringBuilder["password"].ToString()));
                if (string.IsNullOrEmpty(txtNewVirDir.Text))
                    RadMessageBox.Show(EFaturaSettings.Properties.Resources.NewVirtualDirectoryNameMustBeSet, EFaturaSettings.Properties.Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                else if (string.IsNullOrEmpty(newVirDir.ConnectionStringBuilder.ConnectionString))
                    RadMessageBox.Show(EFaturaSettings.Properties.Resources.DatabaseInfoMustBeProvided, EFaturaSettings.Properties.Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                else
                {
                    // The database type is inferred by the same "initial catalog" rule. An empty
                    // result means every field check and the test connection passed.
                    string validationResult = ValidateConnectionString(
                        newVirDir.ConnectionStringBuilder.ContainsKey("initial catalog") ? DbType.SqlServer : DbType.Oracle,
                        newVirDir.ConnectionStringBuilder.ConnectionString);
                    if (!string.IsNullOrEmpty(validationResult))
                        RadMessageBox.Show(validationResult, EFaturaSettings.Properties.Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                    else
                    {
                        // Names are compared ignoring case, so "App" collides with "app".
                        if (webSite.VirtualDirectories.Any(t => t.Name.Equals(newVirDir.Name, StringComparison.InvariantCultureIgnoreCase)))
                        {
                            if (RadMessageBox.Show(EFaturaSettings.Properties.Resources.SameVirDirExistInWebSite, EFaturaSettings.Properties.Resources.TitleWarning, MessageBoxButtons.OKCancel, RadMessageIcon.Exclamation) == DialogResult.Cancel)
                            {
                                return;
                            }
                            // For an existing name, only CopyOnlyDlls runs, into that existing
                            // entry. The connection, schema and other values typed into this form
                            // are not passed on this path.
                            VirtualDirectory existingVirDir = webSite.VirtualDirectories.First(t => t.Name.Equals(newVirDir.Name, StringComparison.InvariantCultureIgnoreCase));
                            // CreateBackgroundWorker receives the work, a callback that gets its
                            // BaseResult, and the wait message. Success or failure is reported
                            // only inside that callback.
                            CreateBackgroundWorker<BaseResult>(() =>
                            {
                                return NIISConfigurator.CopyOnlyDlls(webSite.Id, _sourceVirtualDirectory, existingVirDir);
                            }, response =>
                            {
                                if (response.ResultCode == ResultCodes.Error)
                                    RadMessageBox.Show(response.ResultMessage, EFaturaSettings.Properties.Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                                else
                                {
                                    RadMessageBox.Show(EFaturaSettings.Properties.Resources.SettingsSavedSuccesfully, EFaturaSettings.Properties.Resources.TitleInfo, MessageBoxButtons.OK, RadMessageIcon.Info);
                                    // Setting DialogResult on a modal form closes it. After an
                                    // error the dialog stays open, so the user can correct the
                                    // input and retry.
                                    this.DialogResult = DialogResult.OK;
                                }
                            }, EFaturaSettings.Properties.Resources.WaitMsgSavingSettings);
                        }
                        else
                        {
                            // A new entry is created only after the user accepts the
                            // application-pool recycle warning. Cancel leaves the form open with
                            // nothing done.
                            if (RadMessageBox.Show(EFaturaSettings.Properties.Resources.ApplicationPoolWillBeRecycled, EFaturaSettings.Properties.Resources.TitleWarning, MessageBoxButtons.OKCancel, RadMessageIcon.Exclamation) == DialogResult.OK)
                            {
                                CreateBackgroundWorker<BaseResult>(() =>
                                {
                                    return NIISConfigurator.CopyVirtualDirectory(webSite.Id, _sourceVirtualDirectory, newVirDir);
                                }, response =>
                                {
                                    if (response.ResultCode == ResultCodes.Error)
                                        RadMessageBox.Show(response.ResultMessage, EFaturaSettings.Properties.Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                                    else
                                    {
                                        RadMessageBox.Show(EFaturaSettings.Properties.Resources.SettingsSavedSuccesfully, EFaturaSettings.Properties.Resources.TitleInfo, MessageBoxButtons.OK, RadMessageIcon.Info);
                                        this.DialogResult = DialogResult.OK;
                                    }
                                },
                                EFaturaSettings.Properties.Resources.WaitMsgSavingSettings);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens DataSourceDialog seeded with the current string. The using block disposes it
        /// either way, and Cancel leaves the current string unchanged.
        /// </summary>
        private void btnConnection_Click(object sender, EventArgs e)
        {
            using (DataSourceDialog dataSourceDialog =
                        new DataSourceDialog(new DbConnectionStringBuilder()
                        {
                            ConnectionString = txtConnectionString.Text
                        })
                        { StartPosition = FormStartPosition.CenterParent })
            {
                if (dataSourceDialog.ShowDialog() == DialogResult.OK)
                {
                    SetNewConnectionInfo(dataSourceDialog.ConnectionStringBuilder.ConnectionString);
                }
            }
        }

        /// <summary>
        /// Applies a string chosen in DataSourceDialog. The old type must be read from
        /// txtConnectionString before that box is overwritten at the end, because the schema box
        /// changes only when the type switches.
        /// </summary>
        private void SetNewConnectionInfo(string newConnectionString)
        {
            DbConnectionStringBuilder newConnBuilder = new DbConnectionStringBuilder()
            {
                ConnectionString = newConnectionString
            };

            DbConnectionStringBuilder oldConnBuilder = new DbConnectionStringBuilder()
            {
                ConnectionString = txtConnectionString.Text
            };

            DbType oldDbType = oldConnBuilder.ContainsKey("initial catalog") ? DbType.SqlServer : DbType.Oracle;
            DbType newDbType = newConnBuilder.ContainsKey("initial catalog") ? DbType.SqlServer : DbType.Oracle;

            // Going from an Oracle string to one with Initial Catalog=Invoices hides the schema
            // box and sets it to Invoices. Going back to Oracle shows the box empty, so a schema
            // must be entered. A change within the same type keeps the existing schema text.
            if (oldDbType != newDbType)
            {
                switch (newDbType)
                {
                    case DbType.Oracle:
                        this.lblSchema.Visible = this.txtSchema.Visible = this.txtSchema.Enabled = true;
                        this.txtSchema.Text = string.Empty;
                        break;

                    case DbType.SqlServer:
                        this.lblSchema.Visible = this.txtSchema.Visible = this.txtSchema.Enabled = false;
                        txtSchema.Text = newConnBuilder["initial catalog"].ToString();
                        break;
                }
            }

            txtConnectionString.Text = newConnectionString;
        }

        /// <summary>
        /// Returns an empty string when the connection string is usable. Otherwise it returns one
        /// line per problem: a missing Data Source, User Id or Password, a missing Initial Catalog
        /// for SQL Server, or an empty schema box for Oracle.
        /// </summary>
        private string ValidateConnectionString(DbType dbType, string connectionString)
        {
            StringBuilder error = new StringBuilder();
            DbConnectionStringBuilder connBuilder = new DbConnectionStringBuilder()
            {
                ConnectionString = connectionString
            };
            if (!connBuilder.ContainsKey("Data Source"))
            {
                error.Append(EFaturaSettings.Properties.Resources.DatabaseServerMustBeGiven).Append(Environment.NewLine);
            }
            if (!connBuilder.ContainsKey("User Id"))
            {
                error.Append(EFaturaSettings.Properties.Resources.DatabaseUserMustBeGiven).Append(Environment.NewLine);
            }
            if (!connBuilder.ContainsKey("Password"))
            {
                error.Append(EFaturaSettings.Properties.Resources.DatabasePasswordMustBeGiven).Append(Environment.NewLine);
            }
            if (dbType == DbType.SqlServer && !connBuilder.ContainsKey("Initial Catalog"))
            {
                error.Append(EFaturaSettings.Properties.Resources.DatabaseNameMustBeGiven).Append(Environment.NewLine);
            }
            if (dbType == DbType.Oracle && string.IsNullOrEmpty(txtSchema.Text))
            {
                error.Append(EFaturaSettings.Properties.Resources.OracleSchemaMustBeGiven).Append(Environment.NewLine);
            }

            // The live test runs only when no field is missing, which also ensures the password
            // key read below exists. The password is decrypted only in this local builder, so the
            // caller's builder keeps its encrypted value.
            if (error.Length == 0)
            {
                TestRepository testRepository = new TestRepository();
                connBuilder["password"] = TryDecryptPassword(connBuilder["password"].ToString());
                testRepository.Configure(connBuilder.ConnectionString, "", dbType == DbType.Oracle ? Dorlevel.EFatura.DataObjects.Repository.ProviderType.Oracle : Dorlevel.EFatura.DataObjects.Repository.ProviderType.MsSql);
                try
                {
                    testRepository.TestConnection();
                }
                catch (Exception ex)
                {
                    // Any exception from the test becomes part of the message, with its full text
                    // after the generic failure line.
                    error.Append(EFaturaSettings.Properties.Resources.DatabaseConnectionFailed).Append(Environment.NewLine).Append(ex);
                }
            }

            return error.ToString();
        }

        /// <summary>
        /// Removes every space, not only the outer ones, so " my app " becomes "myapp".
        /// </summary>
        private void txtNewVirDir_Leave(object sender, EventArgs e)
        {
            this.txtNewVirDir.Text = this.txtNewVirDir.Text.Trim().Replace(" ", "");
        }

        /// <summary>
        /// Returns the decrypted text, or the input unchanged when decryption throws or yields an
        /// empty string. This lets callers accept a password whether it was typed plainly or stored
        /// encrypted.
        /// </summary>
        private string TryDecryptPassword(string password)
        {
            try
            {
                string decryptPassword = NCipherUtility.Decrypt<AesManaged>(password);
                return string.IsNullOrEmpty(decryptPassword) ? password : decryptPassword;
            }
            catch
            {
                return password;
            }
        }
    }

}
