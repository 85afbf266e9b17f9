using System.Net.Http;
using NetOpenX.Rest.Client.Model;
using NetOpenX.Rest.Client.Model.Custom;
using NetOpenX.Rest.Client.Model.NetOpenX;

namespace NetOpenX.Rest.Client.BLL
{
    /// <summary>
    /// Statements (dekont). A statement's id is "Seri_No;Dekont_No".
    /// </summary>
    public class StatementsHeaderManager : ManagerBase
    {
        public StatementsHeaderManager(oAuth2 oAuth) : base(oAuth, "StatementsHeader") { }

        /// <summary>
        /// Seri_No "A" with Dekont_No 15 gives "A;15". A null Seri_No gives ";15".
        /// </summary>
        public RestResult<StatementsHeader> GetInternalByParam(StatementsHeaderParam param) => Send<StatementsHeader>(HttpMethod.Get, param.Seri_No + ";" + param.Dekont_No);

        public RestResult<StatementsHeader> PostInternal(StatementsHeader statement) => Send<StatementsHeader>(HttpMethod.Post, body: statement);
    }
}
