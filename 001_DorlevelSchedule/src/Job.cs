/*
 * Wraps a host job for the run. The constructor copies the job's order and product, and wraps each
 * operation in list order with the order's delivery date as its due date. It also wraps each
 * prerequisite with a back reference to this job. The job list key is the production order number.
 */
using System.Collections.Generic;
using ScheduleDataModel;

namespace Dorlevel.Schedule
{
    /// <summary>
    /// Runtime wrapper of a production order's job: its operations in route order and its
    /// prerequisites, keyed in the job list by GetListKey.
    /// </summary>
    public class Job
    {
        public IJob JobItem;
        public IProductionOrder ProductionOrder;
        public IProduct Product;
        public List<Operation> OperationList;
        public List<PreRequirement> PreRequirementList;

        public Job(IJob pJobItem)
        {
            JobItem = pJobItem;
            ProductionOrder = pJobItem.ProductionOrder;
            Product = pJobItem.Product;
            OperationList = new List<Operation>();
            PreRequirementList = new List<PreRequirement>();
            IOperationList oprList = pJobItem.OperationList;
            for (int i = 0; i < oprList.OperationCount; i++)
                OperationList.Add(new Operation(oprList.GetOperation(i), ProductionOrder.Clc_DeliveryDate));
            IPreRequirementList preReqList = pJobItem.PreRequirementList;
            // A null prerequisite list leaves the list empty.
            if (preReqList != null)
                for (int i = 0; i < preReqList.PreRequirementCount; i++)
                    PreRequirementList.Add(new PreRequirement(preReqList.GetPreRequirement(i), this));
        }

        public string GetListKey()
        {
            return Utils.GetListKey(JobItem);
        }
    }
}
