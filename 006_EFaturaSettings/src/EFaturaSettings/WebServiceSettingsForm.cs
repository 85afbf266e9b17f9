/*
 * A settings window for the e-invoice web services hosted in IIS. It loads the websites and their
 * virtual directories in the background and shows them in a tree, hiding directories that are not
 * e-invoice sites. Selecting a directory fills the panel from that directory and keeps it in
 * `_virtualDirectory`, which the connection, save and copy handlers all use. Saving checks the
 * connection string, tests a real connection, asks for confirmation, copies the panel values back
 * into the directory and saves them in the background.
 */
namespace EFaturaSettings
{
    using EFaturaContracts;
    using EFaturaContracts.Result;
    using EFaturaSettings.Properties;
    using Dorlevel.EFatura.DataObjects.Repository;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.Common;
    using System.Security.Cryptography;
    using System.Windows.Forms;
    using Telerik.WinControls;
    using Telerik.WinControls.UI;
    using System.Drawing;
    using System.Text;

    public class WebServiceSettingsForm : NBaseForm
    {
        /// <summary>
        /// The directory whose settings the panel shows. It is null until a virtual directory node
        /// is first selected. It is the same object as the tree's bound item, so edits made here
        /// also change the tree's data source.
        /// </summary>
        private VirtualDirectory _virtualDirectory;
        private IContainer components = null;
        private RadTreeView iisTree;
        private RadScrollablePanel pnlInfo;
        private RadLabel radLabel1;
        private RadLabel radLabel2;
        private RadCheckBox chkTest;
        private RadSpinEditor spnBranchCode;
        private RadGridView grdPath;
        private RadGridView grdUrls;
        private RadButton btnConnection;
        private RadLabel radLabel3;
        private RadTextBoxControl txtConnectionString;
        private RadButton btnSave;
        private RadContextMenu radContextMenu;
        private RadMenuItem menuCopy;
        private RadTextBoxControl txtSchema;
        private RadLabel lblSchema;
        private RadTextBoxControl txtOldSchema;
        private RadLabel lblOldSchema;
        private RadTextBoxControl txtReceivePath;
        private RadLabel radLabel4;

        public WebServiceSettingsForm()
        {
            // The hyperlink columns are added here rather than in the designer code, so both grids
            // have exactly one column once this runs.
            this.InitializeComponent();

            GridViewHyperlinkColumn lnkDirColumn = new GridViewHyperlinkColumn("Erişim Dizini");
            this.grdPath.AutoSizeColumnsMode = GridViewAutoSizeColumnsMode.Fill;
            this.grdPath.Columns.Add(lnkDirColumn);

            GridViewHyperlinkColumn lnkColumn = new GridViewHyperlinkColumn("Erişim Adresi");
            this.grdUrls.AutoSizeColumnsMode = GridViewAutoSizeColumnsMode.Fill;
            this.grdUrls.Columns.Add(lnkColumn);

            this.iisTree.ItemHeight = 25;

            // The tree is filled in the load callback, which expands the nodes again after
            // binding.
            this.LoadIISInfo();

            this.iisTree.ExpandAll();

            // The panel stays disabled until a virtual directory node is selected, so its buttons
            // never run with `_virtualDirectory` still null.
            this.pnlInfo.Enabled = false;
        }

        private void LoadIISInfo()
        {
            CreateBackgroundWorker<WebSiteListResult>(
                () => NIISConfigurator.FindEFaturaWebsites(),
                response =>
                {
                    // There are three outcomes: an error shows an error box; a success that
                    // carries a message shows a warning and leaves the tree unbound; only a
                    // success with an empty message binds the tree.
                    if (response.ResultCode == ResultCodes.Error)
                    {
                        RadMessageBox.Show(response.ResultMessage, Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                    }
                    else
                    {
                        if (response.ResultCode == ResultCodes.Success &&
                            !string.IsNullOrEmpty(response.ResultMessage))
                        {
                            RadMessageBox.Show(response.ResultMessage, Resources.TitleWarning, MessageBoxButtons.OK, RadMessageIcon.Exclamation);
                        }
                        else
                        {
                            this.iisTree.DataSource = response.EFaturaWebSites;
                            // The backslash-separated paths give Telerik a member name for each
                            // tree level: websites at the first level, their virtual directories
                            // below.
                            this.iisTree.DisplayMember = "Name\\Name";
                            this.iisTree.ChildMember =
                                "WebSite\\VirtualDirectories";

                            foreach (RadTreeNode rootNode in this.iisTree.Nodes)
                            {
                                if (rootNode.DataBoundItem is WebSite)
                                {
                                    rootNode.Image = Resources.website;

                                    foreach (RadTreeNode node in rootNode.Nodes)
                                    {
                                        node.Image = Resources.webapp;
                                        // Only virtual directory nodes get the copy menu, so the
                                        // menu is never offered on a website node.
                                        node.ContextMenu = this.radContextMenu;

                                        var vd = node.DataBoundItem as VirtualDirectory;
                                        // Directories that are not e-invoice sites are hidden
                                        // rather than removed, so the bound list keeps every
                                        // entry.
                                        if (vd != null && !vd.IsEFaturaSite)
                                            node.Visible = false;
                                    }
                                }
                            }

                            this.iisTree.ExpandAll();
                        }
                    }
                },
                Resources.WaitMsgGettingIISInfo);
        }

        private void iisTree_SelectedNodeChanged(object sender, RadTreeViewEventArgs e)
        {
            // Choosing a website node only disables the panel. The grids and fields keep the last
            // directory's values and `_virtualDirectory` is not cleared.
            if (e.Node.DataBoundItem is WebSite)
            {
                this.pnlInfo.Enabled = false;
            }
            else
            {
                this.grdPath.Rows.Clear();
                this.grdUrls.Rows.Clear();

                var vd = e.Node.DataBoundItem as VirtualDirectory;

                if (vd == null)
                    return;
                
                this.pnlInfo.Enabled = true;

                _virtualDirectory = vd;

                // A directory without a connection string gets an empty builder, so the later
                // ContainsKey and ConnectionString reads need no null checks.
                if (_virtualDirectory.ConnectionStringBuilder == null)
                    _virtualDirectory.ConnectionStringBuilder = new DbConnectionStringBuilder();

                this.grdPath.Rows.Add(new object[]{vd.Path});

                foreach (string uri in vd.AdressList)
                {
                    this.grdUrls.Rows.Add(new object[] { uri});
                }

                this.chkTest.Checked = _virtualDirectory.IsEFaturaTest;
                this.txtConnectionString.Text = _virtualDirectory.ConnectionStringBuilder.ConnectionString;
                this.spnBranchCode.Value = _virtualDirectory.BranchCode;
                this.txtSchema.Text = _virtualDirectory.Schema;
                // An "initial catalog" key means SQL Server. The schema then comes from the
                // catalog, so the Oracle schema box is disabled and hidden. Without that key the
                // directory is treated as Oracle. Key lookups in DbConnectionStringBuilder ignore
                // case.
                this.txtSchema.Enabled = !_virtualDirectory.ConnectionStringBuilder.ContainsKey("initial catalog");
                this.lblSchema.Visible = this.txtSchema.Visible = !_virtualDirectory.ConnectionStringBuilder.ContainsKey("initial catalog");

                this.txtReceivePath.Text = _virtualDirectory.ReceivedDocumentsPath;
                this.txtOldSchema.Text = _virtualDirectory.OldSchema;
            }
        }

        private void btnConnection_Click(object sender, EventArgs e)
        {
            // The dialog gets a copy of the builder, so cancelling leaves the directory's
            // connection string unchanged.
            using (DataSourceDialog dlg = new DataSourceDialog(new DbConnectionStringBuilder() { ConnectionString = _virtualDirectory.ConnectionStringBuilder.ConnectionString }))
            {
                dlg.StartPosition = FormStartPosition.CenterParent;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    this.SetNewConnectionInfo(dlg.ConnectionStringBuilder.ConnectionString);
                }
            }
        }

        private void SetNewConnectionInfo(string newConnectionString)
        {
            var newConnStrBuilder = new DbConnectionStringBuilder() { ConnectionString = newConnectionString };
            // The database type is worked out for both the old and the new string so that the
            // schema box is reset only when the type changes.
            var prevDbType = _virtualDirectory.ConnectionStringBuilder.ContainsKey("initial catalog") ? DbType.SqlServer : DbType.Oracle;
            var newDbType = newConnStrBuilder.ContainsKey("initial catalog") ? DbType.SqlServer : DbType.Oracle;

            if (!newConnStrBuilder.ContainsKey("password"))
            {
                RadMessageBox.Show(Resources.DatabasePasswordMustBeGiven, Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                return;
            }

            var newPassword = newConnStrBuilder["password"];
            // The password from the dialog is encrypted before it is shown or stored, so the
            // connection string text never carries it in plain form. If the new string has no
            // "password" key, an error is shown above before anything is changed.
            newPassword = NCipherUtility.Encrypt<AesManaged>(newPassword.ToString());
            newConnStrBuilder["password"] = newPassword;
            this.txtConnectionString.Text = newConnStrBuilder.ConnectionString;

            // Example: going from Oracle to SQL Server with catalog "X" hides the schema box and
            // sets its text to "X". Going from SQL Server to Oracle shows the box, enables it and
            // clears it, so the user has to enter a schema.
            if (prevDbType != newDbType)
            {
                switch (newDbType)
                {
                    case DbType.Oracle:
                        this.lblSchema.Visible = this.txtSchema.Visible = this.txtSchema.Enabled = true;
                        this.txtSchema.Text = string.Empty;
                        break;
                    case DbType.SqlServer:
                        this.lblSchema.Visible = this.txtSchema.Visible = this.txtSchema.Enabled = false;
                        this.txtSchema.Text = newConnStrBuilder["initial catalog"].ToString();
                        break;
                }
            }

            // The builder is replaced only after every check has passed. The text box and the
            // builder now hold the same string, and btnSave_Click reads it back from the text box.
            _virtualDirectory.ConnectionStringBuilder = newConnStrBuilder;
        }

        /// <summary>
        /// Returns every validation message joined by new lines. An empty string means all the
        /// required keys are there and a test connection worked.
        /// </summary>
        private string ValidateConnectionString(DbType dbType, string connectionString)
        {
            StringBuilder sbErrors = new StringBuilder();
            var connstr = new DbConnectionStringBuilder() { ConnectionString = connectionString };

            if (!connstr.ContainsKey("Data Source"))
            {
                sbErrors.Append(Resources.DatabaseServerMustBeGiven).Append(Environment.NewLine);
            }
            if (!connstr.ContainsKey("User Id"))
            {
                sbErrors.Append(Resources.DatabaseUserMustBeGiven).Append(Environment.NewLine);
            }
            if (!connstr.ContainsKey("Password"))
            {
                sbErrors.Append(Resources.DatabasePasswordMustBeGiven).Append(Environment.NewLine);
            }
            if (dbType == DbType.SqlServer && !connstr.ContainsKey("Initial Catalog"))
            {
                sbErrors.Append(Resources.DatabaseNameMustBeGiven).Append(Environment.NewLine);
            }
            if (dbType == DbType.Oracle && string.IsNullOrEmpty(this.txtSchema.Text))
            {
                sbErrors.Append(Resources.OracleSchemaMustBeGiven).Append(Environment.NewLine);
            }
            
            // A connection is tried only when no key is missing, so a partial string never reaches
            // the repository.
            if (sbErrors.Length == 0)
            {
                try
                {
                    // The password is decrypted only in this local copy, because the test
                    // connection needs it in plain form. The directory's stored string stays
                    // encrypted.
                    connstr["password"] = TryDecryptPassword(connstr["password"].ToString());
                    var testRepo = new TestRepository();
                    testRepo.Configure(connstr.ConnectionString, "", dbType == DbType.Oracle ? ProviderType.Oracle : ProviderType.MsSql);

                    testRepo.TestConnection();

                    // The success message is shown from inside validation, so a successful save
                    // first shows this box and then the recycle confirmation.
                    RadMessageBox.Show(Resources.TestConnectionSuccedeed, Resources.TitleInfo, MessageBoxButtons.OK, RadMessageIcon.Info);
                }
                catch(Exception ex)
                {
                    // The full exception text is appended, so the error box also shows the
                    // failure's details.
                    sbErrors.Append(Resources.DatabaseConnectionFailed).Append(Environment.NewLine).Append(ex);
                }
            }

            return sbErrors.ToString();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (this._virtualDirectory == null)
            {
                RadMessageBox.Show(Resources.PleaseSelectVirtualDirectory, Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            else
            {
                // The checks run in order and stop at the first failure: no directory selected,
                // empty connection string, missing Oracle schema, then full validation including a
                // live connection test.
                if (string.IsNullOrEmpty(_virtualDirectory.ConnectionStringBuilder.ConnectionString))
                {
                    RadMessageBox.Show(Resources.DatabaseInfoMustBeProvided, Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                }
                else
                {
                    if (!_virtualDirectory.ConnectionStringBuilder.ContainsKey("initial catalog") && string.IsNullOrEmpty(this.txtSchema.Text))
                    {
                        RadMessageBox.Show(Resources.OracleSchemaMustBeGiven, Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                    }
                    else
                    {
                        var newDbType = _virtualDirectory.ConnectionStringBuilder.ContainsKey("initial catalog") ? DbType.SqlServer : DbType.Oracle;
                        var errors = ValidateConnectionString(newDbType, _virtualDirectory.ConnectionStringBuilder.ConnectionString);
                        if (!string.IsNullOrEmpty(errors))
                        {
                            RadMessageBox.Show(errors, Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                        }
                        else
                        {
                            // Nothing is written to the directory unless the user accepts the
                            // warning that the application pool will be recycled.
                            if (RadMessageBox.Show(Resources.ApplicationPoolWillBeRecycled, Resources.TitleWarning, MessageBoxButtons.OKCancel, RadMessageIcon.Exclamation) == DialogResult.OK)
                            {
                                _virtualDirectory.IsEFaturaTest = this.chkTest.Checked;
                                _virtualDirectory.BranchCode = Convert.ToInt32(this.spnBranchCode.Value);
                                // The builder is rebuilt from the text box, which
                                // SetNewConnectionInfo keeps in step with the builder.
                                _virtualDirectory.ConnectionStringBuilder = new DbConnectionStringBuilder() { ConnectionString = this.txtConnectionString.Text };
                                // Decrypting before encrypting leaves the password encrypted
                                // exactly once. It does this whether the string holds cipher text
                                // or a plain password that fails to decrypt and comes back
                                // unchanged.
                                _virtualDirectory.ConnectionStringBuilder["password"] = NCipherUtility.Encrypt<AesManaged>(TryDecryptPassword(_virtualDirectory.ConnectionStringBuilder["password"].ToString()));
                                // For SQL Server the schema is taken from the catalog name; for
                                // Oracle it is taken from the text box.
                                _virtualDirectory.Schema = _virtualDirectory.ConnectionStringBuilder.ContainsKey("initial catalog") ? _virtualDirectory.ConnectionStringBuilder["initial catalog"].ToString() : this.txtSchema.Text;
                                _virtualDirectory.ReceivedDocumentsPath = this.txtReceivePath.Text;
                                _virtualDirectory.OldSchema = this.txtOldSchema.Text;
                                CreateBackgroundWorker<BaseResult>(
                                () => NIISConfigurator.SaveEFaturaParams(this._virtualDirectory),
                                response =>
                                {
                                    if (response.ResultCode == ResultCodes.Error)
                                    {
                                        RadMessageBox.Show(response.ResultMessage, Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                                    }
                                    else
                                    {
                                        RadMessageBox.Show(Resources.SettingsSavedSuccesfully, Resources.TitleInfo, MessageBoxButtons.OK, RadMessageIcon.Info);
                                    }
                                },
                                Resources.WaitMsgSavingSettings);
                            }
                        }
                    }
                }
            }
        }

        private void menuCopy_Click(object sender, EventArgs e)
        {
            // The dialog gets the whole website list along with the selected directory. Confirming
            // it reloads the tree from IIS, so a new copy shows up.
            using (CopyVirDirDialog dlg = new CopyVirDirDialog(
                this.iisTree.DataSource as List<WebSite>, 
                this.iisTree.SelectedNode.DataBoundItem as VirtualDirectory))
            {
                dlg.StartPosition = FormStartPosition.CenterParent;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    this.LoadIISInfo();
                }
            }
        }
        /// <summary>
        /// Returns the decrypted text, or the input unchanged when decryption throws or returns an
        /// empty result. This lets callers pass either cipher text or a plain password.
        /// </summary>
        private string TryDecryptPassword(string password)
        {
            try
            {
                var res = NCipherUtility.Decrypt<AesManaged>(password);
                return string.IsNullOrEmpty(res) ? password : res;
            }
            catch
            {
                return password;
            }
        }
        /// <summary>
        /// Designer-generated layout. The connection string box starts disabled, so only the dialog
        /// can change it. The schema box also starts disabled until a selection enables it. The
        /// branch code spinner is capped at 10000.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.iisTree = new Telerik.WinControls.UI.RadTreeView();
            this.pnlInfo = new Telerik.WinControls.UI.RadScrollablePanel();
            this.txtReceivePath = new Telerik.WinControls.UI.RadTextBoxControl();
            this.radLabel4 = new Telerik.WinControls.UI.RadLabel();
            this.txtOldSchema = new Telerik.WinControls.UI.RadTextBoxControl();
            this.lblOldSchema = new Telerik.WinControls.UI.RadLabel();
            this.txtSchema = new Telerik.WinControls.UI.RadTextBoxControl();
            this.lblSchema = new Telerik.WinControls.UI.RadLabel();
            this.btnSave = new Telerik.WinControls.UI.RadButton();
            this.btnConnection = new Telerik.WinControls.UI.RadButton();
            this.radLabel3 = new Telerik.WinControls.UI.RadLabel();
            this.txtConnectionString = new Telerik.WinControls.UI.RadTextBoxControl();
            this.grdUrls = new Telerik.WinControls.UI.RadGridView();
            this.grdPath = new Telerik.WinControls.UI.RadGridView();
            this.spnBranchCode = new Telerik.WinControls.UI.RadSpinEditor();
            this.radLabel2 = new Telerik.WinControls.UI.RadLabel();
            this.chkTest = new Telerik.WinControls.UI.RadCheckBox();
            this.radLabel1 = new Telerik.WinControls.UI.RadLabel();
            this.radContextMenu = new Telerik.WinControls.UI.RadContextMenu(this.components);
            this.menuCopy = new Telerik.WinControls.UI.RadMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.iisTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlInfo)).BeginInit();
            this.pnlInfo.PanelContainer.SuspendLayout();
            this.pnlInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtReceivePath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOldSchema)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblOldSchema)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSchema)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSchema)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSave)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnConnection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtConnectionString)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdUrls)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdUrls.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdPath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdPath.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnBranchCode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTest)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // iisTree
            // 
            this.iisTree.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this.iisTree.Cursor = System.Windows.Forms.Cursors.Default;
            this.iisTree.Dock = System.Windows.Forms.DockStyle.Left;
            this.iisTree.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.iisTree.ForeColor = System.Drawing.Color.Black;
            this.iisTree.Location = new System.Drawing.Point(0, 0);
            this.iisTree.Name = "iisTree";
            this.iisTree.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.iisTree.Size = new System.Drawing.Size(168, 423);
            this.iisTree.SpacingBetweenNodes = 5;
            this.iisTree.TabIndex = 0;
            this.iisTree.Text = "radTreeView1";
            this.iisTree.SelectedNodeChanged += new Telerik.WinControls.UI.RadTreeView.RadTreeViewEventHandler(this.iisTree_SelectedNodeChanged);
            // 
            // pnlInfo
            // 
            this.pnlInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlInfo.Location = new System.Drawing.Point(168, 0);
            this.pnlInfo.Name = "pnlInfo";
            // 
            // pnlInfo.PanelContainer
            // 
            this.pnlInfo.PanelContainer.Controls.Add(this.txtReceivePath);
            this.pnlInfo.PanelContainer.Controls.Add(this.radLabel4);
            this.pnlInfo.PanelContainer.Controls.Add(this.txtOldSchema);
            this.pnlInfo.PanelContainer.Controls.Add(this.lblOldSchema);
            this.pnlInfo.PanelContainer.Controls.Add(this.txtSchema);
            this.pnlInfo.PanelContainer.Controls.Add(this.lblSchema);
            this.pnlInfo.PanelContainer.Controls.Add(this.btnSave);
            this.pnlInfo.PanelContainer.Controls.Add(this.btnConnection);
            this.pnlInfo.PanelContainer.Controls.Add(this.radLabel3);
            this.pnlInfo.PanelContainer.Controls.Add(this.txtConnectionString);
            this.pnlInfo.PanelContainer.Controls.Add(this.grdUrls);
            this.pnlInfo.PanelContainer.Controls.Add(this.grdPath);
            this.pnlInfo.PanelContainer.Controls.Add(this.spnBranchCode);
            this.pnlInfo.PanelContainer.Controls.Add(this.radLabel2);
            this.pnlInfo.PanelContainer.Controls.Add(this.chkTest);
            this.pnlInfo.PanelContainer.Controls.Add(this.radLabel1);
            this.pnlInfo.PanelContainer.Size = new System.Drawing.Size(437, 421);
            this.pnlInfo.RootElement.Padding = new System.Windows.Forms.Padding(1, 1, 1, 1);
            this.pnlInfo.Size = new System.Drawing.Size(439, 423);
            this.pnlInfo.TabIndex = 1;
            this.pnlInfo.Text = "radScrollablePanel1";
            // 
            // txtReceivePath
            // 
            this.txtReceivePath.Location = new System.Drawing.Point(188, 111);
            this.txtReceivePath.Name = "txtReceivePath";
            this.txtReceivePath.Size = new System.Drawing.Size(221, 20);
            this.txtReceivePath.TabIndex = 14;
            // 
            // radLabel4
            // 
            this.radLabel4.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.radLabel4.Location = new System.Drawing.Point(6, 113);
            this.radLabel4.Name = "radLabel4";
            this.radLabel4.Size = new System.Drawing.Size(176, 18);
            this.radLabel4.TabIndex = 13;
            this.radLabel4.Text = "Gelen Dosyalar Kayıt Lokasyonu";
            // 
            // txtOldSchema
            // 
            this.txtOldSchema.Location = new System.Drawing.Point(107, 85);
            this.txtOldSchema.Name = "txtOldSchema";
            this.txtOldSchema.Size = new System.Drawing.Size(122, 20);
            this.txtOldSchema.TabIndex = 12;
            // 
            // lblOldSchema
            // 
            this.lblOldSchema.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblOldSchema.Location = new System.Drawing.Point(6, 87);
            this.lblOldSchema.Name = "lblOldSchema";
            this.lblOldSchema.Size = new System.Drawing.Size(95, 18);
            this.lblOldSchema.TabIndex = 11;
            this.lblOldSchema.Text = "Önceki Yıl Datası";
            // 
            // txtSchema
            // 
            this.txtSchema.Enabled = false;
            this.txtSchema.Location = new System.Drawing.Point(273, 33);
            this.txtSchema.Name = "txtSchema";
            this.txtSchema.Size = new System.Drawing.Size(134, 20);
            this.txtSchema.TabIndex = 10;
            // 
            // lblSchema
            // 
            this.lblSchema.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblSchema.Location = new System.Drawing.Point(200, 35);
            this.lblSchema.Name = "lblSchema";
            this.lblSchema.Size = new System.Drawing.Size(72, 18);
            this.lblSchema.TabIndex = 3;
            this.lblSchema.Text = "Oracle Şema";
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(362, 137);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(47, 24);
            this.btnSave.TabIndex = 9;
            this.btnSave.Text = "Kaydet";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnConnection
            // 
            this.btnConnection.Location = new System.Drawing.Point(381, 59);
            this.btnConnection.Name = "btnConnection";
            this.btnConnection.Size = new System.Drawing.Size(26, 20);
            this.btnConnection.TabIndex = 8;
            this.btnConnection.Text = "...";
            this.btnConnection.Click += new System.EventHandler(this.btnConnection_Click);
            // 
            // radLabel3
            // 
            this.radLabel3.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.radLabel3.Location = new System.Drawing.Point(6, 61);
            this.radLabel3.Name = "radLabel3";
            this.radLabel3.Size = new System.Drawing.Size(61, 18);
            this.radLabel3.TabIndex = 7;
            this.radLabel3.Text = "Veritabanı";
            // 
            // txtConnectionString
            // 
            this.txtConnectionString.Enabled = false;
            this.txtConnectionString.Location = new System.Drawing.Point(94, 59);
            this.txtConnectionString.Name = "txtConnectionString";
            this.txtConnectionString.Size = new System.Drawing.Size(281, 20);
            this.txtConnectionString.TabIndex = 6;
            // 
            // grdUrls
            // 
            this.grdUrls.Location = new System.Drawing.Point(6, 255);
            this.grdUrls.MasterTemplate.AllowAddNewRow = false;
            this.grdUrls.MasterTemplate.AllowCellContextMenu = false;
            this.grdUrls.MasterTemplate.AllowColumnChooser = false;
            this.grdUrls.MasterTemplate.AllowColumnHeaderContextMenu = false;
            this.grdUrls.MasterTemplate.AllowColumnReorder = false;
            this.grdUrls.MasterTemplate.AllowDeleteRow = false;
            this.grdUrls.MasterTemplate.AllowDragToGroup = false;
            this.grdUrls.MasterTemplate.AllowEditRow = false;
            this.grdUrls.MasterTemplate.ShowFilteringRow = false;
            this.grdUrls.MasterTemplate.ShowRowHeaderColumn = false;
            this.grdUrls.Name = "grdUrls";
            this.grdUrls.ReadOnly = true;
            this.grdUrls.ShowGroupPanel = false;
            this.grdUrls.ShowNoDataText = false;
            this.grdUrls.Size = new System.Drawing.Size(404, 158);
            this.grdUrls.TabIndex = 5;
            this.grdUrls.Text = "radGridView1";
            // 
            // grdPath
            // 
            this.grdPath.Location = new System.Drawing.Point(6, 167);
            this.grdPath.MasterTemplate.AllowAddNewRow = false;
            this.grdPath.MasterTemplate.AllowCellContextMenu = false;
            this.grdPath.MasterTemplate.AllowColumnChooser = false;
            this.grdPath.MasterTemplate.AllowColumnHeaderContextMenu = false;
            this.grdPath.MasterTemplate.AllowColumnReorder = false;
            this.grdPath.MasterTemplate.AllowDeleteRow = false;
            this.grdPath.MasterTemplate.AllowDragToGroup = false;
            this.grdPath.MasterTemplate.AllowEditRow = false;
            this.grdPath.MasterTemplate.ShowFilteringRow = false;
            this.grdPath.MasterTemplate.ShowRowHeaderColumn = false;
            this.grdPath.Name = "grdPath";
            this.grdPath.ReadOnly = true;
            this.grdPath.ShowGroupPanel = false;
            this.grdPath.ShowNoDataText = false;
            this.grdPath.Size = new System.Drawing.Size(404, 82);
            this.grdPath.TabIndex = 4;
            this.grdPath.Text = "radGridView1";
            // 
            // spnBranchCode
            // 
            this.spnBranchCode.Location = new System.Drawing.Point(94, 33);
            this.spnBranchCode.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.spnBranchCode.Name = "spnBranchCode";
            this.spnBranchCode.Size = new System.Drawing.Size(100, 20);
            this.spnBranchCode.TabIndex = 3;
            this.spnBranchCode.TabStop = false;
            // 
            // radLabel2
            // 
            this.radLabel2.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.radLabel2.Location = new System.Drawing.Point(6, 35);
            this.radLabel2.Name = "radLabel2";
            this.radLabel2.Size = new System.Drawing.Size(64, 18);
            this.radLabel2.TabIndex = 2;
            this.radLabel2.Text = "Şube Kodu";
            // 
            // chkTest
            // 
            this.chkTest.Location = new System.Drawing.Point(94, 12);
            this.chkTest.Name = "chkTest";
            this.chkTest.Size = new System.Drawing.Size(15, 15);
            this.chkTest.TabIndex = 1;
            // 
            // radLabel1
            // 
            this.radLabel1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.radLabel1.Location = new System.Drawing.Point(6, 12);
            this.radLabel1.Name = "radLabel1";
            this.radLabel1.Size = new System.Drawing.Size(82, 18);
            this.radLabel1.TabIndex = 0;
            this.radLabel1.Text = "Test Kullanımı";
            // 
            // radContextMenu
            // 
            this.radContextMenu.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.menuCopy});
            // 
            // menuCopy
            // 
            this.menuCopy.AccessibleDescription = "Kopyala";
            this.menuCopy.AccessibleName = "Kopyala";
            this.menuCopy.Name = "menuCopy";
            this.menuCopy.Text = "Kopyala";
            this.menuCopy.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.menuCopy.Click += new System.EventHandler(this.menuCopy_Click);
            // 
            // WebServiceSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(607, 423);
            this.Controls.Add(this.pnlInfo);
            this.Controls.Add(this.iisTree);
            this.Name = "WebServiceSettingsForm";
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "Web Servis Ayarları";
            this.ThemeName = "ControlDefault";
            ((System.ComponentModel.ISupportInitialize)(this.iisTree)).EndInit();
            this.pnlInfo.PanelContainer.ResumeLayout(false);
            this.pnlInfo.PanelContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlInfo)).EndInit();
            this.pnlInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtReceivePath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOldSchema)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblOldSchema)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSchema)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSchema)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSave)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnConnection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtConnectionString)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdUrls.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdUrls)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdPath.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdPath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnBranchCode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTest)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        protected override void Dispose(bool disposing)
        {
            // `components` owns the context menu created with it, so that menu is disposed here
            // with the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
