using System;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;

namespace EFaturaSettings
{
    /// <summary>
    /// Edits a database connection: server, database (SQL Server only; left empty for Oracle), user and
    /// password. ConnectionStringBuilder holds the edited connection after OK.
    /// </summary>
    public class DataSourceDialog : Form
    {
        /// <summary>
        /// Keys, Captions and _fields line up by index and must keep the same length and order.
        /// Index 3 must stay Password because it is masked below.
        /// </summary>
        private static readonly string[] Keys = { "Data Source", "Initial Catalog", "User Id", "Password" };
        private static readonly string[] Captions = { "Sunucu", "Veritabanı (SQL Server)", "Kullanıcı", "Şifre" };
        private readonly TextBox[] _fields = new TextBox[Keys.Length];

        public DataSourceDialog(DbConnectionStringBuilder connectionStringBuilder)
        {
            ConnectionStringBuilder = connectionStringBuilder;
            Text = "Veritabanı Bağlantısı";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            // 40 pixels for the button row plus 28 per field. With 4 keys the client height is
            // 152.
            ClientSize = new Size(360, 40 + Keys.Length * 28);
            for (int i = 0; i < Keys.Length; i++)
            {
                object value;
                Controls.Add(new Label { Text = Captions[i], Location = new Point(10, 13 + i * 28), AutoSize = true });
                _fields[i] = new TextBox { Location = new Point(150, 10 + i * 28), Width = 200, Name = "txt" + Keys[i].Replace(" ", "") };
                // A key missing from the builder shows as an empty box.
                _fields[i].Text = connectionStringBuilder.TryGetValue(Keys[i], out value) ? Convert.ToString(value) : "";
                Controls.Add(_fields[i]);
            }
            _fields[3].UseSystemPasswordChar = true;
            var ok = new Button { Text = "Tamam", DialogResult = DialogResult.OK, Location = new Point(194, ClientSize.Height - 30) };
            var cancel = new Button { Text = "İptal", DialogResult = DialogResult.Cancel, Location = new Point(275, ClientSize.Height - 30) };
            // The builder is replaced only on OK. Cancel leaves ConnectionStringBuilder as it was
            // passed in.
            ok.Click += (sender, e) => ConnectionStringBuilder = Build();
            Controls.AddRange(new Control[] { ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public DbConnectionStringBuilder ConnectionStringBuilder { get; private set; }

        private DbConnectionStringBuilder Build()
        {
            // Starts from a new copy, so keys outside the four survive and the caller's builder
            // object is not changed.
            var builder = new DbConnectionStringBuilder { ConnectionString = ConnectionStringBuilder.ConnectionString };
            for (int i = 0; i < Keys.Length; i++)
            {
                // Removed first so that an emptied box drops the key instead of keeping its old
                // value.
                builder.Remove(Keys[i]);
                if (!string.IsNullOrEmpty(_fields[i].Text))
                    builder[Keys[i]] = _fields[i].Text;
            }
            return builder;
        }
    }
}
