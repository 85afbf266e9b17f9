/*
 * Opens an 800x450 window centred on its parent. The window is filled by a read-only grid that
 * lists the notes' Descriptions in four columns, each bound by property name.
 */
using System.Drawing;
using System.Windows.Forms;
using static NetUpdate.MainForm;

namespace NetUpdate
{
    /// <summary>
    /// Shows change notes: file, patch version, note and link.
    /// </summary>
    public class LogForm : Form
    {
        /// <summary>
        /// The constructor adds the columns by hand, so AutoGenerateColumns is off; otherwise the
        /// grid would add a column for every property of the bound items.
        /// </summary>
        internal readonly DataGridView dgDescriptions = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, AutoGenerateColumns = false
        };

        public LogForm(DorlevelXML notes)
        {
            Text = "Değişiklik Notları";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(800, 450);
            // The FillWeights 20, 10, 50 and 20 sum to 100, so in Fill mode the description column
            // gets half the width, about 400 of 800 pixels.
            dgDescriptions.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Dosya", DataPropertyName = "FileName", FillWeight = 20 });
            dgDescriptions.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Sürüm", DataPropertyName = "PatchVersion", FillWeight = 10 });
            dgDescriptions.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Açıklama", DataPropertyName = "Description", FillWeight = 50 });
            dgDescriptions.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Bağlantı", DataPropertyName = "Link", FillWeight = 20 });
            // The columns exist before the data is bound, so each item's FileName, PatchVersion,
            // Description and Link land in the matching column.
            dgDescriptions.DataSource = notes.Descriptions;
            Controls.Add(dgDescriptions);
        }
    }
}
