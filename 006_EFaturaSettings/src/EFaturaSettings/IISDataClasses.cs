/*
 * Plain data holders that the IIS scanning code fills and returns inside a result object. A site
 * owns its virtual directories. Each directory carries its address list, its pool state and the
 * settings read from its Web.config, and the save routine writes those settings back.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using EFaturaContracts.Result;

namespace EFaturaSettings
{
    /// <summary>
    /// IIS web site data
    /// </summary>
    public class WebSite
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ApplicationPool { get; set; }
        public string FolderPath { get; set; }
        public List<VirtualDirectory> VirtualDirectories { get; set; }
    }
    /// <summary>
    /// Virtual directory data
    /// </summary>
    public class VirtualDirectory
    {
        public string Name { get; set; }
        public string Path { get; set; }
        public string ApplicationPool { get; set; }
        public AppPoolState AppPoolState { get; set; }
        public bool IsEFaturaSite { get; set; }
        public bool IsEFaturaTest { get; set; }

        /// <summary>
        /// Holds -1 when the Web.config has no BranchCode entry, 0 when that entry does not parse
        /// as an integer, and also 0 when the directory path does not exist.
        /// </summary>
        public int BranchCode { get; set; }
        public List<string> AdressList { get; set; }

        public DbConnectionStringBuilder ConnectionStringBuilder { get; set; }

        public string BinPath
        {
            // Empty when Path is null or empty; otherwise the "bin" subfolder under Path, which
            // the bin-only copy clears and refills.
            get { return string.IsNullOrEmpty(Path) ? string.Empty : System.IO.Path.Combine(Path, "bin"); }
        }

        public string Schema { get; set; }
        public string OldSchema { get; set; }
        public string ReceivedDocumentsPath { get; set; }
    }
    /// <summary>
    /// Result wrapper of server request functions
    /// </summary>
    public class WebSiteListResult : BaseResult
    {
        public List<WebSite> EFaturaWebSites { get; set; }
    }
}
