using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using NetOpenX.Rest.Client.Model;

namespace NetOpenX.Rest.Client.BLL
{
    /// <summary>
    /// Requests of one resource of the service: api/{resource}[/{key}][?query].
    /// </summary>
    public abstract class ManagerBase
    {
        private readonly oAuth2 _oAuth;
        private readonly string _resource;

        protected ManagerBase(oAuth2 oAuth, string resource)
        {
            _oAuth = oAuth;
            _resource = resource;
        }

        protected RestResult<T> Send<T>(HttpMethod method, string key = null, object body = null, string query = "")
        {
            // The key is escaped as a single path segment. query must be empty or start with '?',
            // as Query returns it.
            return _oAuth.Send<T>(method, "api/" + _resource + (key == null ? "" : "/" + Uri.EscapeDataString(key)) + query, body);
        }

        /// <summary>
        /// The query string of a list call: limit, offset, filter, fields (comma separated), sort
        /// ("column ASC,column DESC") and any further name/value pairs.
        /// </summary>
        protected static string Query(SelectFilter filter, params string[] pairs)
        {
            var parts = new List<string>();
            // pairs run name, value, name, value. A trailing name with no value is dropped. Values
            // are escaped; names are not.
            for (int i = 0; i + 1 < pairs.Length; i += 2)
                parts.Add(pairs[i] + "=" + Uri.EscapeDataString(pairs[i + 1]));
            if (filter != null)
            {
                // A limit or offset of zero or less is left out of the query.
                if (filter.Limit > 0)
                    parts.Add("limit=" + filter.Limit);
                if (filter.Offset > 0)
                    parts.Add("offset=" + filter.Offset);
                if (!string.IsNullOrEmpty(filter.Filter))
                    parts.Add("filter=" + Uri.EscapeDataString(filter.Filter));
                if (filter.Fields != null && filter.Fields.Count > 0)
                    parts.Add("fields=" + Uri.EscapeDataString(string.Join(",", filter.Fields)));
                if (filter.Sort != null && filter.Sort.Count > 0)
                    parts.Add("sort=" + Uri.EscapeDataString(string.Join(",", filter.Sort.Select(s => s.Column + " " + s.SortType))));
            }
            // With no parts the result is an empty string, never a bare '?'.
            return parts.Count == 0 ? "" : "?" + string.Join("&", parts);
        }
    }
}
