using System.Collections.Generic;

namespace NetOpenX.Rest.Client.Model
{
    public enum SortParamType
    {
        ASC,
        DESC
    }

    public class SortParam
    {
        public string Column { get; set; }
        public SortParamType SortType { get; set; }
    }

    /// <summary>
    /// Paging, SQL-style filter, columns and order of a list call; 0 for Limit or Offset leaves it out.
    /// </summary>
    public class SelectFilter
    {
        public int Limit { get; set; }
        public int Offset { get; set; }
        public string Filter { get; set; }
        public List<string> Fields { get; set; }
        public List<SortParam> Sort { get; set; }
    }
}
