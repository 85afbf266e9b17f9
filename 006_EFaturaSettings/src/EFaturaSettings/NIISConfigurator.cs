/*
 * Reads the local IIS metabase through ADSI directory entries and reads the Web.config files of
 * virtual directories, then writes both back. A scan walks each numeric site and the virtual
 * directories under its root entries. It builds URLs from the site bindings and fills each
 * directory from the first Web.config found under its path. A copy mirrors files, creates a
 * matching IIS virtual directory and rewrites the copied Web.config through the same save routine.
 * Saves and bin copies end by recycling or starting the pool. Public methods return failures as
 * result objects rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.DirectoryServices;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using EFaturaContracts;
using EFaturaContracts.Result;

namespace EFaturaSettings
{
    /// <summary>
    /// Class that handles all Iis Configuration operations
    /// </summary>
    public static class NIISConfigurator
    {
        /// <summary>
        /// Retrieves all IISWebSites and their Configured virtual directories
        /// </summary>
        /// <returns></returns>
        public static WebSiteListResult FindEFaturaWebsites()
        {
            var webSiteList = new List<WebSite>();

            // Declared outside the try so the finally block can close it however the scan ends.
            DirectoryEntry iisWebServer = null;

            // Only the server-unavailable COM error gets its own message. Any other COMException
            // is returned as an error result with the exception details.
            try {
                iisWebServer = new DirectoryEntry("IIS://localhost/W3SVC");

                // Checked once per scan. When the AppPools metabase node cannot be bound, sites
                // are read without AppPoolId and WebSite.ApplicationPool stays null.
                var hasAppPool = HasApplicationPools();
                foreach (DirectoryEntry server in iisWebServer.Children) {
                    int siteId;
                    // Only children of class IIsWebServer whose name parses as an integer are
                    // treated as sites, and the parsed name becomes WebSite.Id; every other child
                    // of W3SVC is skipped.
                    if (server.SchemaClassName != "IIsWebServer" || !int.TryParse(server.Name, out siteId)) continue;

                    // Name and Description both take the ServerComment value.
                    var ws = new WebSite
                    {
                        Id = siteId,
                        Name = server.Properties["ServerComment"].Value.ToString()
                        ,
                        Description = server.Properties["ServerComment"].Value.ToString(),
                        FolderPath = GetFolderPath(server),
                        VirtualDirectories = new List<VirtualDirectory>()
                    };

                    // Plain and secure bindings are merged into one list of base URLs, each ending
                    // in "/", and every virtual directory of this site reuses that list.
                    var adressList = ParseBindings(server.Properties["Serverbindings"].Value);
                    adressList.AddRange(ParseBindings(server.Properties["Securebindings"].Value));

                    if (hasAppPool) {
                        ws.ApplicationPool = server.Properties["AppPoolId"].Value.ToString();
                    }
                    // Virtual directories are taken only from the direct children of
                    // IIsWebVirtualDir entries under the site, so entries nested deeper are not
                    // listed.
                    foreach (DirectoryEntry root in server.Children) {
                        if (root.SchemaClassName != "IIsWebVirtualDir") continue;

                        foreach (DirectoryEntry virtualDir in root.Children) {
                            // A missing Path gives an empty path and IsEFaturaSite false. A
                            // missing AppPoolId gives an empty pool name and Unknown state,
                            // without querying the pool.
                            var dir = new VirtualDirectory
                            {
                                Name = virtualDir.Name,
                                Path = virtualDir.Properties["Path"].Value == null ? string.Empty : virtualDir.Properties["Path"].Value.ToString(),
                                ApplicationPool = virtualDir.Properties["AppPoolId"].Value == null ? string.Empty : virtualDir.Properties["AppPoolId"].Value.ToString(),
                                AppPoolState = virtualDir.Properties["AppPoolId"].Value == null ? AppPoolState.Unknown : GetAppPoolState(virtualDir.Properties["AppPoolId"].Value.ToString()),
                                IsEFaturaSite = virtualDir.Properties["Path"].Value != null && IsEFaturaSite(virtualDir.Properties["Path"].Value.ToString())
                            };

                            dir.AdressList = new List<string>();
                            // Each base URL is joined with the directory name and the service
                            // page: a base ending in ":80/" and a directory named "Test" give one
                            // ending in ":80/Test/EfaturaService.asmx".
                            foreach (var address in adressList) {
                                dir.AdressList.Add($"{address}{dir.Name}/{"EfaturaService.asmx"}");
                            }

                            // Fills the Web.config values. If the path does not exist, the
                            // directory keeps its defaults, including BranchCode 0.
                            FillEFaturaParams(dir);
                            ws.VirtualDirectories.Add(dir);
                        }
                    }
                    webSiteList.Add(ws);
                }

                // The result is Success even when no site entry was collected; only the message
                // changes.
                return new WebSiteListResult
                {
                    EFaturaWebSites = webSiteList,
                    ResultCode = ResultCodes.Success,
                    ResultMessage = webSiteList.Count == 0 ? Properties.Resources.NoEFaturaSiteFound : string.Empty
                };
            } catch (COMException ex) {
                if (ex.ErrorCode == -2147023174) //Server Unavailable
                    return new WebSiteListResult
                    {
                        ResultCode = ResultCodes.Error,
                        ResultMessage =
                            Properties.Resources.CouldNotConnectToIIS
                    };
                // Any other COM failure reports the full exception text instead of a resource
                // message.
                return new WebSiteListResult
                {
                    ResultCode = ResultCodes.Error,
                    ResultMessage = ex.ToString()
                };
            } catch (Exception ex) {
                return new WebSiteListResult
                {
                    ResultCode = ResultCodes.Error,
                    ResultMessage = ex.ToString()
                };
            } finally {
                // Releases the binding to the W3SVC node whether the scan returned normally or
                // through a catch.
                if (iisWebServer != null) iisWebServer.Close();
            }
        }

        /// <summary>
        /// Returns the Path of the child entry named ROOT, compared case-insensitively through
        /// invariant upper-casing. No such child, a null Path value or any exception gives an empty
        /// string, so the scan goes on.
        /// </summary>
        private static string GetFolderPath(DirectoryEntry server)
        {
            try {
                foreach (DirectoryEntry root in server.Children)
                    if (root.Name.ToUpper(CultureInfo.InvariantCulture) == "ROOT") return root.Properties["Path"].Value.ToString();
                return string.Empty;
            } catch (Exception) {
                return string.Empty;
            }
        }

        /// <summary>
        /// Reading SchemaClassName is what forces the entry to bind to the metabase. A null entry,
        /// an empty class name or an exception during the lookup all count as not valid.
        /// </summary>
        private static bool IsValidMetabasePath(DirectoryEntry entry)
        {
            try {
                if (entry != null && !string.IsNullOrEmpty(entry.SchemaClassName)) return true;
            } catch {
                // Stock catch block.
            }
            return false;
        }

        /// <summary>
        /// The scan uses this to decide whether AppPoolId can be read from site entries.
        /// </summary>
        private static bool HasApplicationPools()
        {
            var poolsRoot = new DirectoryEntry("IIS://localhost/W3SVC/AppPools");
            return IsValidMetabasePath(poolsRoot);
        }
        /// <summary>
        /// Copies only bin folder of site from from to destination
        /// </summary>
        /// <param name="siteId"></param>
        /// <param name="source"></param>
        /// <param name="destination"></param>
        /// <returns></returns>
        public static BaseResult CopyOnlyDlls(int siteId, VirtualDirectory source, VirtualDirectory destination)
        {
            // Replaces the destination bin folder with the source's, then recycles the
            // destination's pool so the new assemblies are loaded. A copy exception becomes an
            // error result and skips the recycle; a recycle failure is swallowed inside the
            // recycle method.
            try {
                CopyVirtDirBinContent(source, destination);
                RecycleApplicationPool(destination.ApplicationPool);
                return new BaseResult { ResultCode = ResultCodes.Success };
            } catch (Exception ex) {
                return new BaseResult
                {
                    ResultCode = ResultCodes.Error,
                    ResultMessage = ex.ToString()
                };
            }
        }
        /// <summary>
        /// Copies selected virtual directory to a destination
        /// </summary>
        /// <param name="siteId"></param>
        /// <param name="source"></param>
        /// <param name="destination"></param>
        /// <returns></returns>
        public static BaseResult CopyVirtualDirectory(int siteId, VirtualDirectory source, VirtualDirectory destination)
        {
            try {
                // Files are copied before the metabase entry is created, so a file failure returns
                // an error without touching IIS.
                CopyVirtDirContent(source, destination);

                // get a DirectoryEntry object that represents the virtual directory to copy from
                var actionPath = $"IIS://localhost/W3SVC/{siteId}/Root";

                // Binds the root of the given site; with siteId 3 the path ends in "W3SVC/3/Root".
                var childEntry = new DirectoryEntry(actionPath);

                var childSchemaClass = childEntry.SchemaClassName;
                // The new entry is created only when the root's class name ends in Server or
                // VirtualDir. Otherwise the files are copied, but no IIS entry is made and no
                // Web.config is rewritten, and Success is still returned.
                if (childSchemaClass.EndsWith("Server") ||
                    childSchemaClass.EndsWith("VirtualDir")) {
                    var children = childEntry.Children;

                    // The child's class is the root's class with "Service" replaced by
                    // "VirtualDir", so a root of class IIsWebVirtualDir gives a child of the same
                    // class.
                    var di = children.Add(destination.Name, childSchemaClass.Replace("Service", "VirtualDir"));
                    di.Properties["Path"][0] = destination.Path;
                    di.Properties["AccessScript"][0] = true;

                    di.Properties["AppFriendlyName"][0] = destination.Name;
                    di.Properties["AppIsolated"][0] = "1"; //High
                    di.Properties["AppRoot"][0] = "/LM" + actionPath.Substring(actionPath.IndexOf("/", "IIS://".Length, StringComparison.InvariantCultureIgnoreCase)) + "/" + destination.Name;

                    // The new entry runs in the source's pool. The save below recycles the pool
                    // named in destination.ApplicationPool.
                    di.Properties["AppPoolId"][0] = source.ApplicationPool;
                    // Until CommitChanges, the new entry and its property values exist only in the
                    // cached entry and are not written to the metabase.
                    di.CommitChanges();

                    // The copied Web.config is then rewritten with the destination's settings. A
                    // failure there is returned as the result of the copy.
                    var saveResult = SaveEFaturaParams(destination);
                    if (saveResult.ResultCode != ResultCodes.Success) return saveResult;
                }
                return new BaseResult { ResultCode = ResultCodes.Success };
            } catch (Exception ex) {
                return new BaseResult
                {
                    ResultCode = ResultCodes.Error,
                    ResultMessage = ex.ToString()
                };
            }
        }
        //Copy folder structure and files
        private static void CopyVirtDirContent(VirtualDirectory source, VirtualDirectory destination)
        {
            //Clear destination folder before copying
            if (Directory.Exists(destination.Path)) {
                // Destination paths are built by replacing the source path text with the
                // destination path: with source "C:\A" and destination "C:\B", "C:\A\bin\x.dll"
                // maps to "C:\B\bin\x.dll".
                foreach (var path in Directory.GetFiles(source.Path, "*.*", SearchOption.AllDirectories))
                    if (File.Exists(path.Replace(source.Path, destination.Path))) File.Delete(path.Replace(source.Path, destination.Path));

                // The whole destination tree is removed, including files with no counterpart in
                // the source, so the copy starts from an empty folder.
                Directory.Delete(destination.Path, true);
            }
            //Copy Folder Structure
            Directory.CreateDirectory(destination.Path);
            // Every folder is created before any file is copied, so each File.Copy target
            // directory exists. File.Copy is called without overwrite, which succeeds because the
            // destination was just emptied.
            foreach (string dirPath in Directory.GetDirectories(source.Path, "*", SearchOption.AllDirectories)) Directory.CreateDirectory(dirPath.Replace(source.Path, destination.Path));

            //Copy-Overwrite files
            foreach (string newPath in Directory.GetFiles(source.Path, "*.*", SearchOption.AllDirectories)) File.Copy(newPath, newPath.Replace(source.Path, destination.Path));
        }

        //Copy bin folder
        private static void CopyVirtDirBinContent(VirtualDirectory source, VirtualDirectory destination)
        {
            //Clear destination folder before copying
            if (Directory.Exists(destination.BinPath)) {
                // Same mirroring as the full copy, but rooted at the two bin folders. An empty
                // Path gives an empty BinPath, which the Directory calls reject by throwing, and
                // the caller returns that as an error result.
                foreach (var path in Directory.GetFiles(source.BinPath, "*.*", SearchOption.AllDirectories))
                    if (File.Exists(path.Replace(source.BinPath, destination.BinPath))) File.Delete(path.Replace(source.BinPath, destination.BinPath));

                Directory.Delete(destination.BinPath, true);
            }
            //Copy Folder Structure
            Directory.CreateDirectory(destination.BinPath);
            // Subfolders of bin are recreated first so the file copies below have their target
            // folders.
            foreach (string dirPath in Directory.GetDirectories(source.BinPath, "*", SearchOption.AllDirectories)) Directory.CreateDirectory(dirPath.Replace(source.BinPath, destination.BinPath));

            //Copy-Overwrite files
            foreach (string newPath in Directory.GetFiles(source.BinPath, "*.*", SearchOption.AllDirectories)) File.Copy(newPath, newPath.Replace(source.BinPath, destination.BinPath));
        }

        /// <summary>
        /// A directory counts as a site of this service when the named web service assembly appears
        /// anywhere below it; a directory that does not exist gives false.
        /// </summary>
        private static bool IsEFaturaSite(string path)
        {
            if (!Directory.Exists(path)) return false;
            return Directory.GetFiles(path, "Dorlevel.EFatura.WebService.dll", SearchOption.AllDirectories).Length > 0;
        }

        /// <summary>
        /// Reads from the first Web.config that the recursive search returns. Each key is applied
        /// only when its add element exists, so absent keys leave the directory's existing values.
        /// An XML load error propagates and ends the scan with an error result.
        /// </summary>
        private static void FillEFaturaParams(VirtualDirectory virtualDirectory)
        {
            if (!Directory.Exists(virtualDirectory.Path)) return;
            if (string.IsNullOrEmpty(virtualDirectory.Path)) return;

            var files = Directory.GetFiles(virtualDirectory.Path, "Web.config", SearchOption.AllDirectories);
            if (!files.Any()) return;

            var xmlDoc = new XmlDocument();
            xmlDoc.Load(files.First());

            //Get params from web.config
            var xmlNode = xmlDoc.SelectSingleNode("//appSettings//add[@key='Test']");
            // Test becomes true only for the exact value "1"; any other value sets it false.
            if (xmlNode != null && xmlNode.Attributes != null) virtualDirectory.IsEFaturaTest = xmlNode.Attributes["value"].Value == "1";

            xmlNode = xmlDoc.SelectSingleNode("//appSettings//add[@key='Schema']");
            if (xmlNode != null && xmlNode.Attributes != null) virtualDirectory.Schema = xmlNode.Attributes["value"].Value;

            xmlNode = xmlDoc.SelectSingleNode("//appSettings//add[@key='OldSchema']");
            if (xmlNode != null && xmlNode.Attributes != null) virtualDirectory.OldSchema = xmlNode.Attributes["value"].Value;

            xmlNode = xmlDoc.SelectSingleNode("//appSettings//add[@key='ReceivedDocumentsPath']");
            if (xmlNode != null && xmlNode.Attributes != null) virtualDirectory.ReceivedDocumentsPath = xmlNode.Attributes["value"].Value;

            xmlNode = xmlDoc.SelectSingleNode("//connectionStrings//add[@name='DBConnectionString']");
            if (xmlNode != null && xmlNode.Attributes != null) {
                var connectionString = xmlNode.Attributes["connectionString"].Value;

                if (!string.IsNullOrEmpty(connectionString)) {
                    try {
                        // A connection string the builder cannot parse is ignored, leaving
                        // ConnectionStringBuilder null.
                        virtualDirectory.ConnectionStringBuilder = new DbConnectionStringBuilder { ConnectionString = connectionString };
                    } catch {
                        // Ignored
                    }
                }
            }

            //Get Branch Code
            xmlNode = xmlDoc.SelectSingleNode("//appSettings//add[@key='BranchCode']");
            // -1 marks a missing BranchCode key. When the key exists but its value is not an
            // integer, TryParse overwrites the -1 with 0.
            var branchCode = -1;
            if (xmlNode != null && xmlNode.Attributes != null) {
                int.TryParse(xmlNode.Attributes["value"].Value, out branchCode);
            }
            virtualDirectory.BranchCode = branchCode;
        }

        /// <summary>
        /// Writes the directory's values into the first Web.config found under its path, saves the
        /// file and recycles the pool. Only add elements that already exist are updated, except
        /// EncryptedDbPassword, which is created if missing. An empty path, no Web.config or any
        /// exception gives an error result.
        /// </summary>
        public static BaseResult SaveEFaturaParams(VirtualDirectory virtualDirectory)
        {
            try {
                if (string.IsNullOrEmpty(virtualDirectory.Path)) return new BaseResult { ResultCode = ResultCodes.Error, ResultMessage = Properties.Resources.VirDirPathNotFound };

                var files = Directory.GetFiles(virtualDirectory.Path, "Web.config", SearchOption.AllDirectories);
                if (!files.Any()) return new BaseResult { ResultCode = ResultCodes.Error, ResultMessage = Properties.Resources.WebConfigFileNotFound };

                var xmlDoc = new XmlDocument();
                xmlDoc.Load(files.First());

                //Set params from web.config
                var xmlNode = xmlDoc.SelectSingleNode("//appSettings//add[@key='Test']");
                // Written as "1" or "0", which the loader reads back as true only for "1".
                if (xmlNode != null && xmlNode.Attributes != null) xmlNode.Attributes["value"].Value = virtualDirectory.IsEFaturaTest ? "1" : "0";

                xmlNode = xmlDoc.SelectSingleNode("//appSettings//add[@key='BranchCode']");
                if (xmlNode != null && xmlNode.Attributes != null) xmlNode.Attributes["value"].Value = virtualDirectory.BranchCode.ToString();

                xmlNode = xmlDoc.SelectSingleNode("//appSettings//add[@key='Schema']");
                if (xmlNode != null && xmlNode.Attributes != null) xmlNode.Attributes["value"].Value = virtualDirectory.Schema;

                xmlNode = xmlDoc.SelectSingleNode("//appSettings//add[@key='OldSchema']");
                if (xmlNode != null && xmlNode.Attributes != null) xmlNode.Attributes["value"].Value = virtualDirectory.OldSchema;

                xmlNode = xmlDoc.SelectSingleNode("//appSettings//add[@key='ReceivedDocumentsPath']");
                if (xmlNode != null && xmlNode.Attributes != null) xmlNode.Attributes["value"].Value = virtualDirectory.ReceivedDocumentsPath;

                var encryptedNode = xmlDoc.SelectSingleNode("//appSettings//add[@key='EncryptedDbPassword']");

                xmlNode = xmlDoc.SelectSingleNode("//connectionStrings//add[@name='DBConnectionString']");
                if (xmlNode != null && xmlNode.Attributes != null) {
                    xmlNode.Attributes["connectionString"].Value = virtualDirectory.ConnectionStringBuilder.ConnectionString;
                    // The provider is chosen from the builder's keys: an "initial catalog" key
                    // selects System.Data.SqlClient, and anything else selects
                    // System.Data.OracleClient.
                    xmlNode.Attributes["providerName"].Value = virtualDirectory.ConnectionStringBuilder.ContainsKey("initial catalog") ? "System.Data.SqlClient" : "System.Data.OracleClient";
                }

                // The flag is set to "1" in every case. When the key is missing, a new add element
                // is appended to appSettings; if the file has no appSettings section, the new
                // element is not attached.
                if (encryptedNode != null && encryptedNode.Attributes != null) {
                    encryptedNode.Attributes["value"].Value = "1";
                } else {
                    var xmlElement = xmlDoc.CreateElement("add");

                    var xmlAttribute = xmlDoc.CreateAttribute("key");
                    xmlAttribute.Value = "EncryptedDbPassword";
                    var xmlAttribute2 = xmlDoc.CreateAttribute("value");
                    xmlAttribute2.Value = "1";

                    xmlElement.Attributes.Append(xmlAttribute);
                    xmlElement.Attributes.Append(xmlAttribute2);

                    var rootNode = xmlDoc.SelectSingleNode("//appSettings");
                    if (rootNode != null) {
                        rootNode.AppendChild(xmlElement);
                    }
                }

                // The file is saved before the recycle so the restarted pool reads the new values;
                // a failed recycle does not change the Success result.
                xmlDoc.Save(files.First());
                RecycleApplicationPool(virtualDirectory.ApplicationPool);

                return new BaseResult { ResultCode = ResultCodes.Success };
            } catch (Exception ex) {
                return new BaseResult
                {
                    ResultCode = ResultCodes.Error,
                    ResultMessage = ex.ToString()
                };
            }
        }

        ///Parses Binding value
        private static List<string> ParseBindings(object bindingValue)
        {
            List<string> returnValue = new List<string>();
            if (bindingValue == null)
                return returnValue;

            if (bindingValue is object[]) {
                foreach (var item in (object[])bindingValue) {
                    var splitted = item.ToString().Split(":".ToCharArray());

                    if (splitted.Length <= 1) continue;

                    var port = splitted[1];
                    returnValue.Add($"{(port == "443" ? "https" : "http")}://{(string.IsNullOrEmpty(splitted[0]) ? "localhost" : splitted[0])}:{port}/");

                    if (splitted.Length > 2 && !string.IsNullOrEmpty(splitted[2])) {
                        returnValue.Add($"{(port == "443" ? "https" : "http")}://{splitted[2]}:{port}/");
                    }
                }
            } else {
                var splitted = bindingValue.ToString().Split(":".ToCharArray());
                if (splitted.Length <= 1) return returnValue;

                var port = splitted[1];
                returnValue.Add($"{(port == "443" ? "https" : "http")}://{(string.IsNullOrEmpty(splitted[0]) ? "localhost" : splitted[0])}:{port}/");

                if (splitted.Length > 2 && !string.IsNullOrEmpty(splitted[2])) {
                    returnValue.Add($"{(port == "443" ? "https" : "http")}://{splitted[2]}:{port}/");
                }
            }
            return returnValue;
        }

        // returns the status of the application pool
        private static AppPoolState GetAppPoolState(string appPoolName)
        {
            // The pool is looked up under this machine's name. State 2 maps to Running and 4 to
            // Stopped. Any other value, or any failure such as a missing pool or a value that is
            // not an int, gives Unknown.
            var entry = "IIS://" + Environment.MachineName + "/W3SVC/AppPools/" + appPoolName;

            try {
                var dirEntry = new DirectoryEntry(entry);
                var state = (int)dirEntry.InvokeGet("AppPoolState");
                switch (state) {
                    case 2:
                        return AppPoolState.Running;
                    case 4:
                        return AppPoolState.Stopped;
                    default:
                        return AppPoolState.Unknown;
                }
            } catch {
                return AppPoolState.Unknown;
            }
        }

        private static AppPoolState GetAppPoolState(object stateObj)
        {
            // Same mapping for a raw property value: its text is parsed, and text that does not
            // parse gives 0 and so Unknown.
            if (stateObj != null) {
                int.TryParse(stateObj.ToString(), out var state);
                switch (state) {
                    case 2:
                        return AppPoolState.Running;
                    case 4:
                        return AppPoolState.Stopped;
                    default:
                        return AppPoolState.Unknown;
                }
            }
            return AppPoolState.Unknown;
        }

        /// <summary>
        /// A running pool is recycled and a stopped pool is started, while Unknown leaves the pool
        /// as it is. Every failure is swallowed, so the caller's result reflects only its copy or
        /// save.
        /// </summary>
        private static void RecycleApplicationPool(string appPoolName)
        {
            try {
                var entry = "IIS://" + Environment.MachineName + "/W3SVC/AppPools/" + appPoolName;
                var dirEntry = new DirectoryEntry(entry);

                var appPoolState = GetAppPoolState(dirEntry.InvokeGet("AppPoolState"));
                switch (appPoolState) {
                    case AppPoolState.Running:
                        dirEntry.Invoke("Recycle", null);
                        break;
                    case AppPoolState.Stopped:
                        dirEntry.Invoke("Start", null);
                        break;
                }
            } catch {
                // ignored
            }
        }
    }
}
