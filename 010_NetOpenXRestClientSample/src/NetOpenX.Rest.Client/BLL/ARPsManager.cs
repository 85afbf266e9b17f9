using System.Collections.Generic;
using System.Net.Http;
using NetOpenX.Rest.Client.Model;
using NetOpenX.Rest.Client.Model.NetOpenX;

namespace NetOpenX.Rest.Client.BLL
{
    public class ARPsManager : ManagerBase
    {
        public ARPsManager(oAuth2 oAuth) : base(oAuth, "ARPs") { }

        public RestResult<List<ARPs>> GetInternal() => Send<List<ARPs>>(HttpMethod.Get);

        public RestResult<List<ARPs>> GetInternal(SelectFilter filter) => Send<List<ARPs>>(HttpMethod.Get, query: Query(filter));

        /// <summary>
        /// The id is escaped into one path segment by Send.
        /// </summary>
        public RestResult<ARPs> GetInternalById(string id) => Send<ARPs>(HttpMethod.Get, id);

        public RestResult<ARPs> PostInternal(ARPs arp) => Send<ARPs>(HttpMethod.Post, body: arp);
    }
}
