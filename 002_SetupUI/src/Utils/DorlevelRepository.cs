/*
 * Writes a service address into one computer's TBLEIMZAREG row, inserting the row when it is
 * absent. UpdateConnectionAddrNetSrvByKey opens a connection from the base class and looks the key
 * up. It then reuses the same command for either an INSERT or an UPDATE. Both the schema prefix
 * and the parameter marker are chosen from DbProvider, so one method serves SQL Server and Oracle.
 */
using System;
using System.Data;
using System.Data.Common;

namespace SetupUI.Utils
{
    /// <summary>
    /// Records the service address for each computer in TBLEIMZAREG. On Oracle the table is
    /// qualified with the DORLEVEL schema.
    /// </summary>
    public class DorlevelRepository : BaseRepository
    {
        #region Sql

        /// <summary>
        /// {0} is the schema prefix: empty on SQL Server and "DORLEVEL." on Oracle. {1} is the
        /// parameter marker, "@" or ":". For example, the Oracle insert begins "INSERT INTO
        /// DORLEVEL.TBLEIMZAREG" and its values are ":COMPUTERNAME", and so on.
        /// </summary>
        private const string InsertEImzaRegSettingsSql = "INSERT INTO {0}TBLEIMZAREG (COMPUTERNAME,SIRKET,ISLETME_KODU,TEST,SEAL_USAGE,S_YEDEK2) VALUES ({1}COMPUTERNAME,{1}SIRKET,{1}ISLETME_KODU,{1}TEST,{1}SEAL_USAGE,{1}S_YEDEK2)";
        private const string UpdateEImzaRegSettingsSql = "UPDATE {0}TBLEIMZAREG SET S_YEDEK2={1}S_YEDEK2 WHERE COMPUTERNAME={1}COMPUTERNAME";

        #endregion

        /// <summary>
        /// Fixes Schema to DORLEVEL; on Oracle the base constructor opens a connection right away.
        /// </summary>
        public DorlevelRepository(string connectionString)
            : base(connectionString, "DORLEVEL")
        {
        }


        /// <summary>
        /// Returns true after the insert or update runs. Any exception from the queries is caught,
        /// returned as text in error, and gives false. Opening the connection sits outside the try,
        /// so a failure there reaches the caller instead.
        /// </summary>
        public bool UpdateConnectionAddrNetSrvByKey(string connAddrNetSrv, string netSrvKey, out string error)
        {
            bool result = false;
            error = string.Empty;
            using (var connection = CreateConnection())
            {
                connection.Open();
                var command = connection.CreateCommand();

                try
                {
                    // Uses the same formatting as the insert and update. On Oracle this becomes
                    // "SELECT COMPUTERNAME FROM DORLEVEL.TBLEIMZAREG WHERE COMPUTERNAME =
                    // :COMPUTERNAME", and on SQL Server the table is unqualified and the marker is
                    // @.
                    command.CommandText = string.Format("SELECT COMPUTERNAME FROM {0}TBLEIMZAREG WHERE COMPUTERNAME = {1}COMPUTERNAME"
                        , DbProvider == DbProviderType.SqlServer ? "" : string.Concat(Schema, ".")
                        , DbProvider == DbProviderType.SqlServer ? "@" : ":");
                    var paramKey = command.CreateParameter();
                    paramKey.ParameterName = "COMPUTERNAME";
                    paramKey.DbType = DbType.String;
                    // A null key is sent as DBNull.
                    paramKey.Value = (object)netSrvKey ?? DBNull.Value;
                    command.Parameters.Add(paramKey);
                    var ret = command.ExecuteScalar();
                    // The command is reused, so the lookup parameter must be removed before the
                    // insert or update adds its own COMPUTERNAME parameter.
                    command.Parameters.Clear();
                    // ExecuteScalar gives null when no row matches, which selects the insert; an
                    // existing row is only updated.
                    if (ret == null)
                    {
                        command.CommandText = string.Format(InsertEImzaRegSettingsSql
                            , DbProvider == DbProviderType.SqlServer ? "" : string.Concat(Schema, ".")
                            , DbProvider == DbProviderType.SqlServer ? "@" : ":");

                        var paramCN = command.CreateParameter();
                        paramCN.ParameterName = "COMPUTERNAME";
                        paramCN.DbType = DbType.String;
                        paramCN.Value = netSrvKey;
                        command.Parameters.Add(paramCN);

                        var paramCS = command.CreateParameter();
                        paramCS.ParameterName = "SIRKET";
                        paramCS.DbType = DbType.String;
                        // SIRKET also takes the key, the same value as COMPUTERNAME.
                        paramCS.Value = netSrvKey;
                        command.Parameters.Add(paramCS);

                        var paramIK = command.CreateParameter();
                        paramIK.ParameterName = "ISLETME_KODU";
                        paramIK.DbType = DbType.Int32;
                        // New rows get zero for ISLETME_KODU, TEST and SEAL_USAGE.
                        paramIK.Value = 0;
                        command.Parameters.Add(paramIK);

                        var paramT = command.CreateParameter();
                        paramT.ParameterName = "TEST";
                        paramT.DbType = DbType.Int32;
                        paramT.Value = 0;
                        command.Parameters.Add(paramT);

                        var paramSU = command.CreateParameter();
                        paramSU.ParameterName = "SEAL_USAGE";
                        paramSU.DbType = DbType.Int32;
                        paramSU.Value = 0;
                        command.Parameters.Add(paramSU);

                        var paramS = command.CreateParameter();
                        paramS.ParameterName = "S_YEDEK2";
                        paramS.DbType = DbType.String;
                        paramS.Value = connAddrNetSrv;
                        command.Parameters.Add(paramS);

                        command.ExecuteNonQuery();
                        result = true;
                    }
                    else
                    {
                        // The update changes only S_YEDEK2, and the other columns of an existing
                        // row keep their values.
                        command.CommandText = string.Format(UpdateEImzaRegSettingsSql
                            , DbProvider == DbProviderType.SqlServer ? "" : string.Concat(Schema, ".")
                            , DbProvider == DbProviderType.SqlServer ? "@" : ":");

                        var paramCN = command.CreateParameter();
                        paramCN.ParameterName = "COMPUTERNAME";
                        paramCN.DbType = DbType.String;
                        paramCN.Value = netSrvKey;
                        command.Parameters.Add(paramCN);

                        var paramS = command.CreateParameter();
                        paramS.ParameterName = "S_YEDEK2";
                        paramS.DbType = DbType.String;
                        paramS.Value = connAddrNetSrv;
                        command.Parameters.Add(paramS);

                        command.ExecuteNonQuery();
                        result = true;
                    }
                }
                catch (Exception e)
                {
                    // The full exception text, stack trace included, is returned.
                    error = e.ToString();
                    result = false;
                }
            }
            return result;
        }
    }
}
