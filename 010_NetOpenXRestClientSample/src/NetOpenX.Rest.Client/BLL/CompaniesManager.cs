using System.Collections.Generic;
using System.Net.Http;
using NetOpenX.Rest.Client.Model;

namespace NetOpenX.Rest.Client.BLL
{
    public class CompaniesManager : ManagerBase
    {
        public CompaniesManager(oAuth2 oAuth) : base(oAuth, "Companies") { }

        /// <summary>
        /// There is no filter overload, so the whole list comes back in one call.
        /// </summary>
        public RestResult<List<CompaniesInfo>> GetInternal() => Send<List<CompaniesInfo>>(HttpMethod.Get);
    }
}
