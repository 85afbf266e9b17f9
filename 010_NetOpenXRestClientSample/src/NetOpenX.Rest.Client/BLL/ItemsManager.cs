using System.Collections.Generic;
using System.Net.Http;
using NetOpenX.Rest.Client.Model;
using NetOpenX.Rest.Client.Model.NetOpenX;

namespace NetOpenX.Rest.Client.BLL
{
    public class ItemsManager : ManagerBase
    {
        public ItemsManager(oAuth2 oAuth) : base(oAuth, "Items") { }

        public RestResult<List<Items>> GetInternal() => Send<List<Items>>(HttpMethod.Get);

        public RestResult<List<Items>> GetInternal(SelectFilter filter) => Send<List<Items>>(HttpMethod.Get, query: Query(filter));

        public RestResult<Items> PostInternal(Items item) => Send<Items>(HttpMethod.Post, body: item);

        /// <summary>
        /// Null values of item are not serialized, so the PUT body carries only the fields that are
        /// set.
        /// </summary>
        public RestResult<Items> PutInternal(string id, Items item) => Send<Items>(HttpMethod.Put, id, item);

        public RestResult<Items> DeleteInternalById(string id) => Send<Items>(HttpMethod.Delete, id);
    }
}
