/*
 * Pairs Seri_No with Dekont_No, whose non-nullable int defaults to 0.
 */
namespace NetOpenX.Rest.Client.Model.Custom
{
    public class StatementsHeaderParam
    {
        public string Seri_No { get; set; }
        public int Dekont_No { get; set; }
    }
}
