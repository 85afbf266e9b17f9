/*
 * Holds the settings that NetSqlBulkInsert and MyFileDataReader read, with defaults set in the
 * constructor.
 */
using System;
using System.Runtime.InteropServices;

namespace NetSqlBulk
{
    [ComVisible(true)]
    [Guid("DB3230C2-85E0-449E-9210-649CCB8D3F60")]
    public class NetSqlBulkInsertOptions
    {
        public string HostName;
        public string DatabaseName;
        public string DBUserName;
        public string DBUserPassword;
        public string DestinationTableName;

        public int BatchSize;
        public int BulkCopyTimeout;
        public string FilePath;
        public string FieldTerminator;
        public int FieldCount;
        public Boolean KeepIdentity;

        /// <summary>
        /// 0 selects SQL Server; any other value takes the Oracle paths.
        /// </summary>
        public int DatabaseType;

        public NetSqlBulkInsertOptions()
        {
            this.BatchSize = 100000;
            this.BulkCopyTimeout = 30;
            // The reader splits on this as a literal string, so the default is the two characters
            // slash and t.
            this.FieldTerminator = "/t";
            this.FieldCount = 0;
            this.KeepIdentity = false;
        } 
    }

}
