/*
 * Exposes a grid data column's conversion settings through IDataConversionInfoProvider. It keeps
 * no values of its own. Every getter reads straight from the wrapped column and every setter
 * writes straight to it, so a change made through this provider changes the column itself.
 * Anything else that reads that column sees the change.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Telerik.WinControls.UI
{
    [ComVisible(false)]
    public class PrintDataConversionInfoProvider : IDataConversionInfoProvider
    {
        /// <summary>
        /// The column given to the constructor, which is never replaced. The constructor does not
        /// check it for null, so with a null column any property access throws
        /// NullReferenceException.
        /// </summary>
        GridViewDataColumn column;

        public PrintDataConversionInfoProvider(GridViewDataColumn column)
        {
            this.column = column;
        }

        #region IDataConversionInfoProvider Members

        public Type DataType
        {
            get
            {
                return this.column.DataType;
            }
            set
            {
                this.column.DataType = value;
            }
        }
        public TypeConverter DataTypeConverter
        {
            get
            {
                return this.column.DataTypeConverter;
            }
            set
            {
                this.column.DataTypeConverter = value;
            }
        }
        /// <summary>
        /// DataSourceNullValue and NullValue are two separate column settings, forwarded one by one
        /// and never merged.
        /// </summary>
        public object DataSourceNullValue
        {
            get
            {
                return this.column.DataSourceNullValue;
            }
            set
            {
                this.column.DataSourceNullValue = value;
            }
        }
        public object NullValue
        {
            get
            {
                return this.column.NullValue;
            }
            set
            {
                this.column.NullValue = value;
            }
        }
        public CultureInfo FormatInfo
        {
            get
            {
                return this.column.FormatInfo;
            }
            set
            {
                this.column.FormatInfo = value;
            }
        }
        public string FormatString
        {
            get
            {
                return this.column.FormatString;
            }
            set
            {
                this.column.FormatString = value;
            }
        }

        #endregion
    }
}
