/*
 * Groups CustomerCode, DocumentNumber and a JTFaturaTip; DocumentType is not nullable, so when
 * unset it is SATIS_FATURASI.
 */
using NetOpenX.Rest.Client.Model.Enums;

namespace NetOpenX.Rest.Client.Model.Custom
{
    public class ItemSlipsParam
    {
        public string CustomerCode { get; set; }
        public string DocumentNumber { get; set; }
        public JTFaturaTip DocumentType { get; set; }
    }
}
