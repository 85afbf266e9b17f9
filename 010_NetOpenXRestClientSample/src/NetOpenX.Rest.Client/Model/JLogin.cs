/*
 * Carries a branch, DorlevelUser and database credentials for one login; an unset DbType is MSSQL,
 * the only JNVTTipi value, and BranchCode is 0.
 */
namespace NetOpenX.Rest.Client.Model
{
    public enum JNVTTipi
    {
        MSSQL
    }

    public class JLogin
    {
        public int BranchCode { get; set; }
        public string DorlevelUser { get; set; }
        public string DorlevelPassword { get; set; }
        public JNVTTipi DbType { get; set; }
        public string DbName { get; set; }
        public string DbUser { get; set; }
        public string DbPassword { get; set; }
    }
}
