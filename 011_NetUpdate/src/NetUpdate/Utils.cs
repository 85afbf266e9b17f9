/*
 * Reads install settings from the local-machine registry under the WOW6432Node view, and turns
 * lists into grid-ready tables. GetEphesusVersion builds on GetDorlevelProgramDizin and falls back
 * to the app's own version. ToDataTable and WidthToDataGridView both scan the GridColInfo
 * attributes of T's properties, so a grid bound to the table can be sized by column title
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;

namespace NetUpdate
{
	public static class Utils
	{
		public static string GetDorlevelProgramDizin()
		{
			var ret = "";
			try
			{
				// A missing key, a missing value or any exception leaves the result as an empty
				// string.
				using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\Dorlevel\9.0\Ticari"))
				{
					if (key != null)
					{
						var val = key.GetValue("ProgramDizini");
						if (val != null)
						{
							ret = val as string;
						}
					}
				}
			}
			catch
			{
				ret = "";
			}
			return ret;
		}


		public static string GetNetUpdateServicePort()
		{
			// The default "2027" is kept unless the registry value exists.
			var ret = "2027";
			try
			{
				using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\Dorlevel\9.0"))
				{
					if (key != null)
					{
						var val = key.GetValue("NetUpdateServicePort");
						if (val != null)
						{
							ret = val as string;
						}
					}
				}
			}
			catch (Exception)
			{
				ret = "2027";
			}

			return ret;
		}

		public static string GetEphesusVersion()
		{
			try
			{
				var path = @"../";
				var programDirectory = GetDorlevelProgramDizin();
				path = System.IO.Path.Combine(programDirectory, path);
				string ephesusPath = programDirectory + @"/ephesus.exe";
				string version = FileVersionInfo.GetVersionInfo(ephesusPath).FileVersion;
				// This throws on a null or malformed version string, which sends control to the
				// fallback.
				Version.Parse(version);
				return version;
			}
			catch (Exception)
			{
				return Program.GetCurrentAppVer();
			}
		}


		/// <summary>
		/// Each visible GridColInfo property becomes a column named by its Title, and a final
		/// "_data" column keeps the item itself so a row can lead back to its object.
		/// </summary>
		public static DataTable ToDataTable<T>(this IList<T> data)
		{
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(T));

			List<int> props_index = new List<int>();

			DataTable table = new DataTable();

			for (int i = 0; i < props.Count; i++)
			{
				foreach (var a in props[i].Attributes)
				{
					GridColInfo att = a as GridColInfo;
					if (att != null && att.Visible)
					{
						table.Columns.Add(att.Title, att.ColType).ReadOnly = att.ReadOnly;
						props_index.Add(i);
					}
				}
			}

			table.Columns.Add("_data", typeof(T));

			// One array serves every item, since Rows.Add copies the values into a new row.
			object[] values = new object[props_index.Count + 1];
			foreach (T item in data)
			{
				for (int i = 0; i < props_index.Count; i++)
				{
					values[i] = props[props_index[i]].GetValue(item);
				}
				values[props_index.Count] = item;

				table.Rows.Add(values);
			}

			return table;
		}

		/// <summary>
		/// Columns are looked up by Title, so the grid should already show a table built by
		/// ToDataTable for the same T.
		/// </summary>
		public static void WidthToDataGridView<T>(this DataGridView dataGridView)
		{
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(T));

			var ci = System.Globalization.CultureInfo.CurrentCulture;

			var df = ci.DateTimeFormat.ShortDatePattern;

			var tf = ci.DateTimeFormat.LongTimePattern;

			// For en-US this gives "M/d/yyyy h:mm:ss tt".
			var dtf = df + " " + tf;

			for (int i = 0; i < props.Count; i++)
			{
				foreach (var a in props[i].Attributes)
				{
					GridColInfo att = a as GridColInfo;
					if (att != null && att.Visible)
					{
						if (att.ColWidth > 0)
							dataGridView.Columns[att.Title].Width = att.ColWidth;

						if (att.ColType == typeof (DateTime))
							dataGridView.Columns[att.Title].DefaultCellStyle.Format = dtf;
					}
				}
			}
		}
	}
}
