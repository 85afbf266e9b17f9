using System;
using NetSqlBulk;

namespace BulkInsertFile
{
    // Loads a delimited text file into a table through NetSqlBulkInsert on its Oracle path (DatabaseType 1),
    // as a COM caller does.
    internal static class Program
    {
        /// <summary>
        /// Returns 2 on wrong usage, 1 when the load throws and 0 on success.
        /// </summary>
        private static int Main(string[] args)
        {
            if (args.Length != 7)
            {
                Console.Error.WriteLine("usage: BulkInsertFile.exe <file> <table> <host[:port]/database> <user> <password> <field terminator> <field count>");
                return 2;
            }
            // The arguments map by position, so their order must match the usage line exactly.
            var options = new NetSqlBulkInsertOptions
            {
                DatabaseType = 1,
                FilePath = args[0],
                DestinationTableName = args[1],
                HostName = args[2],
                DBUserName = args[3],
                DBUserPassword = args[4],
                FieldTerminator = args[5],
                FieldCount = int.Parse(args[6])
            };
            try
            {
                new NetSqlBulkInsert().BulkInsertFromFile(options);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
            // Reached only after BulkInsertFromFile returns without throwing.
            Console.WriteLine(args[0] + " loaded into " + args[1]);
            return 0;
        }
    }
}
