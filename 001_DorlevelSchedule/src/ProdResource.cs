/*
 * Groups a production resource's info with the operation/resource/machine entries that use it. The
 * code is copied from the info at construction, and the entry list starts empty.
 */
using System.Collections.Generic;
using ScheduleDataModel;

namespace Dorlevel.Schedule
{
    public class ProdResource
    {
        public IProductionResourceInfo ProductionResourceInfo;
        public string ProdResourceCode;
        public double Lifetime;
        public List<BaseOperationProdResourceMachineInfo> OperationProdResourceMachineInfos;
        public ProdResource(IProductionResourceInfo pProdResourceInfo)
        {
            ProductionResourceInfo = pProdResourceInfo;
            ProdResourceCode = pProdResourceInfo.Code;
            OperationProdResourceMachineInfos = new List<BaseOperationProdResourceMachineInfo>();
        }
    }
}
