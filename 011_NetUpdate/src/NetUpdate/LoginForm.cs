/*
 * Shows a fixed login dialog whose Giriş button runs Login instead of closing the form. Login asks
 * the SSO client for a console login. Only a success code stores the credentials, writes an info
 * log entry and sets DialogResult to OK, which closes the dialog. Any other result keeps the
 * dialog open with an error text. Cancel or Escape close the dialog with Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dorlevel.Framework.SsoService.SsoContracts.Enums;

namespace NetUpdate
{
    /// <summary>
    /// Logs in to the SSO service as a console user. OK only after a successful login, which also
    /// keeps the user name and password in Program.LoginInfo for a restart after a self-update.
    /// </summary>
    public class LoginForm : Form
    {
        internal readonly TextBox txtUserName = new TextBox { Location = new Point(110, 20), Width = 180 };
        internal readonly TextBox txtPassword = new TextBox { Location = new Point(110, 50), Width = 180, UseSystemPasswordChar = true };
        internal readonly Label lblMessage = new Label { Location = new Point(15, 82), Size = new Size(280, 30), ForeColor = Color.Red };

        public LoginForm()
        {
            Text = "Dorlevel Güncelleme Aracı - Giriş";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(310, 155);
            // DialogResult.None keeps a click from closing the dialog by itself; only the success
            // path in Login sets OK.
            var btnOk = new Button { Text = "Giriş", Location = new Point(134, 118), DialogResult = DialogResult.None };
            var btnCancel = new Button { Text = "İptal", Location = new Point(215, 118), DialogResult = DialogResult.Cancel };
            btnOk.Click += (sender, e) => Login();
            Controls.AddRange(new Control[]
            {
                new Label { Text = "Kullanıcı Adı", Location = new Point(15, 23), AutoSize = true }, txtUserName,
                new Label { Text = "Şifre", Location = new Point(15, 53), AutoSize = true }, txtPassword,
                lblMessage, btnOk, btnCancel
            });
            // Enter runs Login through btnOk, and Escape closes the dialog through btnCancel.
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        internal void Login()
        {
            object[] authParams;
            var response = Program.GetClient().LoginToConsole(txtUserName.Text, txtPassword.Text, LoginType.Normal, out authParams);
            // Any result code other than Success counts as a failed login, whatever the reason.
            if (response.ResultCode == ResultCodes.Success)
            {
                // User name and password are joined with one space between them.
                Program.LoginInfo = txtUserName.Text + " " + txtPassword.Text;
                LogMe.Add("Login " + txtUserName.Text, LogType.Info);
                // Setting DialogResult on a modal form closes it, and ShowDialog then returns OK
                // to the caller.
                DialogResult = DialogResult.OK;
            }
            else
                lblMessage.Text = "Hatalı kullanıcı adı veya şifre.";
        }
    }
}
