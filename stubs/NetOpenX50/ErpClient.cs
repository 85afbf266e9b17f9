// Stand-in for the ERP client that hosts the add-on (its trusted key, its lookup dialogs and its forms),
// which can't be had here. Lookups answer with the first matching row the ERP database stand-in holds
// under the view's name; opened forms are kept so they can be read back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetOpenX50
{
    public static class ErpClient
    {
        public static readonly string TrustedUpkey = Guid.NewGuid().ToString("N");

        public static readonly List<(int FormNo, int OriginFormType, List<string> Parameters, bool Edit)> OpenedForms = new List<(int, int, List<string>, bool)>();

        public static string OpenLookUp(string caption, string viewName, IList<string> fieldNames, string whereClause, int returnIndex)
        {
            var sql = "SELECT " + string.Join(",", fieldNames.Select(f => f.Trim())) + " FROM " + viewName;
            if (!string.IsNullOrEmpty(whereClause)) sql += " WHERE " + whereClause;
            var row = ErpDatabase.Execute(sql).FirstOrDefault();
            return row == null ? null : ErpDatabase.Text(row[fieldNames[returnIndex - 1].Trim()]);
        }

        public static void OpenForm(int formNo, int originFormType, List<string> parameters, bool edit)
        {
            OpenedForms.Add((formNo, originFormType, new List<string>(parameters), edit));
        }
    }
}
