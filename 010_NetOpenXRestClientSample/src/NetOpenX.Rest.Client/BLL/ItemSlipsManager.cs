using System.Collections.Generic;
using System.Net.Http;
using NetOpenX.Rest.Client.Model;
using NetOpenX.Rest.Client.Model.Custom;
using NetOpenX.Rest.Client.Model.Enums;
using NetOpenX.Rest.Client.Model.NetOpenX;

namespace NetOpenX.Rest.Client.BLL
{
    /// <summary>
    /// Invoices. An invoice's id is "type;document number;customer code".
    /// </summary>
    public class ItemSlipsManager : ManagerBase
    {
        public ItemSlipsManager(oAuth2 oAuth) : base(oAuth, "ItemSlips") { }

        public RestResult<List<ItemSlips>> GetInternal(JTFaturaTip type) => GetInternal(type, null);

        /// <summary>
        /// Tip always comes first in the query, ahead of any filter parts. With no filter the query
        /// is just ?Tip=SATIS_FATURASI.
        /// </summary>
        public RestResult<List<ItemSlips>> GetInternal(JTFaturaTip type, SelectFilter filter) => Send<List<ItemSlips>>(HttpMethod.Get, query: Query(filter, "Tip", type.ToString()));

        public RestResult<ItemSlips> GetInternalById(string id) => Send<ItemSlips>(HttpMethod.Get, id);

        public RestResult<ItemSlips> GetInternalByParam(ItemSlipsParam param) => GetInternalById(Id(param));

        /// <summary>
        /// Deletes by the same id that GetInternalByParam reads.
        /// </summary>
        public RestResult<ItemSlips> DeleteInternalByParam(ItemSlipsParam param) => Send<ItemSlips>(HttpMethod.Delete, Id(param));

        public RestResult<ItemSlips> PostInternal(ItemSlips slip) => Send<ItemSlips>(HttpMethod.Post, body: slip);

        /// <summary>
        /// The invoice with its totals worked out by the service, without saving it.
        /// </summary>
        public RestResult<ItemSlips> Calculate(ItemSlips slip) => Send<ItemSlips>(HttpMethod.Post, "Calculate", slip);

        /// <summary>
        /// The enum part is the member name, e.g. PERAKENDE_SATIS;X1;C1. The order must match the
        /// id format. Send escapes the whole id once.
        /// </summary>
        private static string Id(ItemSlipsParam param) => param.DocumentType + ";" + param.DocumentNumber + ";" + param.CustomerCode;
    }
}
