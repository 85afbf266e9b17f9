using System.Collections.Generic;

namespace fenmeLia.LogoApp.Models
{
    /// <summary>
    /// An ERP lookup dialog over a view. ReturnIndex is the 1-based field whose value is returned.
    /// </summary>
    public class DorlevelNetLookUp
    {
        public List<DorlevelLookUpFields> LookUpFields { get; } = new List<DorlevelLookUpFields>();
        public string LookUpCation { get; set; }
        public int ReturnIndex { get; set; }
        public string ViewName { get; set; }
        public string WhereClause { get; set; }
    }

    public class DorlevelLookUpFields
    {
        public string FieldCaption { get; set; }
        public string FieldName { get; set; }
        public int FieldType { get; set; }
    }

    public enum LookUpFieldType
    {
        Varachar = 1
    }
}
