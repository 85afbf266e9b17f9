using System.Globalization;
using System.Net.Http;
using NetOpenX.Rest.Client.Model;
using NetOpenX.Rest.Client.Model.Custom;
using NetOpenX.Rest.Client.Model.NetOpenX;

namespace NetOpenX.Rest.Client.BLL
{
    /// <summary>
    /// Mixed receipts. A receipt's id is "KasaKod;BelgeNo;CariKod;yyyy-MM-dd".
    /// </summary>
    public class MixedReceiptsMainManager : ManagerBase
    {
        public MixedReceiptsMainManager(oAuth2 oAuth) : base(oAuth, "MixedReceiptsMain") { }

        public RestResult<MixedReceiptsMain> GetInternalById(string id) => Send<MixedReceiptsMain>(HttpMethod.Get, id);

        public RestResult<MixedReceiptsMain> GetInternalByParam(MixedReceiptsMainParam param) => GetInternalById(Id(param));

        public RestResult<MixedReceiptsMain> PostInternal(MixedReceiptsMain receipt) => Send<MixedReceiptsMain>(HttpMethod.Post, body: receipt);

        /// <summary>
        /// Uses the same id format as GetInternalByParam.
        /// </summary>
        public RestResult<MixedReceiptsMain> DeleteInternalByParam(MixedReceiptsMainParam param) => Send<MixedReceiptsMain>(HttpMethod.Delete, Id(param));

        /// <summary>
        /// Invariant culture gives a four-digit year and two-digit month and day whatever the
        /// machine culture. The time of day is not sent.
        /// </summary>
        private static string Id(MixedReceiptsMainParam param) =>
            param.KasaKod + ";" + param.BelgeNo + ";" + param.CariKod + ";" + param.IslemTarihi.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    }
}
