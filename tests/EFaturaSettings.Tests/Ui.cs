using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace EFaturaSettings.Tests
{
    // Reaches a form's controls and handlers as the user does, and answers the modal dialogs a job
    // shows: message boxes (their texts are collected) and, through handle, any other dialog.
    internal static class Ui
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Get<T>(object owner, string name)
        {
            for (var type = owner.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, Any);
                if (field != null) return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        public static void Click(Form form, string button)
        {
            var control = Get<Control>(form, button);
            Assert.True(control.Enabled, button + " is disabled");
            ((IButtonControl)control).PerformClick();
            Application.DoEvents();
        }

        public static void Invoke(object owner, string method, params object[] args)
        {
            owner.GetType().GetMethod(method, Any).Invoke(owner, args);
        }

        /// <summary>
        /// Runs the action; message boxes it shows are answered with answer, other modal forms are given
        /// to handle (which returns whether it took the form). Returns the message boxes' texts.
        /// </summary>
        public static List<string> Dialogs(Action action, DialogResult answer = DialogResult.OK, Func<Form, bool> handle = null)
        {
            var texts = new List<string>();
            var done = new HashSet<Form>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !done.Contains(f)).ToList())
                    {
                        if (form.GetType().Name == "MessageBoxForm")
                        {
                            done.Add(form);
                            texts.Add(Get<string>(form, "msgbox_text"));
                            form.DialogResult = answer;
                        }
                        else if (handle != null && handle(form))
                            done.Add(form);
                    }
                };
                timer.Start();
                action();
            }
            return texts;
        }

        public static void Pick(Telerik.WinControls.UI.RadDropDownList list, Func<object, bool> match)
        {
            list.Items.First(i => match(i.DataBoundItem)).Selected = true;
        }

        public static void Pick(Telerik.WinControls.UI.RadDropDownList list, string text)
        {
            list.Items.First(i => i.Text == text).Selected = true;
        }

        /// <summary>
        /// Types the text into the edit box of a list, which leaves the selection to the form.
        /// </summary>
        public static void Type(ComboBox list, string text)
        {
            Get<TextBox>(list, "textbox_ctrl").Text = text;
        }

        /// <summary>
        /// Answers an open file dialog with path.
        /// </summary>
        public static Func<Form, bool> OpenFile(OpenFileDialog dialog, string path)
        {
            return f =>
            {
                if (f != Get<Form>(dialog, "form")) return false;
                Get<ComboBox>(dialog, "fileNameComboBox").Text = path;
                f.BeginInvoke((Action)(() => Get<Button>(dialog, "openSaveButton").PerformClick()));
                return true;
            };
        }

        /// <summary>
        /// Binds the web-service form's tree to one site holding directory, as the IIS listing does, and
        /// selects the directory.
        /// </summary>
        public static void SelectSite(WebServiceSettingsForm form, VirtualDirectory directory)
        {
            var tree = Get<Telerik.WinControls.UI.RadTreeView>(form, "iisTree");
            tree.DataSource = new List<WebSite> { new WebSite { Name = "Default Web Site", VirtualDirectories = new List<VirtualDirectory> { directory } } };
            tree.DisplayMember = "Name\\Name";
            tree.ChildMember = "WebSite\\VirtualDirectories";
            tree.SelectedNode = (Telerik.WinControls.UI.RadTreeNode)tree.Nodes[0].Nodes[0];
        }

        public static T Show<T>(T form) where T : Form
        {
            form.Show();
            Application.DoEvents();
            return form;
        }
    }
}
