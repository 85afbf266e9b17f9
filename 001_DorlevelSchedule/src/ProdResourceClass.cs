/*
 * Wraps a production resource with the count an operation needs and keeps AvailableTimeList
 * derived from that count, rebuilding it whenever the count is set or reset. The original count is
 * stored separately so a temporary count can be undone. CheckProductionResourceExpirationDate
 * drops unscheduled entries whose earliest resource-available start falls after the resource's
 * expiration date. It drops them from the resource's own list and from each machine's list,
 * warning once per order and operation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ScheduleDataModel;

namespace Dorlevel.Schedule
{
    public class ProdResourceClass
    {
        private IProdResource fProdResource;
        public int Priority;
        public int SetNo;
        private double fRequiredProdResourceCount;
        public double OrgRequiredProdResourceCount;
        public double LifetimeConsumption;
        public string ProdResourceCode;
        public IAvailableTimeList AvailableTimeList;
        public double RequiredProdResourceCount
        {
            get { return fRequiredProdResourceCount; }
        }
        public IProdResource ProdResource
        {
            get { return fProdResource; }
            // Assigning a resource also refreshes ProdResourceCode but not AvailableTimeList,
            // which only the count methods rebuild.
            set 
            {
                fProdResource = value;
                ProdResourceCode = fProdResource.ProductionResourceInfo.Code;
            }
        }
        public ProdResourceClass(IProdResource pProdResource, double pRequiredProdResourceCount, double pLifetimeConsumption, int pPriority, int pSetNo)
        {
            this.ProdResource = pProdResource;
            SetRequiredProdResourceCount(pRequiredProdResourceCount, true);
            LifetimeConsumption = pLifetimeConsumption;
            Priority = pPriority;
            SetNo = pSetNo;
            AvailableTimeList = GetAvailabletimesForQuantity();
        }

        public void SetRequiredProdResourceCount(double pRequiredProdResourceCount, bool pUpdateOrginal = true)
        {
            fRequiredProdResourceCount = pRequiredProdResourceCount;
            // Passing false sets a temporary count and keeps the original. Example: built with 2,
            // SetRequiredProdResourceCount(3, false) gives 3, and ResetRequiredProdResourceCount
            // brings it back to 2.
            if (pUpdateOrginal)
                OrgRequiredProdResourceCount = pRequiredProdResourceCount;
            AvailableTimeList = GetAvailabletimesForQuantity();
        }
        public void ResetRequiredProdResourceCount()
        {
            // The count is restored and AvailableTimeList is rebuilt to match it.
            fRequiredProdResourceCount = OrgRequiredProdResourceCount;
            AvailableTimeList = GetAvailabletimesForQuantity();
        }
        private IAvailableTimeList GetAvailabletimesForQuantity()
        {
            try
            {
                return ProdResource.AvailableTimesForQuantity(RequiredProdResourceCount);
            }
            catch (Exception exc)
            {
                throw new BaseAlgorithmException(ProdResource.ProductionResourceInfo.Name + " kaynağının uygun zaman listesinin oluşturulmasında hata", "IntersectAvailableTimeOfMachineAndProdResources", exc);
            }
        }
        public void CheckProductionResourceExpirationDate(List<BaseMachine> MachineList)
        {
            // The shared resource entry is looked up by this object's code, so ProdResourceCode
            // has to match a key already stored in the table.
            ProdResource pr = (ProdResource)Utils.prodResourceOprmiListHash[ProdResourceCode];
            // An entry qualifies only if it uses this resource, its operation is not yet
            // scheduled, and its earliest start for resource availability is later than the
            // expiration date. ToList copies the matches first, because removing from a List while
            // enumerating it throws.
            List<BaseOperationProdResourceMachineInfo> oprmiList = pr.OperationProdResourceMachineInfos
                .Where(x => x.ProdResourceItems.Exists(prx => prx.ProdResourceCode == ProdResourceCode) && 
                    !x.Operation.IsScheduled &&
                    x.MinStartTimeForProdResourcesAvailablity.value > ProdResource.ProductionResourceInfo.ExpirationDate).ToList();

            foreach (BaseOperationProdResourceMachineInfo oprmiTmp in oprmiList)
            {
                pr.OperationProdResourceMachineInfos.Remove(oprmiTmp);
            }
            foreach (BaseMachine machine in MachineList)
            {
                // The same filter is applied to each machine's entries; only removals from machine
                // lists produce warnings.
                oprmiList = machine.OperationProdResourceMachineInfos.Where(x => x.ProdResourceItems.Exists(prx => prx.ProdResourceCode == ProdResourceCode) &&
                    !x.Operation.IsScheduled &&
                    x.MinStartTimeForProdResourcesAvailablity.value > ProdResource.ProductionResourceInfo.ExpirationDate).ToList();
                foreach (BaseOperationProdResourceMachineInfo oprmiTmp in oprmiList)
                {
                    // The resource name is read before the entry is removed. FirstOrDefault finds
                    // an item here because the filter already required one with this code.
                    string prodResourceName = oprmiTmp.ProdResourceItems.FirstOrDefault(prx => prx.ProdResourceCode == ProdResourceCode).ProdResource.ProductionResourceInfo.Name;
                    machine.OperationProdResourceMachineInfos.Remove(oprmiTmp);

                    // A warning is added only when none exists yet for this order number and
                    // operation code, so an operation dropped from several machines is reported
                    // once.
                    if (!BaseUtility.ErrorList.Exists(x => x.ProdOrdeNumber == oprmiTmp.Job.ProductionOrder.Number && x.OperationCode == oprmiTmp.Operation.Code))
                        BaseUtility.ErrorList.Add(new BaseAlgorithmWarnings(oprmiTmp.Job.ProductionOrder.Number, oprmiTmp.Operation.Code, prodResourceName + " kaynağının son kullanma tarihi aşıldı", "DoExecuteAlgorithm", new BaseAlgorithmException(prodResourceName + " kaynağının son kullanma tarihi aşıldı", "DoExecuteAlgorithm")));
                }
            }
        }
    }
}
