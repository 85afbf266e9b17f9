namespace NetUpdate
{
    partial class UsersForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UsersForm));
            this.dgUsers = new System.Windows.Forms.DataGridView();
            this.colLogoff = new System.Windows.Forms.DataGridViewImageColumn();
            this.colUsername = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colApplication = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colComputerName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmUsers = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsLogoffAll = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dgUsers)).BeginInit();
            this.cmUsers.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgUsers
            // 
            this.dgUsers.AllowUserToAddRows = false;
            this.dgUsers.AllowUserToDeleteRows = false;
            this.dgUsers.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgUsers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgUsers.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colLogoff,
            this.colUsername,
            this.colApplication,
            this.colComputerName});
            this.dgUsers.ContextMenuStrip = this.cmUsers;
            this.dgUsers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgUsers.Location = new System.Drawing.Point(0, 0);
            this.dgUsers.MultiSelect = false;
            this.dgUsers.Name = "dgUsers";
            this.dgUsers.ReadOnly = true;
            this.dgUsers.RowHeadersVisible = false;
            this.dgUsers.Size = new System.Drawing.Size(489, 259);
            this.dgUsers.TabIndex = 0;
            this.dgUsers.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgUsers_CellContentClick);
            // 
            // colLogoff
            // 
            this.colLogoff.HeaderText = "Çıkış";
            this.colLogoff.Image = global::NetUpdate.Properties.Resources._1008_BaseNF_16x16;
            this.colLogoff.Name = "colLogoff";
            this.colLogoff.ReadOnly = true;
            this.colLogoff.Width = 40;
            // 
            // colUsername
            // 
            this.colUsername.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colUsername.DataPropertyName = "UserName";
            this.colUsername.HeaderText = "Kullanıcı Adı";
            this.colUsername.Name = "colUsername";
            this.colUsername.ReadOnly = true;
            // 
            // colApplication
            // 
            this.colApplication.DataPropertyName = "AppName";
            this.colApplication.HeaderText = "Uygulama";
            this.colApplication.Name = "colApplication";
            this.colApplication.ReadOnly = true;
            // 
            // colComputerName
            // 
            this.colComputerName.DataPropertyName = "ComputerName";
            this.colComputerName.HeaderText = "Bilgisayar Adı";
            this.colComputerName.Name = "colComputerName";
            this.colComputerName.ReadOnly = true;
            // 
            // cmUsers
            // 
            this.cmUsers.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsLogoffAll});
            this.cmUsers.Name = "cmUsers";
            this.cmUsers.Size = new System.Drawing.Size(215, 26);
            // 
            // tsLogoffAll
            // 
            this.tsLogoffAll.Name = "tsLogoffAll";
            this.tsLogoffAll.Size = new System.Drawing.Size(214, 22);
            this.tsLogoffAll.Text = "Tüm Bağlantıları Sonlandır";
            this.tsLogoffAll.Click += new System.EventHandler(this.tsLogoffAll_Click);
            // 
            // UsersForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(489, 259);
            this.Controls.Add(this.dgUsers);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "UsersForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Aktif Kullanıcılar";
            this.Load += new System.EventHandler(this.UsersForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgUsers)).EndInit();
            this.cmUsers.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.DataGridView dgUsers;
        private System.Windows.Forms.DataGridViewImageColumn colLogoff;
        private System.Windows.Forms.DataGridViewTextBoxColumn colUsername;
        private System.Windows.Forms.DataGridViewTextBoxColumn colApplication;
        private System.Windows.Forms.DataGridViewTextBoxColumn colComputerName;
        private System.Windows.Forms.ContextMenuStrip cmUsers;
        private System.Windows.Forms.ToolStripMenuItem tsLogoffAll;
    }
}
