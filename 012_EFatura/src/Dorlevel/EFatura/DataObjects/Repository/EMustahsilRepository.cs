using System.Collections.Generic;

namespace Dorlevel.EFatura.DataObjects.Repository
{
    /// <summary>
    /// E-producer receipts (TBLEMUSTAHSIL).
    /// </summary>
    public class EMustahsilRepository : BaseRepository
    {
        private const string UpdateSignedXmlSql = "UPDATE {0}TBLEMUSTAHSIL SET IMZALIXML={1}IMZALIXML WHERE INCKEYNO={1}INCKEYNO";

        /// <summary>
        /// Keeps the signed document of the receipt.
        /// </summary>
        public void UpdateSignedXml(int inckeyNo, byte[] signedData)
        {
            Execute(UpdateSignedXmlSql, new Dictionary<string, object> { { "IMZALIXML", signedData }, { "INCKEYNO", inckeyNo } });
        }
    }
}
