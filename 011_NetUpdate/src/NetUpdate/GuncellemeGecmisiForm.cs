/*
 * Shows a filterable grid of update history records fetched from the NetUpdate service. On load,
 * GetUpdateHistories requests the list over HTTP, and Utils.ToDataTable turns it into the table
 * the grid binds to. A failed request is reported in a message box and leaves the grid unbound.
 * The click and formatting handlers both read each row's "_data" cell as an UpdateHistory and act
 * only on the "Sonuç" column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace NetUpdate
{
    public class GuncellemeGecmisiForm : Form
    {
        private IContainer components;
        private BindingSource updateHistoryBindingSource;
        private Zuby.ADGV.AdvancedDataGridView updateHistoryGridView;

        public GuncellemeGecmisiForm()
        {
            InitializeComponent();
        }

        public string ClientPcName { get; set; }

        private List<UpdateHistory> _updateHistoryList = new List<UpdateHistory>();
        private DataTable _updateHistoryGridDT;

        /// <summary>
        /// The method is async void so it can await the request inside the Load event. Returning
        /// from the catch skips all the binding steps below.
        /// </summary>
        private async void GuncellemeGecmisiForm_Load(object sender, EventArgs e)
        {
            try
            {
                _updateHistoryList = await GetUpdateHistories();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            _updateHistoryGridDT = Utils.ToDataTable(_updateHistoryList);

            updateHistoryGridView.DataSource = _updateHistoryGridDT;
            updateHistoryGridView.Columns[updateHistoryGridView.ColumnCount - 1].Visible = false; // data sütununu gizleme.
            
            updateHistoryGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            Utils.WidthToDataGridView<UpdateHistory>(updateHistoryGridView);
        }

        /// <summary>
        /// Creates a new HttpClient per call, using the address from
        /// Program.GetNetUpdateServiceAddress. A non-success status returns null instead of
        /// throwing, while network errors propagate to the Load handler's catch.
        /// </summary>
        private async Task<List<UpdateHistory>> GetUpdateHistories()
        {
            using (HttpClient client = new HttpClient())
            {
                client.BaseAddress = new Uri(Program.GetNetUpdateServiceAddress());
                HttpResponseMessage response = await client.GetAsync($"api/updates/getUpdateHistories");

                if (response.IsSuccessStatusCode)
                {
                    return JsonConvert.DeserializeObject<List<UpdateHistory>>(await response.Content.ReadAsStringAsync());
                }

                return null;
            }
        }

        /// <summary>
        /// One history record, deserialized from the service's JSON. Inckeyno and IsSuccess carry
        /// no GridColInfo; the handlers reach them through the row's UpdateHistory object.
        /// </summary>
        public class UpdateHistory
        {
            public int Inckeyno { get; set; }

            [GridColInfo("Bilgisayar Adı", typeof(string), visible: true, 0x0, true)]
            public string PcName { get; set; }

            [GridColInfo("IP Adresi", typeof(string), visible: true, 0x0, true)]
            public string IP { get; set; }

            [GridColInfo("Sürüm", typeof(string), visible: true, 0x0, true)]
            public string Version { get; set; }

            [GridColInfo("Gönderim Zamanı", typeof(string), visible: true, 125, true)]
            public DateTime RequestDate { get; set; }

            [GridColInfo("İşlem Baş. Zamanı", typeof(string), visible: true, 125, true)]
            public DateTime? StartDate { get; set; }

            [GridColInfo("İşlem Bit. Zamanı", typeof(string), visible: true, 125, true)]
            public DateTime? CompleteDate { get; set; }

            [GridColInfo("Eski Sürüm", typeof(string), visible: true, 0x0, true)]
            public string OldVersion { get; set; }

            [GridColInfo("Yeni Sürüm", typeof(string), visible: true, 0x0, true)]
            public string NewVersion { get; set; }


            public bool? IsSuccess { get; set; }

            /// <summary>
            /// Derived from IsSuccess: null gives an empty string, false gives "Hatalı", and true
            /// gives "Başarılı". This attribute's title is the column name the handlers compare
            /// against.
            /// </summary>
            [GridColInfo("Sonuç", typeof(string), visible: true, 0x0, true)]
            public string IsSuccessEkr
            {
                get
                {
                    if (!IsSuccess.HasValue)
                    {
                        return "";
                    }
                    if (!IsSuccess.Value)
                    {
                        return "Hatalı";
                    }
                    return "Başarılı";
                }
            }

            [GridColInfo("PaketNo", typeof(string), visible: true, 0x0, true)]
            public int PackageID { get; set; }

        }

        /// <summary>
        /// Opens the error form for that record's Inckeyno only when the click is on a data row in
        /// the Sonuç column and IsSuccess is false. Null and true results do nothing, and header
        /// clicks (RowIndex -1) are ignored.
        /// </summary>
        private void updateHistoryGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (updateHistoryGridView.Columns[e.ColumnIndex].Name == "Sonuç" && e.RowIndex >= 0)
            {
                var rowData = updateHistoryGridView.Rows[e.RowIndex].Cells["_data"].Value;
                if (rowData != null)
                {
                    UpdateHistory updateHistory = (UpdateHistory)rowData;
                    if (updateHistory.IsSuccess != null && !updateHistory.IsSuccess.Value)
                    {
                        IstemciGuncellemeHataForm form = new IstemciGuncellemeHataForm(updateHistory.Inckeyno);
                        form.Show();
                    }
                }
            }
        }

        /// <summary>
        /// Draws failed results in red and underlined, matching exactly the rows the click handler
        /// responds to. Header rows are skipped before the _data cell is read, since RowIndex is
        /// negative there.
        /// </summary>
        private void updateHistoryGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            var rowData = updateHistoryGridView.Rows[e.RowIndex].Cells["_data"].Value;
            if (rowData != null)
            {
                UpdateHistory updateHistory = (UpdateHistory)rowData;
                if (updateHistoryGridView.Columns[e.ColumnIndex].Name == "Sonuç")
                {
                    if (updateHistory.IsSuccess == false)
                    {
                        e.CellStyle.ForeColor = Color.Red;
                        e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Underline);
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docks the grid to fill the form, blocks new rows, and enables ADGV filtering and
        /// sorting. It also attaches the CellContentClick, CellFormatting and Load handlers that
        /// drive the form.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            updateHistoryBindingSource = new BindingSource(components);
            updateHistoryGridView = new Zuby.ADGV.AdvancedDataGridView();
            ((ISupportInitialize)updateHistoryBindingSource).BeginInit();
            ((ISupportInitialize)updateHistoryGridView).BeginInit();
            SuspendLayout();
            // 
            // updateHistoryGridView
            // 
            updateHistoryGridView.AllowUserToAddRows = false;
            updateHistoryGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            updateHistoryGridView.Dock = DockStyle.Fill;
            updateHistoryGridView.FilterAndSortEnabled = true;
            updateHistoryGridView.FilterStringChangedInvokeBeforeDatasourceUpdate = true;
            updateHistoryGridView.Location = new Point(0, 0);
            updateHistoryGridView.Margin = new Padding(2);
            updateHistoryGridView.MaxFilterButtonImageHeight = 23;
            updateHistoryGridView.Name = "updateHistoryGridView";
            updateHistoryGridView.RightToLeft = RightToLeft.No;
            updateHistoryGridView.RowHeadersVisible = false;
            updateHistoryGridView.RowHeadersWidth = 62;
            updateHistoryGridView.RowTemplate.Height = 28;
            updateHistoryGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            updateHistoryGridView.Size = new Size(1081, 292);
            updateHistoryGridView.SortStringChangedInvokeBeforeDatasourceUpdate = true;
            updateHistoryGridView.TabIndex = 1;
            updateHistoryGridView.CellContentClick += new DataGridViewCellEventHandler(updateHistoryGridView_CellContentClick);
            updateHistoryGridView.CellFormatting += new DataGridViewCellFormattingEventHandler(updateHistoryGridView_CellFormatting);
            // 
            // GuncellemeGecmisiForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1081, 292);
            Controls.Add(updateHistoryGridView);
            Margin = new Padding(2);
            MinimumSize = new Size(539, 306);
            Name = "GuncellemeGecmisiForm";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Güncelleme Geçmişi";
            Load += new EventHandler(GuncellemeGecmisiForm_Load);
            ((ISupportInitialize)updateHistoryBindingSource).EndInit();
            ((ISupportInitialize)updateHistoryGridView).EndInit();
            ResumeLayout(false);
        }
    }
}
