/*
 * Shapes that JSON as a wrapper holding a list, where each entry has a login, an optional send and
 * download branch code, and a Guid.
 */
using System.Collections.Generic;

namespace Dorlevel.EFatura.DataObjects.Entity
{
    /// <summary>
    /// Per-branch integrator credentials, kept as JSON in TBLEIMZAREG.S_YEDEK1.
    /// </summary>
    public class DetailBranches
    {
        public List<DetailBranchDisplay> DetailSettings { get; set; }
    }

    public class DetailBranchDisplay
    {
        public string User { get; set; }

        public string Password { get; set; }

        public short? SendBranch { get; set; }

        public short? DownloadBranch { get; set; }

        public string Guid { get; set; }
    }
}
