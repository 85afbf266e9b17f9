/*
 * Sorts candidate placements by a list of criteria taken in order. Compare runs down SortTypeList
 * and returns the first nonzero comparison, so a later criterion only breaks ties left by earlier
 * ones. Each criterion reads one of these: the candidate's order delivery date, its setup or run
 * time, a priority picked by BaseUtility options, or the number of its job's operations not yet
 * scheduled.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorlevel.Schedule
{
    /// <summary>
    /// Orders candidate placements by the chosen sort criteria in turn; the first criterion that
    /// tells two candidates apart decides.
    /// </summary>
    public class BaseCustomComparer : IComparer<BaseOperationProdResourceMachineInfo>
    {
        private readonly List<TAlgorithmSortType> SortTypeList;

        public BaseCustomComparer(List<TAlgorithmSortType> pSortTypeList)
        {
            SortTypeList = pSortTypeList;
        }

        /// <summary>
        /// Each ascending and descending pair differs only by swapping x and y. Example with
        /// [alEDD, alSPT]: equal delivery dates give 0, so alSPT decides, and run times of 3000 and
        /// 5000 ms give -1, so x sorts first. NONE has no case and leaves 0, so it passes to the
        /// next criterion, and an empty list makes all candidates equal.
        /// </summary>
        public int Compare(BaseOperationProdResourceMachineInfo x, BaseOperationProdResourceMachineInfo y)
        {
            foreach (TAlgorithmSortType sortType in SortTypeList)
            {
                int result = 0;
                switch (sortType)
                {
                    case TAlgorithmSortType.alEDD: result = x.Job.ProductionOrder.Clc_DeliveryDate.CompareTo(y.Job.ProductionOrder.Clc_DeliveryDate); break;
                    case TAlgorithmSortType.alLDD: result = y.Job.ProductionOrder.Clc_DeliveryDate.CompareTo(x.Job.ProductionOrder.Clc_DeliveryDate); break;
                    case TAlgorithmSortType.alMINSETUP: result = x.SetupTimeAsMilliSecond.CompareTo(y.SetupTimeAsMilliSecond); break;
                    case TAlgorithmSortType.alMAXSETUP: result = y.SetupTimeAsMilliSecond.CompareTo(x.SetupTimeAsMilliSecond); break;
                    case TAlgorithmSortType.alSPT: result = x.RunTimeAsMilliSecond.CompareTo(y.RunTimeAsMilliSecond); break;
                    case TAlgorithmSortType.alLPT: result = y.RunTimeAsMilliSecond.CompareTo(x.RunTimeAsMilliSecond); break;
                    case TAlgorithmSortType.alPRODORPRIASC: result = GetPriority(x).CompareTo(GetPriority(y)); break;
                    case TAlgorithmSortType.alPRODORPRIDESC: result = GetPriority(y).CompareTo(GetPriority(x)); break;
                    case TAlgorithmSortType.alREMOPASC: result = RemainingOperationCount(x).CompareTo(RemainingOperationCount(y)); break;
                    case TAlgorithmSortType.alREMOPDESC: result = RemainingOperationCount(y).CompareTo(RemainingOperationCount(x)); break;
                }
                if (result != 0) return result;
            }
            return 0;
        }

        /// <summary>
        /// The priority comes from the first source the options allow that gives one: the
        /// production order, the sales order, then the plan records.
        /// </summary>
        private static int GetPriority(BaseOperationProdResourceMachineInfo oprmi)
        {
            ScheduleDataModel.IProductionOrder po = oprmi.Job.ProductionOrder;
            // A zero priority counts as not given and falls through to the next source. With the
            // first two flags set, Priority 0 and OrderPriority 5 yield 5.
            if (BaseUtility.IsemrindenOncelikOkunsun && po.Priority != 0) return po.Priority;
            if (BaseUtility.SiparistenOncelikOkunsun && po.OrderPriority != 0) return po.OrderPriority;
            if (BaseUtility.PlanKayitlarindanOncelikOkunsun && po.PlanPriority != 0) return po.PlanPriority;
            return 0;
        }

        private static int RemainingOperationCount(BaseOperationProdResourceMachineInfo oprmi)
        {
            // The count falls as the job's operations get scheduled, so the same pair can compare
            // differently between two sorts.
            return oprmi.Job.OperationList.Count(o => !o.OperationItem.IsScheduled);
        }
    }
}
