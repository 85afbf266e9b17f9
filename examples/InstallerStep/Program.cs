using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EFaturaContracts;
using Gui;
using IISCompatibility;
using SharpSetup.Base;
using SharpSetup.Prerequisites.Base;

namespace InstallerStep
{
    /// <summary>
    /// Does the installer host's part: shows InstallationTypeStep in a window, raises Entered and, on Next,
    /// MoveNext, prints the feature state, then asks the IIS 6 prerequisite for its name and status.
    /// usage: InstallerStep.exe [--next]   (--next: press Next without waiting for the user)
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            var form = new Form { Text = "Kurulum", ClientSize = new Size(400, 190) };
            var step = new InstallationTypeStep { Dock = DockStyle.Fill };
            var next = new Button { Text = "İleri >", Dock = DockStyle.Bottom };
            form.Controls.Add(step);
            form.Controls.Add(next);
            next.Click += (s, e) =>
            {
                step.OnMoveNext(new ChangeStepEventArgs());
                form.Close();
            };
            form.Shown += (s, e) =>
            {
                step.OnEntered();
                if (args.Contains("--next"))
                    form.BeginInvoke((MethodInvoker)next.PerformClick);
            };
            Application.Run(form);
            var model = Globals.GetVariable<EFModel>("EFModel");
            Console.WriteLine("EFModel: " + (model == null ? "-" : model.EFModule + " / " + model.EFIntegrator));
            Console.WriteLine("EFaturaWebService: " + MsiConnection.Instance.Features["EFaturaWebService"].State);

            var prerequisite = new IIS6CompatibilityPrerequisite();
            new PrerequisiteConfiguration(prerequisite, new PrerequisiteContext { ArchiveDirectory = Path.GetTempPath() });
            var status = prerequisite.GetStatus();
            Console.WriteLine(prerequisite.Name + ": " + status.Type + " (" + status.Description + ")");
        }
    }
}
