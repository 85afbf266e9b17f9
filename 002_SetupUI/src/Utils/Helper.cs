/*
 * Gathers WPF and Windows Installer utilities with no shared state: a two-bool multi-value
 * converter to Visibility, an upward visual-tree search for a LoadingPanel, and a modern-UI
 * message dialog with localized buttons. It also extracts an embedded MSI to the temp folder,
 * queries products through MsiGetProductInfo, reads fields by reflection (which SetupExtensions
 * uses to reach MsiParser's handle) and checks whether a local TCP port is free.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using FirstFloor.ModernUI.Windows.Controls;
using SetupUI.Controls;
using WindowsInstaller;

namespace SetupUI.Utils
{
    public class Helper : IMultiValueConverter
    {
        /// <summary>
        /// Expects at least two bound values. The result is Visible only when the first is true and
        /// the second false: (true,false) is Visible, while (true,true) and (false,x) are
        /// Collapsed. Any non-bool value falls back to Visible.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(values[0] is bool) || !(values[1] is bool)) return Visibility.Visible;
            var firstIsFalse = !(bool)values[0];
            return ((bool)values[1] || firstIsFalse) ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// One-way converter: bindings must not try to write values back.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Starts from the parent, not from child itself, and recurses up the visual tree. It
        /// returns null once the root is passed without meeting a LoadingPanel.
        /// </summary>
        public static LoadingPanel FindPageControl(DependencyObject child)
        {
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);
            if (parentObject == null) return null;
            LoadingPanel parent = parentObject as LoadingPanel;
            return parent ?? FindPageControl(parentObject);
        }

        /// <summary>
        /// show message dialog
        /// </summary>
        /// <param name="text">text to show</param>
        /// <param name="title">title of the dialog</param>
        /// <param name="button">dialog button(s)</param>
        /// <param name="owner">dialog owner. can be null</param>
        /// <returns></returns>
        public static MessageBoxResult ShowMessage(string text, string title, MessageBoxButton button, Window owner = null)
        {
            // The text is rendered as BBCode, so markup in it is interpreted rather than shown as
            // written.
            BBCodeBlock block = new BBCodeBlock
            {
                BBCode = text,
                Margin = new Thickness(0, 0, 0, 8)
            };
            ModernDialog dlg = new ModernDialog
            {
                Title = title,
                Content = block,
                MinHeight = 0,
                MinWidth = 0,
                MaxHeight = 480,
                MaxWidth = 640
            };

            if (owner != null)
                dlg.Owner = owner;

            // GetButtons is lazy, so the captions are set only when the dialog enumerates this
            // sequence.
            dlg.Buttons = GetButtons(dlg, button);

            // Modal call; it blocks until the dialog closes.
            dlg.ShowDialog();
            return dlg.MessageBoxResult;
        }

        /// <summary>
        /// get dialog buttons
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="button"></param>
        /// <returns></returns>
        private static IEnumerable<Button> GetButtons(ModernDialog owner, MessageBoxButton button)
        {
            // Each branch sets captions on the dialog's own buttons and yields them in display
            // order. It then ends the iterator, so the later branches never run.
            if (button == MessageBoxButton.OK)
            {
                owner.OkButton.Content = "Tamam";
                yield return owner.OkButton;
                yield break;
            }

            if (button == MessageBoxButton.OKCancel)
            {
                owner.OkButton.Content = "Tamam";
                owner.CancelButton.Content = "İptal";
                yield return owner.OkButton;
                yield return owner.CancelButton;
                yield break;
            }


            if (button == MessageBoxButton.YesNo)
            {
                owner.YesButton.Content = "Evet";
                owner.NoButton.Content = "Hayır";
                yield return owner.YesButton;
                yield return owner.NoButton;
                yield break;
            }


            if (button == MessageBoxButton.YesNoCancel)
            {
                owner.YesButton.Content = "Evet";
                owner.NoButton.Content = "Hayır";
                owner.CancelButton.Content = "İptal";
                yield return owner.YesButton;
                yield return owner.NoButton;
                yield return owner.CancelButton;
            }
        }

        /// <summary>
        /// msi haricinde başka bir kaynaktan okunup çıkarılıyor
        /// </summary>
        /// <param name="msiResourceName"></param>
        /// <returns></returns>
        public static string ExtractMsiFromResource(string msiResourceName)
        {
            string filename = msiResourceName;
            // The filename is the last dot-separated segment before .msi. For example,
            // SetupUI.Resources.Product.msi yields Product.msi, and a name with no other dot is
            // used whole.
            int lastIndex = msiResourceName.Replace(".msi", "").LastIndexOf(".", StringComparison.InvariantCulture);
            if (lastIndex != -1)
                filename = msiResourceName.Substring(lastIndex + 1);

            // The file goes to the user's temp folder, and FileMode.Create overwrites a copy left
            // by an earlier run.
            string path = Path.Combine(Path.GetTempPath(), filename);

            var assembly = Assembly.GetExecutingAssembly();

            using (Stream stream = assembly.GetManifestResourceStream(msiResourceName))
            {
                using (FileStream fileStreamOut = new FileStream(path, FileMode.Create))
                {
                    // Copies one byte per iteration, up to the resource's length.
                    for (int i = 0; i < stream.Length; i++)
                        fileStreamOut.WriteByte((byte)stream.ReadByte());
                    fileStreamOut.Close();
                }
            }
            return path;
        }

        /// <summary>
        /// Uses InstallDate only as a probe: Success means installed, UnknownProduct means not
        /// installed, and any other error throws.
        /// </summary>
        public static bool IsInstalled(string productCode)
        {
            const int INSTALLDATELENGTH = 2048;

            var p = new System.Text.StringBuilder(INSTALLDATELENGTH);
            uint pdwLength = INSTALLDATELENGTH;

            var res = MsiInterop.MsiGetProductInfo(productCode,
                 "InstallDate",
                 p,
                 ref pdwLength);

            switch (res)
            {
                case MsiError.Success:
                    return true;

                case MsiError.UnknownProduct:
                    return false;

                default:
                    throw new Exception(res.ToString());
            }
        }

        public static Version GetVersion(string productCode)
        {
            const int INSTALLDATELENGTH = 2048;
            var p = new System.Text.StringBuilder(INSTALLDATELENGTH);
            uint pdwLength = INSTALLDATELENGTH;

            var res = MsiInterop.MsiGetProductInfo(productCode,
                 "ProductVersion",
                 p,
                 ref pdwLength);

            switch (res)
            {
                case MsiError.Success:
                    Version ver;
                    Version.TryParse(p.ToString(), out ver);
                    return ver;

                case MsiError.UnknownProduct:
                    return new Version(0, 0, 0, 0);

                default:
                    throw new Exception(res.ToString());
            }
        }

        /// <summary>
        /// Binds public and non-public, instance and static fields, so private members such as
        /// MsiParser's db can be read. A missing name leaves field null, and the GetValue call then
        /// throws NullReferenceException.
        /// </summary>
        public static object GetInstanceField(Type type, object instance, string fieldName)
        {
            BindingFlags bindFlags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            FieldInfo field = type.GetField(fieldName, bindFlags);
            return field.GetValue(instance);
        }

        /// <summary>
        /// A port counts as taken if any active TCP connection uses it locally or any listener is
        /// bound to it. For example, port 8080 with a listener on it returns false.
        /// </summary>
        public static bool CheckTcpPortAvailability(int port)
        {
            IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();

            //Gets activeTcpConnections list
            TcpConnectionInformation[] activeTcpConnections = ipGlobalProperties.GetActiveTcpConnections();

            //Checks whether the portNumber exists in activeTcpConnections list
            if (!activeTcpConnections.All(tcpi => tcpi.LocalEndPoint.Port != port))
                return false;

            //Gets activeTcpListeners list
            var activeTcpListeners = ipGlobalProperties.GetActiveTcpListeners();

            //Checks whether the portNumber exists in activeTcpListeners list
            return activeTcpListeners.All(tcpi => tcpi.Port != port);
        }
    }
}
