/*
 * Shows the sessions logged in to the SSO service in a grid and lets the user end one or all of
 * them, refilling the grid from the service after each change.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace NetUpdate
{
    public partial class UsersForm : Form
    {
        List<MainForm.SsoUser> UserList = new List<MainForm.SsoUser>();
        public UsersForm()
        {
            InitializeComponent();
        }

        private void UsersForm_Load(object sender, EventArgs e)
        {
            dgUsers.AutoGenerateColumns = false;
            FillGrid();
        }

        public void FillGrid()
        {
            UserList.Clear();
            // Replaced with a fresh list rather than refilled, so the grid is rebound to the new
            // object.
            UserList = Program.GetOnlineUsers();
            dgUsers.DataSource = UserList;
        }

        private void dgUsers_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                // Compares against the logoff column's display position to find clicks on that
                // column, and uses the row's bound SsoUser. The grid is refreshed only when
                // LogoffOnlineUser confirms the removal.
                if (e.ColumnIndex == colLogoff.DisplayIndex)
                {
                    if (Program.LogoffOnlineUser(dgUsers.Rows[e.RowIndex].DataBoundItem as MainForm.SsoUser))
                    {
                        FillGrid();
                    }
                }
            }
        }

        private void tsLogoffAll_Click(object sender, EventArgs e)
        {
            Program.LogoffOnlineUsers();
            FillGrid();
        }
    }
}
