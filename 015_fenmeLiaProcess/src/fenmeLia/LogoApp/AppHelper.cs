using System.Collections.Generic;
using System.Linq;
using fenmeLia.LogoApp.Models;
using NetOpenX50;
using Newtonsoft.Json;

namespace fenmeLia.LogoApp
{
    /// <summary>
    /// The add-on's bridge to the ERP client that hosts it: its trusted key, its lookup dialogs and
    /// its forms.
    /// </summary>
    public class AppHelper
    {
        public enum ModeTypes
        {
            Show,
            Edit
        }

        private static readonly AppHelper _instance = new AppHelper();

        public static AppHelper Instance()
        {
            return _instance;
        }

        public string GetDorlevelTrustedUpkey()
        {
            return ErpClient.TrustedUpkey;
        }

        /// <summary>
        /// Opens the lookup and returns {"result_Data": chosen value} (null when nothing is chosen).
        /// </summary>
        public string OpenLookUp(DorlevelNetLookUp lookUp)
        {
            var value = ErpClient.OpenLookUp(lookUp.LookUpCation, lookUp.ViewName, lookUp.LookUpFields.Select(f => f.FieldName).ToList(), lookUp.WhereClause, lookUp.ReturnIndex);
            return JsonConvert.SerializeObject(new { result_Data = value });
        }

        public void OpenDorlevelForm(int formTypeNo, int orgFormType, List<string> parameterList, ModeTypes mode)
        {
            ErpClient.OpenForm(formTypeNo, orgFormType, parameterList, mode == ModeTypes.Edit);
        }
    }
}
