/*
 * Loads a delimited text file into a SQL Server or Oracle table with the bulk-copy classes, driven
 * by a NetSqlBulkInsertOptions object from a COM caller. BulkInsertFromFile opens the file through
 * MyFileDataReader first and builds the bulk-copy object from connection strings made out of the
 * options. For Oracle it then fills the reader's shared type list from the table schema, and
 * WriteToServer streams the rows. Failures are rethrown with the reader's current row and column.
 * HasOracleDataAccess reports whether an Oracle connection with the given credentials opens.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.InteropServices;

using Oracle.DataAccess.Client;

namespace NetSqlBulk
{
    //
    // SqlBulkInsert
    //
    // Modality for calling from VBA VB6 function:
    // dim a as new NetSqlBulkInsert.NetSqlBulkInsert
    // dim b as new NetSqlBulkInsert.NetSqlBulkInsertOptions
	// b.DatabaseType = 0 for Sql Server - 1 for Oracle
    // b.destinationtableName = "test2"
    // b.Filepath = "c:\test.txt"
    // b.Hostname = "(local)"
    // b.DBUserName = "sa"
    // b.Dbuserpassword = "<password>"
    // b.Databasename = "northwind"
    // b.FieldTerminator I used / t to specify tab
    // the field count specify the number of field in the file txt
    // b.FieldCount = 4
    // call a.BulkInsertFromFile(b)
    //

    [ComVisible(true)]
    [Guid("373806A0-C99A-4362-8B60-4B8A3DDF1A21")]
    public class NetSqlBulkInsert
    {

        /// <summary>
        /// Test if Oracle.DataAccess is installed in the machine
        /// </summary>
        public Boolean HasOracleDataAccess(NetSqlBulkInsertOptions Options)
        {

            // Any exception while building the copier or opening or closing its connection yields
            // false, so true needs a reachable server and valid credentials.
            try {
                OracleBulkCopy MyOracleBulkCopy = new OracleBulkCopy("Data Source=" + Options.HostName + ";User id=" + Options.DBUserName + ";Password=" + Options.DBUserPassword + ";");
                MyOracleBulkCopy.Connection.Open();
                MyOracleBulkCopy.Connection.Close();
                return true;
            } catch {
                return false;
            }
        }




        /// <summary>
        /// Insert data in Sql Server or Oracle table from Text file
        /// </summary>
        public void BulkInsertFromFile(NetSqlBulkInsertOptions Options)
        {



            try
            {

                // Starts empty and is handed to the reader by reference; the Oracle branch fills
                // it later, and for SQL Server it stays empty.
                List<Type> TypeList = new List<Type>();
                // Created outside the inner try, so an error opening the file skips the row/column
                // wrapping and goes straight to the outer catch.
                MyFileDataReader MyFileDataReader = new MyFileDataReader(Options, TypeList);
                {
                    try
                    {

                        SqlBulkCopy BulkCopy_SQL = null;
                        OracleBulkCopy BulkCopy_Oracle = null;

                        // KeepIdentity only changes the SQL Server copier, which then keeps the
                        // file's identity values; both Oracle branches build the same object.
                        if (Options.KeepIdentity == false)
                        {
                            if (Options.DatabaseType == 0)
                                BulkCopy_SQL = new SqlBulkCopy("Data Source=" + Options.HostName + ";Initial Catalog=" + Options.DatabaseName + ";User id=" + Options.DBUserName + ";Password=" + Options.DBUserPassword + ";");
                            else
                                BulkCopy_Oracle = new OracleBulkCopy("Data Source=" + Options.HostName + ";User id=" + Options.DBUserName + ";Password=" + Options.DBUserPassword + ";");

                        }
                        else
                        {
                            if (Options.DatabaseType == 0)
                                BulkCopy_SQL = new SqlBulkCopy("Data Source=" + Options.HostName + ";Initial Catalog=" + Options.DatabaseName + ";User id=" + Options.DBUserName + ";Password=" + Options.DBUserPassword + ";", SqlBulkCopyOptions.KeepIdentity);
                            else
                                BulkCopy_Oracle = new OracleBulkCopy("Data Source=" + Options.HostName + ";User id=" + Options.DBUserName + ";Password=" + Options.DBUserPassword + ";");
                        }


                        if (Options.DatabaseType == 0)
                        {
                            BulkCopy_SQL.DestinationTableName = Options.DestinationTableName;
                            BulkCopy_SQL.BatchSize = Options.BatchSize;
                            BulkCopy_SQL.BulkCopyTimeout = Options.BulkCopyTimeout;
                        }
                        else
                        {
                            BulkCopy_Oracle.DestinationTableName = Options.DestinationTableName;
                            BulkCopy_Oracle.BatchSize = Options.BatchSize;
                            BulkCopy_Oracle.BulkCopyTimeout = Options.BulkCopyTimeout;

                            // reads columns type
                            if (!System.Text.RegularExpressions.Regex.IsMatch(Options.DestinationTableName ?? "", @"^[A-Za-z0-9_$#.""]+\z"))
                                throw new ArgumentException("Invalid destination table name.");
                            // Opened explicitly because the schema query below runs on this
                            // connection before WriteToServer.
                            BulkCopy_Oracle.Connection.Open();
                            OracleCommand objOraCommand = new OracleCommand();
                            objOraCommand.Connection = BulkCopy_Oracle.Connection;
                            // The name has already passed the pattern check (non-empty; letters,
                            // digits, _, $, #, dot, double quote). WHERE 1=2 returns no rows, only
                            // column metadata.
                            objOraCommand.CommandText = "SELECT * FROM " + Options.DestinationTableName + " WHERE 1=2";
                            objOraCommand.CommandType = System.Data.CommandType.Text;
                            OracleDataReader myDataReader = objOraCommand.ExecuteReader();
                            // Types are added in table column order, and GetValue indexes them by
                            // the field's position in the file, so field i must match table column
                            // i.
                            for (int iCount = 0; iCount < myDataReader.FieldCount; iCount++)
                            {
                                Type type = myDataReader.GetFieldType(iCount);
                                TypeList.Add(type);
                            }

                        }

                        // WriteToServer calls Read per line and asks for each column's value, so
                        // parsing and its failures happen inside this call.
                        if (Options.DatabaseType == 0)
                            BulkCopy_SQL.WriteToServer(MyFileDataReader);
                        else
                            BulkCopy_Oracle.WriteToServer(MyFileDataReader);

                        if (Options.DatabaseType == 0)
                            BulkCopy_SQL.Close();
                        else
                            BulkCopy_Oracle.Close();

                    }
                    catch (Exception ex)
                    {
                        if (MyFileDataReader != null)
                            throw new Exception(ex.Message + Environment.NewLine + "Current Row Index: " + MyFileDataReader.CurrentIndex.ToString() + " - Current Column Index: " + MyFileDataReader.CurrentColIndex.ToString(), ex);
                    }
                    finally
                    {
                        // Runs on success and on failure, so the file is released either way.
                        if (MyFileDataReader != null)
                            MyFileDataReader.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

    }




}
