// Stand-in for Microsoft.Data.ConnectionUI.Dialog's DataConnectionDialog: a Windows Forms dialog to pick a
// data source and provider and to enter the connection string.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.Data.ConnectionUI
{
    public class DataConnectionDialog : Form
    {
        private readonly ComboBox _sources = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox _providers = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox _connectionString = new TextBox { Dock = DockStyle.Top };

        public DataConnectionDialog()
        {
            DataSources = new List<DataSource>();
            UnspecifiedDataSource = new DataSource("", "<other>");
            Text = "Connection Properties";
            Width = 480;
            Height = 190;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(new Button { Text = "Cancel", DialogResult = DialogResult.Cancel });
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            Controls.Add(_connectionString);
            Controls.Add(_providers);
            Controls.Add(_sources);
            Controls.Add(buttons);
            _sources.SelectedIndexChanged += (s, e) =>
            {
                _providers.Items.Clear();
                _providers.Items.AddRange(((DataSource)_sources.SelectedItem).Providers.ToArray<object>());
                _providers.SelectedIndex = _providers.Items.Count > 0 ? 0 : -1;
            };
        }

        public ICollection<DataSource> DataSources { get; private set; }
        public DataSource UnspecifiedDataSource { get; private set; }
        public DataSource SelectedDataSource { get; set; }
        public DataProvider SelectedDataProvider { get; set; }
        public string ConnectionString { get; set; }

        public static DialogResult Show(DataConnectionDialog dialog)
        {
            dialog._sources.Items.AddRange(dialog.DataSources.ToArray<object>());
            dialog._sources.SelectedItem = dialog.SelectedDataSource;
            dialog._providers.SelectedItem = dialog.SelectedDataProvider;
            dialog._connectionString.Text = dialog.ConnectionString;
            var result = dialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                dialog.SelectedDataSource = (DataSource)dialog._sources.SelectedItem;
                dialog.SelectedDataProvider = (DataProvider)dialog._providers.SelectedItem;
                dialog.ConnectionString = dialog._connectionString.Text;
            }
            return result;
        }
    }
}
