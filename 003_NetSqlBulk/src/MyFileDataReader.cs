/*
 * Presents a delimited text file as a forward-only IDataReader so a bulk-copy object can stream it
 * into a table. The constructor opens the file and takes the field count and terminator from the
 * options. Each Read pulls one line and splits it into Values2, then the bulk copier asks for each
 * column's value. For Oracle targets, GetValue turns each string into the column's CLR type from
 * TypeList, which the caller fills after construction; for SQL Server the raw strings pass
 * through.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.IO;

using System.Runtime.InteropServices;

namespace NetSqlBulk
{
    [ComVisible(false)]
    public class MyFileDataReader : IDataReader, System.IDisposable
    {

        /// <summary>
        /// Column count from the options; FieldCount returns it and GetValues loops over it,
        /// however many pieces the current line split into.
        /// </summary>
        private int fFieldCount;
        /// <summary>
        /// Fields of the current line. It starts as FieldCount empty slots, then Read replaces it
        /// with the array from Split, so its length follows the line.
        /// </summary>
        protected object[] Values2;
        /// <summary>
        /// Destination column types by ordinal. This is the caller's own list instance, so types it
        /// adds after construction show up here; it stays empty for SQL Server.
        /// </summary>
        private List<System.Type> TypeList;

        private NetSqlBulkInsertOptions fNetSqlBulkInsertOptions;


       protected StreamReader Stream { get; set; }
        protected Boolean Eof { get; set; }
        protected String CurrentRecord { get; set; }
        /// <summary>
        /// 1-based number of the last line read: 0 before the first Read, 1 after it.
        /// </summary>
        public int CurrentIndex { get; set; }
        /// <summary>
        /// Ordinal last asked for through GetValue, reset by each Read; together with CurrentIndex
        /// it locates a failing value in error messages.
        /// </summary>
        public int CurrentColIndex { get; set; }
        protected String[] FieldTerminator { get; set; }

        public MyFileDataReader(NetSqlBulkInsertOptions pNetSqlBulkInsertOptions, List<Type> pTypeList)
        {
            this.CurrentIndex = 0;
            this.CurrentColIndex = 0;
            
            this.fNetSqlBulkInsertOptions = pNetSqlBulkInsertOptions;
            fFieldCount = pNetSqlBulkInsertOptions.FieldCount;
            this.FieldTerminator = new String[1];
            this.FieldTerminator[0] = pNetSqlBulkInsertOptions.FieldTerminator;

            // UTF-8 is the default, but with BOM detection on, a byte order mark in the file picks
            // the encoding instead.
            this.Stream = new StreamReader(pNetSqlBulkInsertOptions.FilePath, System.Text.Encoding.UTF8, true);

            Values2 = new object[fFieldCount];

            this.TypeList = pTypeList;

        }

        public void Close()
        {
            Array.Clear(this.FieldTerminator, 0, this.FieldTerminator.Length);
            Array.Clear(Values2, 0, Values2.Length);
                Stream.Close();
                Stream.Dispose();
            
        }

        public int Depth { get { return 0; } }

        public DataTable GetSchemaTable() { throw new NotImplementedException(); }

        /// <summary>
        /// Mirrors Eof, which Read sets once ReadLine returns null.
        /// </summary>
        public bool IsClosed { get { return Eof; } }
        public bool NextResult() { return false; }
        public bool Read()
        {

            CurrentColIndex = 0;
            // ReadLine returns null only at end of stream; an empty line gives an empty string,
            // which splits into one empty field.
            this.CurrentRecord = Stream.ReadLine();

            Eof = CurrentRecord == null;

            if (Eof == false)
            {
                // StringSplitOptions.None keeps empty fields so ordinals stay aligned: with
                // terminator "," the line "7,abc,,9" gives {"7","abc","","9"}.
                this.Values2 = this.CurrentRecord.Split(this.FieldTerminator, StringSplitOptions.None);
                CurrentIndex = CurrentIndex + 1;
            }

            return !Eof;
        }


        public int RecordsAffected { get { return -1; } }

        public int FieldCount { get { return fFieldCount; } }

        public object this[string name] { get { throw new NotImplementedException(); } }

        public IDataReader GetData(int i) { if (i == 0) return this; else return null; }

        public string GetDataTypeName(int i) { return "String"; }

        public string GetName(int i) { return "Column" + (i + 1).ToString(); }

        public string GetString(int i) { return Values2[i].ToString(); }

        public object GetValue(int i)
        {
            // Set before conversion, so a parse exception leaves this ordinal in place for the
            // caller's error message.
            CurrentColIndex = i;

            // A non-zero DatabaseType is the Oracle path, where TypeList holds the column types.
            if (fNetSqlBulkInsertOptions.DatabaseType != 0)
            {

                // Parses with the current culture into the column's CLR type, so an empty string
                // in a numeric or date column throws FormatException. float columns yield a
                // double, byte[] columns read hex text ("0A1F" becomes bytes 0x0A, 0x1F), and
                // other types return the string.
                if (TypeList[i] == typeof(char))
                    return (string)Values2[i];
                else if (TypeList[i] == typeof(string))
                    return (string)Values2[i];
                else if (TypeList[i] == typeof(System.DateTime))
                    return System.DateTime.Parse((string)Values2[i]);
                else if (TypeList[i] == typeof(System.Int64))
                    return System.Int64.Parse((string)Values2[i]);
                else if (TypeList[i] == typeof(int))
                    return int.Parse((string)Values2[i]);
                else if (TypeList[i] == typeof(Int16))
                    return Int16.Parse((string)Values2[i]);
                else if (TypeList[i] == typeof(SByte))
                    return SByte.Parse((string)Values2[i]);
                else if (TypeList[i] == typeof(Byte))
                    return Byte.Parse((string)Values2[i]);
                else if (TypeList[i] == typeof(decimal))
                    return decimal.Parse((string)Values2[i]);
                else if (TypeList[i] == typeof(float))
                    return double.Parse((string)Values2[i]);
                else if (TypeList[i] == typeof(double))
                    return double.Parse((string)Values2[i]);
                else if (TypeList[i] == typeof(byte[]))
                    return System.Runtime.Remoting.Metadata.W3cXsd2001.SoapHexBinary.Parse((string)Values2[i]).Value;
                else
                    return Values2[i];
            }
            else
                return Values2[i];


        }




        public int GetValues(object[] values)
        {
            // Fills values[0..FieldCount-1], so each line must split into at least FieldCount
            // pieces; any extra fields are ignored.
            for (int i = 0; i < FieldCount; i++)
                values[i] = GetValue(i);
            return FieldCount;
        }

        /// <summary>
        /// An empty field reads as null through this indexer.
        /// </summary>
        public object this[int i] { get { return ((string)Values2[i] == "") ? null : (object)Values2[i]; } }

        public DateTime GetDateTime(int i) { return DateTime.Parse(GetString(i)); }

        public decimal GetDecimal(int i) { return decimal.Parse(GetString(i)); }

        public double GetDouble(int i) { return double.Parse(GetString(i)); }

        public Type GetFieldType(int i) { if (TypeList.Count > i) return TypeList[i]; else return (Type)this[i]; }

        public float GetFloat(int i) { return float.Parse(GetString(i)); }

        public Guid GetGuid(int i) { return Guid.Parse(GetString(i)); }

        public Int16 GetInt16(int i) { return Int16.Parse(GetString(i)); }

        public Int32 GetInt32(int i) { return Int32.Parse(GetString(i)); }

        public Int64 GetInt64(int i) { return Int64.Parse(GetString(i)); }

        public bool IsDBNull(int i) { return (this[i] is DBNull); }

        #region these members are not used by SqlBulkInsert
        public int GetOrdinal(string name) { throw new NotImplementedException(); }
        public Boolean GetBoolean(int i) { throw new NotImplementedException(); }
        public Byte GetByte(int i) { throw new NotImplementedException(); }
        public Int64 GetBytes(int i, Int64 fieldOffset, Byte[] buffer, int bufferoffset, int length) { throw new NotImplementedException(); }
        public Char GetChar(int i) { throw new NotImplementedException(); }
        public Int64 GetChars(int i, Int64 fieldoffset, Char[] buffer, int bufferoffset, int length) { throw new NotImplementedException(); }
        #endregion

        public void Dispose()
        {
            Close();
        }

    }

}
