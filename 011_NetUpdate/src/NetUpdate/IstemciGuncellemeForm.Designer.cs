namespace NetUpdate
{
    partial class IstemciGuncellemeForm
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
            this.contextMenuStripRightClick = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuTumunuSec = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuTumunuKaldir = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripGuncelHaric = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripGuncelDahil = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemguncellemeGecmisi = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblStatus = new System.Windows.Forms.Label();
            this.btnGuncelle = new System.Windows.Forms.Button();
            this.checkClientsStatusTimer = new System.Windows.Forms.Timer(this.components);
            this.clientsGridView = new Zuby.ADGV.AdvancedDataGridView();
            this.contextMenuStripRightClick.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.clientsGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // contextMenuStripRightClick
            // 
            this.contextMenuStripRightClick.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextMenuStripRightClick.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuTumunuSec,
            this.toolStripMenuTumunuKaldir,
            this.toolStripGuncelHaric,
            this.toolStripGuncelDahil,
            this.toolStripMenuItemguncellemeGecmisi});
            this.contextMenuStripRightClick.Name = "contextMenuStripRightClick";
            this.contextMenuStripRightClick.Size = new System.Drawing.Size(222, 114);
            this.contextMenuStripRightClick.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripRightClick_Opening);
            // 
            // toolStripMenuTumunuSec
            // 
            this.toolStripMenuTumunuSec.Name = "toolStripMenuTumunuSec";
            this.toolStripMenuTumunuSec.Size = new System.Drawing.Size(221, 22);
            this.toolStripMenuTumunuSec.Text = "Tümünü Seç";
            this.toolStripMenuTumunuSec.Click += new System.EventHandler(this.toolStripMenuTumunuSec_Click);
            // 
            // toolStripMenuTumunuKaldir
            // 
            this.toolStripMenuTumunuKaldir.Name = "toolStripMenuTumunuKaldir";
            this.toolStripMenuTumunuKaldir.Size = new System.Drawing.Size(221, 22);
            this.toolStripMenuTumunuKaldir.Text = "Tümünü Kaldır";
            this.toolStripMenuTumunuKaldir.Click += new System.EventHandler(this.toolStripMenuTumunuKaldir_Click);
            // 
            // toolStripGuncelHaric
            // 
            this.toolStripGuncelHaric.Name = "toolStripGuncelHaric";
            this.toolStripGuncelHaric.Size = new System.Drawing.Size(221, 22);
            this.toolStripGuncelHaric.Text = "Güncellemelerden Hariç Tut";
            this.toolStripGuncelHaric.Click += new System.EventHandler(this.toolStripGuncelHaric_Click);
            // 
            // toolStripGuncelDahil
            // 
            this.toolStripGuncelDahil.Name = "toolStripGuncelDahil";
            this.toolStripGuncelDahil.Size = new System.Drawing.Size(221, 22);
            this.toolStripGuncelDahil.Text = "Güncellemelere Dahil Et";
            this.toolStripGuncelDahil.Click += new System.EventHandler(this.toolStripGuncelDahil_Click);
            // 
            // toolStripMenuItemguncellemeGecmisi
            // 
            this.toolStripMenuItemguncellemeGecmisi.Name = "toolStripMenuItemguncellemeGecmisi";
            this.toolStripMenuItemguncellemeGecmisi.Size = new System.Drawing.Size(221, 22);
            this.toolStripMenuItemguncellemeGecmisi.Text = "Güncelleme Geçmişi";
            this.toolStripMenuItemguncellemeGecmisi.Click += new System.EventHandler(this.toolStripMenuItemguncellemeGecmisi_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblStatus);
            this.panel1.Controls.Add(this.btnGuncelle);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 293);
            this.panel1.Margin = new System.Windows.Forms.Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1543, 36);
            this.panel1.TabIndex = 1;
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(3, 11);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(0, 13);
            this.lblStatus.TabIndex = 1;
            // 
            // btnGuncelle
            // 
            this.btnGuncelle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGuncelle.Location = new System.Drawing.Point(1389, 6);
            this.btnGuncelle.Margin = new System.Windows.Forms.Padding(2);
            this.btnGuncelle.Name = "btnGuncelle";
            this.btnGuncelle.Size = new System.Drawing.Size(146, 23);
            this.btnGuncelle.TabIndex = 0;
            this.btnGuncelle.Text = "Güncelle";
            this.btnGuncelle.UseVisualStyleBackColor = true;
            this.btnGuncelle.Click += new System.EventHandler(this.btnGuncelle_Click);
            // 
            // checkClientsStatusTimer
            // 
            this.checkClientsStatusTimer.Interval = 5000;
            this.checkClientsStatusTimer.Tick += new System.EventHandler(this.checkClientsStatusTimer_Tick);
            // 
            // clientsGridView
            // 
            this.clientsGridView.AllowUserToAddRows = false;
            this.clientsGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.clientsGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clientsGridView.FilterAndSortEnabled = true;
            this.clientsGridView.FilterStringChangedInvokeBeforeDatasourceUpdate = true;
            this.clientsGridView.Location = new System.Drawing.Point(0, 0);
            this.clientsGridView.MaxFilterButtonImageHeight = 23;
            this.clientsGridView.Name = "clientsGridView";
            this.clientsGridView.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.clientsGridView.RowHeadersVisible = false;
            this.clientsGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.clientsGridView.Size = new System.Drawing.Size(1543, 293);
            this.clientsGridView.SortStringChangedInvokeBeforeDatasourceUpdate = true;
            this.clientsGridView.TabIndex = 3;
            this.clientsGridView.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.clientsGridView_CellBeginEdit);
            this.clientsGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.clientsGridView_CellContentClick);
            this.clientsGridView.CellContextMenuStripNeeded += new System.Windows.Forms.DataGridViewCellContextMenuStripNeededEventHandler(this.clientsGridView_CellContextMenuStripNeeded);
            this.clientsGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.clientsGridView_CellFormatting);
            this.clientsGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.clientsGridView_CellValueChanged);
            this.clientsGridView.CurrentCellDirtyStateChanged += new System.EventHandler(this.clientsGridView_CurrentCellDirtyStateChanged);
            // 
            // IstemciGuncellemeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1543, 329);
            this.Controls.Add(this.clientsGridView);
            this.Controls.Add(this.panel1);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MinimumSize = new System.Drawing.Size(725, 343);
            this.Name = "IstemciGuncellemeForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "İstemci Güncelleme";
            this.Load += new System.EventHandler(this.IstemciGuncellemeForm_Load);
            this.contextMenuStripRightClick.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.clientsGridView)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnGuncelle;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripRightClick;
        private System.Windows.Forms.ToolStripMenuItem toolStripGuncelHaric;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuTumunuSec;
        private System.Windows.Forms.ToolStripMenuItem toolStripGuncelDahil;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuTumunuKaldir;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemguncellemeGecmisi;
        private System.Windows.Forms.Timer checkClientsStatusTimer;
        private Zuby.ADGV.AdvancedDataGridView clientsGridView;
        private System.Windows.Forms.Label lblStatus;
    }
}
