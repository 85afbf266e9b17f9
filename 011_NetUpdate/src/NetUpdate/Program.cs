/*
 * Starts the NetUpdate desktop tool and holds the single SSO client that the rest of the program
 * shares. Main requires an administrator, reads the SSO address from the registry, connects and
 * reads two license names. It then signs the user in, either through LoginForm or with credentials
 * passed on the command line, before running MainForm. GetClient lazily creates and reconnects one
 * static SsoClient, trying to start the local Windows service when the SSO host is this machine,
 * and the user-list and logoff helpers all go through it. On exit the program can replace its own
 * executable through a temporary batch script.
 */
using Microsoft.Win32;
using Dorlevel.Framework.SsoService.SsoContracts.DTO;
using Dorlevel.Framework.SsoService.SsoContracts.Enums;
using Dorlevel.Services.SsoAdminConsole.Config;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Principal;
using System.ServiceProcess;
using System.Windows.Forms;
using static NetUpdate.MainForm;

namespace NetUpdate
{
    static class Program
    {
        /// <summary>
        /// Default license names, overwritten in Main from the first and second license summaries
        /// the SSO service returns.
        /// </summary>
        public static string licTemelset = "ENTERPRISE";
        public static string licPersonel = "ENTERPRISE";

        /// <summary>
        /// Host:port/path of the SSO service without the leading "//" that GetClient adds. It is
        /// replaced by the registry value when one exists, and GetNetUpdateServiceAddress also
        /// takes its host from here.
        /// </summary>
        public static string SsoServicePath = "localhost:2023/DorlevelSsoService";
        /// <summary>
        /// Only when true may GetClient try to start the local SSO service after a failed connect.
        /// </summary>
        public static bool IsLocalSSO = false;
        public static bool DeleteOnClose = false;
        /// <summary>
        /// Read by DeleteSelf when DeleteOnClose is set: Source is copied over Target, and
        /// LoginInfo becomes the relaunched program's command line.
        /// </summary>
        public static string Source = "", Target = "", LoginInfo = "";
        public static string VirtualUICustomerId = "", VirtualUISerialKey = "";

        /// <summary>
        /// Ana giriş noktası.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Non-administrators only get a message, and the process ends without opening any
            // form.
            if (IsAdministrator())
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                LogMe.InitializeLogConfigurations();

                Object o;
                try
                {
                    // OpenSubKey returns null when the key is missing, so GetValue then throws and
                    // the catch below shows a message. The default values then stay in force and
                    // startup continues.
                    o = Registry.LocalMachine.OpenSubKey(@"Software\Dorlevel\9.0", false).GetValue("Sso");
                    if (o != null)
                        SsoServicePath = (string)o;

                    // The host is the text before the first ':'. For example,
                    // "srv01:2023/DorlevelSsoService" gives "SRV01". Only a host matching
                    // localhost, the machine name or the local IPv4 address lets GetClient try
                    // starting the local service.
                    var ssoHost = SsoServicePath.Split(':')[0].ToUpperInvariant();
                    if (ssoHost == "localhost".ToUpperInvariant() || ssoHost == Environment.MachineName.ToUpperInvariant() || ssoHost == GetLocalIPAddress())
                    {
                        IsLocalSSO = IsLocalServiceExist();
                    }
                    else IsLocalSSO = false;

                    LogMe.Add("Registry Check", LogType.Trace);
                    
                }
                catch (Exception ex)
                {
                    LogMe.Add("Registry check error:" + ex.Message, LogType.Error);
                    System.Windows.Forms.MessageBox.Show("Dorlevel registry bilgileri okunamadı.", "Hata", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                }

                // Without CheckForRemoteSSO, a failed connection ends the process inside
                // GetClient, so Client is connected from here on.
                GetClient();
                LogMe.Add("Connected to SSOClient", LogType.Trace);

                var response = Client.GetLicenses("0,2");
                if (response.ResultCode == Dorlevel.Framework.SsoService.SsoContracts.Enums.ResultCodes.Success)
                {
                    // A missing summary or name falls back to "XXX" instead of stopping startup.
                    try { licTemelset = response.LicenseSummaries[0].ProductName.ToUpperInvariant(); }
                    catch { licTemelset = "XXX"; }

                    try { licPersonel = response.LicenseSummaries[1].ProductName.ToUpperInvariant(); }
                    catch { licPersonel = "XXX"; }
                }

                // With arguments, args[0] and args[1] are used as user name and password for a
                // console login; this is also the path taken when DeleteSelf relaunches the
                // program with LoginInfo.
                if (args.Length == 0)
                {
                    LoginForm l = new LoginForm();
                    if (l.ShowDialog() == DialogResult.OK)
                    {
                        // Registered only after a successful login, so DeleteSelf can run only for
                        // a session that reached MainForm.
                        Application.ApplicationExit += new EventHandler(Application_ApplicationExit);
                        Application.Run(new MainForm(false));
                    }
                    else
                    {
                        LogMe.Add("Wrong username or password", LogType.Info);
                        Application.Exit();
                    }
                }
                else
                {
                    SsoClient Client = GetClient();
                    object[] results;
                    if (Client.LoginToConsole(args[0], args[1], LoginType.Normal, out results).ResultCode == Dorlevel.Framework.SsoService.SsoContracts.Enums.ResultCodes.Success)
                    {
                        Application.ApplicationExit += new EventHandler(Application_ApplicationExit);
                        Application.Run(new MainForm(true));
                    }
                    else
                    {
                        MessageBox.Show("Hatalı kullanıcı adı veya şifre.", "Hata", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        Application.Exit();
                    }
                }

                // Runs after Application.Run returns, closing the shared static client once the
                // main form is gone.
                if (Client != null)
                {
                    if (Client.CheckIfConnected()) Client.Disconnect();
                    Client.Dispose();
                }
            }
            else
            {
                MessageBox.Show("Lütfen yönetici olarak çalıştırınız.", "Hata", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
        }

        private static void Application_ApplicationExit(object sender, EventArgs e)
        {
            LogMe.Add("Application Exit", LogType.Trace);
            if (DeleteOnClose)
                DeleteSelf();
        }

        /// <summary>
        /// The batch script loops on del until the running executable can be removed, since Windows
        /// keeps the file locked until this process exits. It then copies Source to Target,
        /// restarts the executable with LoginInfo as arguments and deletes itself through %0.
        /// </summary>
        private static void DeleteSelf()
        {
            LogMe.Add("DeleteSelf", LogType.Trace);
            // Find temp path
            string systemTemp = Environment.GetEnvironmentVariable("TMP");

            string deleteScript =
                "@echo off" + Environment.NewLine +
                ":dele" + Environment.NewLine +
                "del /F /Q \"" + Application.ExecutablePath + "\"" + Environment.NewLine +
                "if Exist \"" + Application.ExecutablePath + "\" GOTO dele" + Environment.NewLine +
                "copy \"" + Source + "\" \"" + Target + "\"" + Environment.NewLine +
                "\"" + Application.ExecutablePath + "\" " + LoginInfo + Environment.NewLine +
                "del %0";

            // Out bat file
            string tmpFile = Path.GetRandomFileName() + ".bat";
            StreamWriter outBat = new StreamWriter(systemTemp + tmpFile);

            outBat.Write(deleteScript);
            outBat.Close();

            // Run
            Process pro = new Process();
            pro.StartInfo.FileName = systemTemp + tmpFile;
            pro.StartInfo.CreateNoWindow = true;
            pro.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            pro.StartInfo.UseShellExecute = true;
            // UseShellExecute lets the .bat start through its file association. The process is not
            // waited for, so this program can exit and release its file.
            pro.Start();
            pro.PriorityClass = ProcessPriorityClass.Normal;
        }

        private static SsoClient Client;
        /// <summary>
        /// Creates the client on first use and reconnects it when the connection is lost. After a
        /// failed connect it starts the local service and retries, if IsLocalSSO allows. If that
        /// also fails, a normal call shows an error and exits the process, while CheckForRemoteSSO
        /// true returns null so callers can probe availability.
        /// </summary>
        public static SsoClient GetClient(bool CheckForRemoteSSO = false)
        {
            LogMe.Add("Connecting SSOClient", LogType.Trace);
            if (Client == null) Client = new SsoClient();
            if (!Client.CheckIfConnected())
            {
                try { Client.Connect("//" + SsoServicePath); return Client; }
                catch
                {
                    try
                    {
                        if (IsLocalSSO && StartLocalService())
                        {
                            Client.Connect("//" + SsoServicePath);
                            return Client;
                        }
                    }
                    catch (Exception e)
                    {
                        LogMe.Add("SSOClient connection error:" + e.Message, LogType.Error);
                    }

                    if (!CheckForRemoteSSO)
                    {
                        System.Windows.Forms.MessageBox.Show("SSO bağlantı hatası, lütfen SSO servisini kontrol ediniz.", "Hata", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        // Exit ends the process, so the return null below is reached only when
                        // CheckForRemoteSSO is true.
                        System.Environment.Exit(0);
                    }

                    return null;
                }
            }
            else return Client;
        }

        /// <summary>
        /// Any failure, including a lost connection, ends the process; the -1 is only there so the
        /// method compiles.
        /// </summary>
        public static int GetOnlineCount()
        {
            try
            {
                var response = GetClient().GetLogins();
                return response.Count();
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("SSO bağlantı hatası, lütfen SSO servisini kontrol ediniz.", "Hata", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                System.Environment.Exit(0);
                return -1;
            }
        }

        public static bool LogoffOnlineUser(SsoUser login)
        {
            SsoClient Client = GetClient();

            try
            {
                Client.RemoveLogin(login.UId, login.Pid, login.AppId);

                // Success is checked by asking for the logins again: true only if no login with
                // the same UId, Pid and AppId remains. Any exception gives false.
                return !Client.GetLogins().Any(a => a.UId == login.UId && a.Pid == login.Pid && a.AppId == login.AppId);
            }
            catch
            { return false; }
        }

        /// <summary>
        /// Copies each login into an SsoUser so that UsersForm's grid can bind to it.
        /// </summary>
        public static List<SsoUser> GetOnlineUsers()
        {
            List<SsoUser> users = new List<SsoUser>();
            foreach (var login in GetClient().GetLogins())
            {
                SsoUser user = new SsoUser();
                user.UId = login.UId;
                user.Pid = login.Pid;
                user.UserName = login.Username;
                user.AppId = login.AppId;
                user.AppName = login.AppName;
                user.ComputerName = login.ComputerName;
                users.Add(user);
            }
            return users;
        }

        public static void LogoffOnlineUsers()
        {
            SsoClient Client = GetClient();
            LoginDTO[] Logins = Client.GetLogins();
            if (Logins.Count() > 0)
                foreach (var a in Logins) Client.RemoveLogin(a.UId, a.Pid, a.AppId);
        }

        public static string GetLocalIPAddress()
        {
            // Returned unchanged when no network is available or the lookup throws.
            string localIP = "127.0.0.1";
            try
            {
                if (NetworkInterface.GetIsNetworkAvailable())
                {
                    var host = Dns.GetHostEntry(Dns.GetHostName());
                    foreach (var ip in host.AddressList)
                    {
                        // The loop keeps overwriting, so with several IPv4 addresses the last one
                        // listed wins.
                        if (ip.AddressFamily == AddressFamily.InterNetwork)
                        {
                            localIP = ip.ToString();
                        }
                    }
                }
            }
            catch
            { }
            return localIP;
        }

        /// <summary>
        /// Polls the service status once a second after starting it, and returns false after 60
        /// polls (about a minute) without it reaching Running. A service that is already running
        /// returns true at once. Constructing the controller does not check the service, so a
        /// missing service throws on the Status read.
        /// </summary>
        public static bool StartLocalService()
        {
            int n = 0;
            System.ServiceProcess.ServiceController sc = new ServiceController("Dorlevel Sso Service");

            if (sc.Status != System.ServiceProcess.ServiceControllerStatus.Running)
            {
                sc.Start();
                while (sc.Status != System.ServiceProcess.ServiceControllerStatus.Running)
                {
                    System.Threading.Thread.Sleep(1000);
                    sc.Refresh();
                    n += 1;
                    if (n >= 60) return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same polling and 60-poll limit as StartLocalService, waiting for Stopped instead.
        /// </summary>
        public static bool StopLocalService()
        {
            int n = 0;
            ServiceController sc = new ServiceController("Dorlevel Sso Service");

            if (sc.Status != ServiceControllerStatus.Stopped)
            {
                sc.Stop();
                while (sc.Status != ServiceControllerStatus.Stopped)
                {
                    System.Threading.Thread.Sleep(1000);
                    sc.Refresh();
                    n += 1;
                    if (n >= 60) return false;
                }
            }
            return true;
        }

        public static bool IsLocalServiceRunning()
        {
            try
            {
                ServiceController sc = new ServiceController("Dorlevel Sso Service");
                return sc.Status == ServiceControllerStatus.Running;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Uses GetClient's probe mode, so an unreachable service returns false instead of ending
        /// the process.
        /// </summary>
        public static bool IsRemoteServiceRunning()
        {
            return GetClient(true) != null;
        }

        public static bool IsLocalServiceExist()
        {
            try
            {
                // Matches the exact service name; any error while listing services counts as not
                // installed.
                return ServiceController.GetServices().FirstOrDefault(s => s.ServiceName == "Dorlevel Sso Service") != null;
            }
            catch
            {
                return false;
            }
        }

        public static bool IsAdministrator()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        public static string GetNetUpdateServiceAddress()
        {
            try
            {
                var trimmedPath = SsoServicePath.TrimStart('/');
                var ssoParts = trimmedPath.Split(':');
                if (ssoParts.Length > 1)
                {
                    string iPAddress = ssoParts[0];
                    string port = Utils.GetNetUpdateServicePort();

                    return "http://" + iPAddress + ":" + port;
                }
                else throw new Exception();
            }
            catch (Exception)
            {
                throw new Exception("NetUpdate Servis adresi bulunamadı.");
            }
        }

        public static string GetCurrentAppVer()
        {
            try
            {
                Object o;
                o = Registry.LocalMachine.OpenSubKey(@"Software\Dorlevel\9.0", false).GetValue("CurrentAppVer");
                if (o != null)
                    return (string)o;
                return "";
            }
            catch (Exception ex)
            {
                LogMe.Add("Registry CurrentAppVer check error:" + ex.Message, LogType.Error);
                return "0.0.0.0";
            }
        }
    }
}
