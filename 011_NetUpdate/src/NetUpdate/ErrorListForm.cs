/*
 * Builds the dialog in code: a grid bound to the caller's file list and three buttons whose
 * DialogResult values end ShowDialog with OK, Retry or Cancel. The form keeps no state of its own;
 * the caller reads the result and acts on it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using static NetUpdate.MainForm;

namespace NetUpdate
{
    /// <summary>
    /// Lists the files that were not updated. OK goes on with the post-update steps, Retry scans the
    /// patches again, Cancel stops there.
    /// </summary>
    public class ErrorListForm : Form
    {
        /// <summary>
        /// Columns are not generated, so only the three added below appear, bound by property name
        /// to FileName, ShortPath and Status.
        /// </summary>
        internal readonly DataGridView dgFiles = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, AutoGenerateColumns = false
        };

        public ErrorListForm(List<DorlevelFile> files)
        {
            Text = "Güncellenemeyen Dosyalar";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(700, 350);
            dgFiles.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Dosya", DataPropertyName = "FileName" });
            dgFiles.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Dizin", DataPropertyName = "ShortPath" });
            dgFiles.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Durum", DataPropertyName = "Status" });
            dgFiles.DataSource = files;
            // Right-to-left flow puts the first button added, Cancel, at the far right.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            buttons.Controls.Add(new Button { Text = "İptal", DialogResult = DialogResult.Cancel, AutoSize = true });
            buttons.Controls.Add(new Button { Text = "Tekrar Dene", DialogResult = DialogResult.Retry, AutoSize = true });
            buttons.Controls.Add(new Button { Text = "Devam Et", DialogResult = DialogResult.OK, AutoSize = true });
            // The fill grid is added first because docking is laid out from the last-added control
            // back. That way the label and the buttons take their edges before the grid fills the
            // rest.
            Controls.Add(dgFiles);
            Controls.Add(new Label { Text = "Aşağıdaki dosyalar güncellenemedi. Güncelleme sonrası işlemlere devam edilsin mi?", Dock = DockStyle.Top, Height = 24 });
            Controls.Add(buttons);
        }
    }
}
