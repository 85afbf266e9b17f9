using System;
using System.Collections.Generic;
using System.Net.Http;
using NetOpenX.Rest.Client.Model;

namespace NetOpenX.Rest.Client.BLL
{
    /// <summary>
    /// Runs a SELECT on the company's database; each row is column name to value.
    /// </summary>
    public class QueryManager : ManagerBase
    {
        public QueryManager(oAuth2 oAuth) : base(oAuth, "Query") { }

        public RestResult<List<Dictionary<string, object>>> GetInternal(string sql) =>
            Send<List<Dictionary<string, object>>>(HttpMethod.Get, query: "?sql=" + Uri.EscapeDataString(sql));
    }
}
