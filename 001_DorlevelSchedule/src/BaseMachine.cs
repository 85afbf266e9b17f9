/*
 * Builds and tracks the candidate operation–resource–machine assignments for one machine in the
 * scheduler. A machine starts with an availability time taken from its available-time windows, or
 * from a departure date for a subcontractor. Every later change of that time is pushed into the
 * minimum start time of each candidate still waiting to be scheduled. With resource control on,
 * each resource set's pairs are expanded into distinct unit combinations and joined by a cartesian
 * product, so each candidate carries one full choice of resources. A subclass supplies the
 * candidate objects through YeniOprmiOlustur, and boiler machines keep reference-counted batch
 * intervals that steer where compatible work may start.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ScheduleDataModel;

namespace Dorlevel.Schedule
{
    /// <summary>
    /// Holds a lower bound on a start time that, unless forced, only moves later.
    /// </summary>
    public class MinimumStartTime
    {
        public DateTime value; //operasyonun başlayabileceği en küçük tarih
        public MinimumStartTime()
        {
            value = DateTime.MinValue;
        }
        public MinimumStartTime(DateTime pValue)
        {
            value = pValue;
        }
        /// <summary>
        /// Without forceUpdate the value is replaced only when it is earlier than pValue, so
        /// repeated calls keep the latest bound; for example, with value 10:00, a call with 09:00
        /// leaves 10:00 and a call with 11:00 sets 11:00. forceUpdate replaces it in either
        /// direction, which lets machine availability move a bound back.
        /// </summary>
        public void UpdateValue(DateTime pValue, bool forceUpdate = false)
        {
            if (forceUpdate || DateTime.Compare(value, pValue) == -1)
            {
                value = pValue;
            }
        }

    }
    /// <summary>
    /// Per-machine scheduling state; subclasses override candidate creation, machine priority and
    /// the choice of resource sets.
    /// </summary>
    public class BaseMachine
    {
        private DateTime fAvailableTime; //The Time which this machine will available for scheduling. 
        public IScheduleData ScheduleData;
        public String code;
        /// <summary>
        /// The machine's working windows, used both for the first availability in the constructor
        /// and for the next window after a schedule.
        /// </summary>
        public IAvailableTimeList AvailableTimeList;
        /// <summary>
        /// Boiler batch intervals, each with a count of candidates sharing it; entries are kept in
        /// insertion order, not sorted by date.
        /// </summary>
        public List<BoilerStartEndDate> BoilerStartEndDateList;
        /// <summary>
        /// Setting this property, unlike writing fAvailableTime, refreshes the machine-availability
        /// start bound of every waiting candidate.
        /// </summary>
        public DateTime availableTime
        {
            get { return fAvailableTime; }
            set
            {
                fAvailableTime = value;
                NotifyBaseMachine();
            }
        }

        /// <summary>
        /// Forces each candidate in OperationProdResourceMachineInfos to the new availability, even
        /// when that is earlier than its current bound. On a boiler the value may instead be the
        /// start of an existing compatible batch or the end of the last batch, so a candidate can
        /// join a batch rather than start at the raw machine time.
        /// </summary>
        private void NotifyBaseMachine()
        {
            foreach (BaseOperationProdResourceMachineInfo item in this.OperationProdResourceMachineInfos)
            {
                DateTime dt = this.availableTime;

                if (this.SampleMachine.Type == TMachineType.mtBoiler)
                {
                    dt = this.FindNextAvailableTimeForBoiler(availableTime, item);
                }

                item.MinStartTimeForMachineAvailablity.UpdateValue(dt, true);
            }
        }

        /// <summary>
        /// Picks the first entry, in list order, whose start is at or after pAvailableTime, whose
        /// run time for one unit equals the candidate's, and whose product code and config code
        /// match unless the machine allows different products. For example, with batches
        /// [08:00–10:00, product P] and [12:00–14:00, product Q] and a P candidate at 09:00 on a
        /// single-product boiler, nothing qualifies, so the last entry's end 14:00 is returned;
        /// with an empty list the input time comes back unchanged.
        /// </summary>
        private DateTime FindNextAvailableTimeForBoiler(DateTime pAvailableTime, BaseOperationProdResourceMachineInfo pOprmi)
        {
            BoilerStartEndDate bsed = BoilerStartEndDateList.Where(x => x.StartDate >= pAvailableTime 
                && (this.SampleMachine.WorkDifferentProductOnBoiler
                  || (x.Oprmi.Job.Product.Code == pOprmi.Job.Product.Code && x.Oprmi.Job.Product.ConfigCode == pOprmi.Job.Product.ConfigCode))
                && x.Oprmi.CalculateRunTimeAsMilliSecond(1) == pOprmi.CalculateRunTimeAsMilliSecond(1))
            .FirstOrDefault();

            if (bsed != null) 
            { 
                return bsed.StartDate;
            }
            else
            {
                // Fallback when nothing compatible lies ahead: start after the last recorded
                // batch.
                bsed = BoilerStartEndDateList.LastOrDefault();
                if(bsed != null)
                {
                    return bsed.EndDate;
                }
                else
                {
                    return pAvailableTime;
                }            
            }
        }
        /// <summary>
        /// This field contains the machine information.
        /// </summary>
        public IMachine SampleMachine;
        /// <summary>
        /// These are the candidates still waiting to be scheduled on this machine; the
        /// availableTime setter walks this list.
        /// </summary>
        public List<BaseOperationProdResourceMachineInfo> OperationProdResourceMachineInfos; //Just created job-operation products
        /// <summary>
        /// Candidates already placed; GetScheduledOperationProdResourceMachineInfoAt searches this
        /// list.
        /// </summary>
        public List<BaseOperationProdResourceMachineInfo> ScheduledOperationProdResourceMachineInfos;
        /// <summary>
        /// Candidates of fixed operations; each is also kept in OperationProdResourceMachineInfos.
        /// </summary>
        public List<BaseOperationProdResourceMachineInfo> FixOperationProdResourceMachineInfos;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="PScheduleData">The current IScheduleData</param>
        /// <param name="pMachine">Sample machine in schedule</param>
        public BaseMachine(IScheduleData PScheduleData, IMachine pMachine)
        {
            this.ScheduleData = PScheduleData;
            this.SampleMachine = pMachine;
            this.AvailableTimeList = pMachine.AvailableTimes;
            this.BoilerStartEndDateList = new List<BoilerStartEndDate>();
            this.code = pMachine.Code;
            // A subcontractor with limited capacity becomes available at its next departure date;
            // every other machine at the start of its first window after the schedule start, or at
            // the schedule start when no such window exists.
            if (pMachine.Type == TMachineType.mtSubcontractor && !pMachine.InfinityCapacity)
            {
                // Writes the backing field, not the property, because the candidate lists are
                // still null here and the setter's notification would iterate them.
                this.fAvailableTime = BaseUtility.GetNextDepartureDateOfSubContractor(pMachine, this.AvailableTimeList, this.ScheduleData.StartDate);
            }
            else
            {
                IAvailableTime aT = AvailableTimeList.GetNextAvailableTimeAfterTime(this.ScheduleData.StartDate);
                if (aT != null)
                    this.fAvailableTime = aT.StartTime;
                else
                    this.fAvailableTime = this.ScheduleData.StartDate;
            }
            this.OperationProdResourceMachineInfos = new List<BaseOperationProdResourceMachineInfo>();
            this.ScheduledOperationProdResourceMachineInfos = new List<BaseOperationProdResourceMachineInfo>();
            this.FixOperationProdResourceMachineInfos = new List<BaseOperationProdResourceMachineInfo>();
        }

        /// <summary>
        /// Each item is recorded in the scheduled list before its Schedule(true) call, in the order
        /// given.
        /// </summary>
        public void ScheduleOperationProdResourceMachineInfoItem(List<BaseOperationProdResourceMachineInfo> SimultaneouslyProductJobOperationList)
        {
            foreach (BaseOperationProdResourceMachineInfo item in SimultaneouslyProductJobOperationList)
            {
                this.AddToScheduledOprmiList(item);
                item.Schedule(true);
            }
        }

        private void AddToScheduledOprmiList(BaseOperationProdResourceMachineInfo oprmi)
        {
            ScheduledOperationProdResourceMachineInfos.Add(oprmi);
        }

        /// <summary>
        /// Expands the operation's resource sets on this machine into candidates appended to the
        /// passed list. For each set, every pair contributes its resources once per available unit,
        /// but only if the unit count meets the pair's requirement; those units become distinct
        /// combinations of the required size, and the pairs' combinations are joined by
        /// findAllProdResourceCartesians. With no sets at all a single resource-free candidate is
        /// added.
        /// </summary>
        public void AddToOperationProdResourceMachineInfosWithProdResources(IScheduleData ScheduleData, Job pJobItem, Operation pOperationItem, IMachine activeJobOperationMachine, List<BaseOperationProdResourceMachineInfo> OperationProdResourceMachineInfos, DateTime StartTime, IProdResourceSetList eprsl)
        {
            try
            {
                if (eprsl.ProdResourceSetCount > 0)
                {
                    bool allPairsHaveResources = true;
                    bool HasPairedProdResourceSet = false;
                    List<BaseAlgorithmException> ProdError = new List<BaseAlgorithmException>();
                    // eErrorOccurred resets per set, so a shortage in one set does not stop the
                    // next set from producing candidates.
                    for (int i = 0; i < (eprsl.ProdResourceSetCount); i++)
                    {
                        Boolean eErrorOccurred = false;
                        IProdResourceSet prs = eprsl.GetProdResourceSet(i);

                        if (prs != null)
                        {
                            IProdResourcePairList eprpl = prs.ProdResourcePairList;
                            if (eprpl != null)
                            {
                                List<List<List<ProdResourceClass>>> DistinctOfCombinations = new List<List<List<ProdResourceClass>>>();
                                for (int pp = 0; pp < (eprpl.ProdResourcePairCount); pp++)
                                {
                                    IProdResourcePair epp = eprpl.GetProdResourcePair(pp);
                                    if (epp != null)
                                    {
                                        IProdResourceList eprl = epp.ProdResourceList;
                                        if (eprl != null)
                                        {
                                            List<IProdResource> Listx = new List<IProdResource>();
                                            Int32 _pcount = eprl.ProdResourceCount;
                                            if (_pcount > 0)
                                            {
                                                for (int p = 0; p < (eprl.ProdResourceCount); p++)
                                                {
                                                    IProdResource epr = eprl.GetProdResource(p);
                                                    // The resource is usable when its available count is
                                                    // not below the pair's required count within the
                                                    // epsilon tolerance.
                                                    if (!(Utils.CompareValue(epr.ProductionResourceInfo.AvailableProductionResourceCount, epp.RequiredProdResourceCount, Utils.cnsCompareEpsilonValue) < 0))
                                                    {
                                                        // Adds the same resource once per available unit, so
                                                        // a resource with 2 units appears twice in Listx and
                                                        // can fill two slots of one combination.
                                                        for (int q = 0; q < (epr.ProductionResourceInfo.AvailableProductionResourceCount); q++)
                                                        {
                                                            Listx.Add(epr);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // The first short resource stops this pair and,
                                                        // through the break further down, the remaining
                                                        // pairs of this set; the error is kept for the final
                                                        // check.
                                                        eErrorOccurred = true;
                                                        ProdError.Add(new BaseAlgorithmException(epr.ProductionResourceInfo.Name + " kaynağının miktarı ihtiyaç miktarından azdır. Kaynak miktarı: " + epr.ProductionResourceInfo.AvailableProductionResourceCount.ToString() + ", İhtiyaç miktarı: " + epp.RequiredProdResourceCount.ToString(), "AddToOperationProdResourceMachineInfosWithProdResources"));
                                                        break;
                                                    }
                                                }
                                            }
                                            else
                                                allPairsHaveResources = false;

                                            if (!eErrorOccurred)
                                            {
                                                List<List<ProdResourceClass>> tmpCombinations = new List<List<ProdResourceClass>>();
                                                DistinctOfCombinations.Add(tmpCombinations);
                                                // Required count minus one is the recursion depth,
                                                // so each combination holds exactly
                                                // RequiredProdResourceCount units; each pair's
                                                // combinations go in their own inner list, giving
                                                // one dimension of the cartesian product.
                                                PrepareCombinations(Listx, Convert.ToInt32(epp.RequiredProdResourceCount) - 1, 0, epp.LifetimeConsumption, prs.SetPriorityNumber, prs.SetNo, tmpCombinations);
                                                // Removes combinations that repeat the same resource
                                                // codes with the same counts, which arise because a
                                                // resource is listed once per unit.
                                                DistinctOfCombination(tmpCombinations);
                                            }
                                            else
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                                // Only when every pair of the set passed are the pairs'
                                // combination lists joined into candidates.
                                if (!eErrorOccurred)
                                {
                                    List<BaseOperationProdResourceMachineInfo> tmpOprmi_list = findAllProdResourceCartesians(DistinctOfCombinations, pJobItem, pOperationItem, activeJobOperationMachine, ScheduleData, StartTime);

                                    foreach (BaseOperationProdResourceMachineInfo oprmi_tmp in tmpOprmi_list)
                                    {
                                        HasPairedProdResourceSet = true;
                                        OperationProdResourceMachineInfos.Add(oprmi_tmp);
                                    }
                                }
                            }
                        }
                    }
                    
                    // Raised when any pair of any set had an empty resource list, even if other
                    // sets produced candidates.
                    if (!allPairsHaveResources)
                        throw new BaseAlgorithmException("Eşleştirilen kaynak silinmiş veya durumu pasif yapılmış", "AddToOperationProdResourceMachineInfosWithProdResources");

                    // A quantity error is reported only when no set produced any candidate, and
                    // then the first recorded error is thrown.
                    if (!HasPairedProdResourceSet)
                    {
                        if (ProdError.Count > 0)
                            throw ProdError.ElementAt(0);
                    }
                }
                else
                {
                    // Without resource sets the candidate carries only the machine, with priority
                    // 1.
                    BaseOperationProdResourceMachineInfo oprmi = YeniOprmiOlustur(pJobItem, pOperationItem, new BaseMachineClass(activeJobOperationMachine, 1), ScheduleData, StartTime, this);
                    OperationProdResourceMachineInfos.Add(oprmi);
                }
            }
            catch (Exception ex)
            {
                // Every failure, including those thrown above, is rethrown wrapped with the order
                // number, operation code and machine code.
                throw new BaseAlgorithmException(pJobItem.ProductionOrder.Number + " numaralı işemrinin " + pOperationItem.OperationItem.Code + " kodlu operasyonuyla ilgili operasyon-makine-kaynak kartezyenlerinin oluşturulması ve " + activeJobOperationMachine.MachineInfo.Code + " kodlu makinede çizelgelenebilecek işler listesine eklenmesi sırasında hata", "AddToOperationProdResourceMachineInfosWithProdResources", ex);
            }
        }

        /// <summary>
        /// Chooses whose resource sets apply from the global policy: the machine's own sets, the
        /// machine's sets merged with the operation's, or, for every other value, the operation's
        /// sets.
        /// </summary>
        protected virtual IProdResourceSetList GetProdResourceSetList(IMachine activeJobOperationMachine, IOperation activeJobOperation)
        {
            switch (BaseUtility.ProdResourcePolicy)
            {
                case EProdResourcePolicy.H:
                    return activeJobOperation.ProdResourceSetList;
                case EProdResourcePolicy.E:
                    return activeJobOperation.ProdResourceSetList;
                case EProdResourcePolicy.prpMachineProdResourcePairs:
                    return activeJobOperationMachine.ProdResourceSetList;
                case EProdResourcePolicy.prpMergedPairs:
                    return activeJobOperationMachine.ProdResourceSetListMergedWithOperation();
                default:
                    return activeJobOperation.ProdResourceSetList;
            }
        }

        /// <summary>
        /// The base version yields null; the callers here read ProdResourceItems and MachineItem
        /// from the result, so subclasses override this to build the actual candidate for a job
        /// operation on a machine with a start time.
        /// </summary>
        protected virtual BaseOperationProdResourceMachineInfo YeniOprmiOlustur(Job pJobItem, Operation pOperationItem, BaseMachineClass baseMachineClass, IScheduleData ScheduleData, DateTime StartTime, BaseMachine pAvailableMachine)
        {
            return null;
        }

        /// <summary>
        /// Recursively builds every way to pick recursiveCount + 1 entries of Listx at increasing
        /// positions from index onward, appending each pick to tmpCombinations. The loop bound
        /// leaves enough entries for the deeper levels; deeper entries are added first and the
        /// current entry last. For example, Listx [A, A, B] with recursiveCount 1 yields [A, A],
        /// [B, A] and [B, A]; with fewer entries than needed it yields nothing.
        /// </summary>
        public void PrepareCombinations(List<IProdResource> Listx, Int32 recursiveCount, Int32 index, double pLifetimeConsumption, int setPriority, int setNo, List<List<ProdResourceClass>> tmpCombinations)
        {
            for (int i = index; i < Listx.Count - recursiveCount; i++)
            {
                IProdResource e = Listx[i];
                if (recursiveCount > 0)
                {
                    List<List<ProdResourceClass>> tpcList = new List<List<ProdResourceClass>>();
                    PrepareCombinations(Listx, recursiveCount - 1, i + 1, pLifetimeConsumption, setPriority, setNo, tpcList);

                    for (int j = 0; j < (tpcList.Count); j++)
                    {
                        List<ProdResourceClass> itm = tpcList[j];
                        tmpCombinations.Add(itm);
                        // Each combination gets its own ProdResourceClass objects with count 1.
                        ProdResourceClass prc = new ProdResourceClass(e, 1, pLifetimeConsumption, setPriority, setNo);
                        itm.Add(prc);
                    }
                }
                else
                {
                    List<ProdResourceClass> tmpPrcList = new List<ProdResourceClass>();
                    tmpCombinations.Add(tmpPrcList);
                    ProdResourceClass prc = new ProdResourceClass(e, 1, pLifetimeConsumption, setPriority, setNo);
                    tmpPrcList.Add(prc);
                }
            }
        }

        /// <summary>
        /// Adds this machine's candidates for one job operation. A fixed operation starts at its
        /// fixed time and is also put in the fixed list; others start at the machine's current
        /// availability. With resource control on and a non-subcontractor machine, a fixed
        /// operation gets one candidate with its fixed resources, a non-fixed one gets the full
        /// resource cartesian, and an empty set list gives a machine-only candidate; otherwise one
        /// machine-only candidate is added. A null machine adds nothing.
        /// </summary>
        public virtual void AddOperationProdResourceMachineInfoList(Job pJobItem, Operation pOperationItem, IMachine tmpMachine)
        {

            try
            {
                DateTime myAvailableTime;

                if (pOperationItem.isFixed)
                    myAvailableTime = pOperationItem.fixStartTime;
                else
                    myAvailableTime = availableTime;

                if (tmpMachine != null)
                {
                    // Manual assembly machines need resource control switched on and at least one
                    // resource set; either missing raises an error.
                    if (tmpMachine.Type == TMachineType.mtManuelAssembly)
                    {
                        if (!BaseUtility.ProdResourceControl)
                            throw new BaseAlgorithmException(pOperationItem.OperationItem.Code + " operasyonunun çizelgelenebileceği Manuel Montaj tipi " + tmpMachine.MachineInfo.Code + " makinesinin kullanılabilmesi için Algoritma Opsiyonlarından Kaynaklar Dikkate Alınsın opsiyonu seçilmelidir", "AddOperationProdResourceMachineInfoList");
                        IProdResourceSetList manuelAssemblySetList = GetProdResourceSetList(tmpMachine, pOperationItem.OperationItem);
                        if (manuelAssemblySetList == null || manuelAssemblySetList.ProdResourceSetCount == 0)
                            throw new BaseAlgorithmException(pOperationItem.OperationItem.Code + " operasyonunun çizelgelenebileceği Manuel Montaj tipi " + tmpMachine.MachineInfo.Code + " makinesi en az bir kaynak ile eşleştirilmelidir", "AddOperationProdResourceMachineInfoList");
                    }

                    if (BaseUtility.ProdResourceControl && tmpMachine.Type != TMachineType.mtSubcontractor)
                    {
                        IProdResourceSetList ProdResourceSetList = GetProdResourceSetList(tmpMachine, pOperationItem.OperationItem);
                        if (ProdResourceSetList != null)
                        {
                            if (ProdResourceSetList.ProdResourceSetCount > 0)
                            {
                                if (pOperationItem.isFixed)
                                {
                                    BaseOperationProdResourceMachineInfo oprmiFixed = YeniOprmiOlustur(pJobItem, pOperationItem, new BaseMachineClass(tmpMachine, getMachinePriorty()), ScheduleData, pOperationItem.fixStartTime, this);                                        
                                    OperationProdResourceMachineInfos.Add(oprmiFixed);
                                    AddFixOperationProdResourceMachineInfoList(oprmiFixed);

                                    // The fixed resource items are merged into the candidate by
                                    // resource code, summing required counts when the code is
                                    // already present; the machine priority ends as the last
                                    // item's priority.
                                    foreach (ProdResourceClass pr in pOperationItem.FixProdResourceItemList)
                                    {
                                        ProdResourceClass matchedPr = oprmiFixed.ProdResourceItems.FirstOrDefault(x => x.ProdResourceCode == pr.ProdResourceCode);
                                        if (matchedPr != null)
                                        {
                                            matchedPr.SetRequiredProdResourceCount(matchedPr.RequiredProdResourceCount + pr.RequiredProdResourceCount, true);
                                        }
                                        else
                                            oprmiFixed.AddToProdResourceItems(pr);
                                        oprmiFixed.MachineItem.Priority = pr.Priority;
                                    }
                                }
                                else
                                    AddToOperationProdResourceMachineInfosWithProdResources(ScheduleData, pJobItem, pOperationItem, tmpMachine, this.OperationProdResourceMachineInfos, myAvailableTime, ProdResourceSetList);
                            }
                            else //If there is no set we can add just by machines
                            {
                                BaseOperationProdResourceMachineInfo oprmia = YeniOprmiOlustur(pJobItem, pOperationItem, new BaseMachineClass(tmpMachine, getMachinePriorty()), ScheduleData, myAvailableTime, this);
                                this.OperationProdResourceMachineInfos.Add(oprmia);
                                if (pOperationItem.isFixed)
                                    AddFixOperationProdResourceMachineInfoList(oprmia);
                            }
                        }
                        else
                            throw new BaseAlgorithmException("GetProdResourceSetList(tmpMachine, pOperationItem.OperationItem)", "AddOperationProdResourceMachineInfoList");
                    }
                    else
                    {
                        BaseOperationProdResourceMachineInfo oprmi = YeniOprmiOlustur(pJobItem, pOperationItem, new BaseMachineClass(tmpMachine, getMachinePriorty()), ScheduleData, myAvailableTime, this);
                        this.OperationProdResourceMachineInfos.Add(oprmi);
                        if (pOperationItem.isFixed)
                            AddFixOperationProdResourceMachineInfoList(oprmi);
                    }
                }

            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException(tmpMachine.MachineInfo.Code + " makinesine ilişkin operasyon-makine-kaynak kartezyenlerinin oluşturulması ve  çizelgelenebilecek işler listesine eklenmesi işleminde hata", "AddOperationProdResourceMachineInfoList", ex);
            }
        }

        /// <summary>
        /// Priority for machine-only and fixed candidates; the resource cartesian path passes 1 and
        /// then overwrites it with resource priorities.
        /// </summary>
        public virtual int getMachinePriorty()
        {
            return 1;//base 
        }

        public void AddFixOperationProdResourceMachineInfoList(BaseOperationProdResourceMachineInfo pOperationProdResourceMachineInfoItem)
        {
            FixOperationProdResourceMachineInfos.Add(pOperationProdResourceMachineInfoItem);
        }

        /// <summary>
        /// Removes in place every combination whose resource codes and per-code counts equal an
        /// earlier one, keeping the first. Grouping by code makes order irrelevant: [B, A] and [A,
        /// B] give the same groups. Since all combinations of one pair have the same size, itmJ
        /// holding every group of itmI with equal counts means the two are equal.
        /// </summary>
        private void DistinctOfCombination(List<List<ProdResourceClass>> combinations)
        {
            List<List<ProdResourceClass>> tobe_removed = new List<List<ProdResourceClass>>();
            for (int i = 0; i < (combinations.Count); i++)
            {
                List<ProdResourceClass> itmI = combinations[i];
                for (int j = i + 1; j < (combinations.Count); j++)
                {
                    List<ProdResourceClass> itmJ = combinations[j];
                    // Anonymous types compare by value, so Intersect matches only groups with the
                    // same code and the same count.
                    int commonCount =
                        itmI.GroupBy(prc => prc.ProdResource.ProductionResourceInfo.Code)
                    .Select(group => new { Key = group.Key, Count = group.Count() })
                    .Intersect(itmJ.GroupBy(prc => prc.ProdResource.ProductionResourceInfo.Code)
                               .Select(group => new { Key = group.Key, Count = group.Count() })
                              )
                    .Count();

                    if (commonCount == itmI.GroupBy(prc => prc.ProdResource.ProductionResourceInfo.Code)
                    .Select(group => new { Key = group.Key, Count = group.Count() }).Count())
                    {
                        tobe_removed.Add(itmJ);
                    }
                }

                // Removal is by reference and runs after the inner scan, so index i stays valid;
                // entries already removed in an earlier round are removed again without effect.
                foreach (List<ProdResourceClass> itmR in tobe_removed)
                {
                    combinations.Remove(itmR);
                }
            }
        }

        /// <summary>
        /// Joins the per-pair combination lists into candidates, one per choice of a combination
        /// from each pair; sizes multiply, so lists of 1, 2 and 3 combinations give 6 candidates.
        /// The first list seeds the candidates, and each later list replaces every candidate with
        /// one copy per combination, merging units of the same code by raising the count. For
        /// example, {[A, A]} then {[C], [D]} yield {A×2, C} and {A×2, D}.
        /// </summary>
        private List<BaseOperationProdResourceMachineInfo> findAllProdResourceCartesians(List<List<List<ProdResourceClass>>> ListOfList, Job pJobItem, Operation pOperationItem, IMachine Machine, IScheduleData ScheduleData, DateTime StartTime)
        {
            List<BaseOperationProdResourceMachineInfo> thisOneFinal = new List<BaseOperationProdResourceMachineInfo>();
            try
            {
                List<BaseOperationProdResourceMachineInfo> tmpWaiting = new List<BaseOperationProdResourceMachineInfo>();
                foreach (List<List<ProdResourceClass>> eLp in ListOfList)
                {
                    if (thisOneFinal.Count == 0)
                    {
                        foreach (List<ProdResourceClass> ep in eLp)
                        {
                            BaseOperationProdResourceMachineInfo tmpOprmi = YeniOprmiOlustur(pJobItem, pOperationItem, new BaseMachineClass(Machine, 1), ScheduleData, StartTime, this);
                            foreach (ProdResourceClass pr in ep)
                            {
                                // Units of one code collapse into a single item; the second A in
                                // [A, A] raises the first A's count to 2.
                                ProdResourceClass prcTmp = tmpOprmi.ProdResourceItems.FirstOrDefault(x => x.ProdResourceCode == pr.ProdResourceCode);
                                if (prcTmp != null)
                                {
                                    prcTmp.SetRequiredProdResourceCount(prcTmp.RequiredProdResourceCount + 1, true);
                                }
                                else
                                    tmpOprmi.AddToProdResourceItems(pr);

                                // The machine priority follows the resource priorities, all of
                                // which carry the set priority given to PrepareCombinations.
                                tmpOprmi.MachineItem.Priority = pr.Priority;
                            }
                            thisOneFinal.Add(tmpOprmi);//Create the base instance line 1
                        }
                    }
                    else
                    {
                        //Fill the base instance line1
                        tmpWaiting.Clear();
                        // Moves the current candidates aside so thisOneFinal can be rebuilt as
                        // their extensions by this list.
                        foreach (BaseOperationProdResourceMachineInfo itm in thisOneFinal)
                        {
                            tmpWaiting.Add(itm);
                        }
                        thisOneFinal.Clear();
                        foreach (BaseOperationProdResourceMachineInfo pgl in tmpWaiting)
                        {
                            foreach (List<ProdResourceClass> pr in eLp)
                            {
                                BaseOperationProdResourceMachineInfo eMc = YeniOprmiOlustur(pJobItem, pOperationItem, new BaseMachineClass(Machine, 1), ScheduleData, StartTime, this);
                                // Each candidate gets its own copies, so raising a count below
                                // changes no item shared with the base candidate or a sibling.
                                foreach (ProdResourceClass pgp in pgl.ProdResourceItems)
                                {
                                    eMc.AddToProdResourceItems(new ProdResourceClass(pgp.ProdResource, pgp.RequiredProdResourceCount, pgp.LifetimeConsumption, pgp.Priority, pgp.SetNo));
                                    eMc.MachineItem.Priority = pgp.Priority;
                                }

                                foreach (ProdResourceClass prc in pr)
                                {
                                    ProdResourceClass prcTmp = eMc.ProdResourceItems.FirstOrDefault(x => x.ProdResourceCode == prc.ProdResourceCode);
                                    if (prcTmp != null)
                                    {
                                        prcTmp.SetRequiredProdResourceCount(prcTmp.RequiredProdResourceCount + 1, true);
                                    }
                                    else
                                        eMc.AddToProdResourceItems(new ProdResourceClass(prc.ProdResource, prc.RequiredProdResourceCount, prc.LifetimeConsumption, prc.Priority, prc.SetNo));

                                    eMc.MachineItem.Priority = prc.Priority;
                                }
                                thisOneFinal.Add(eMc);
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException(pJobItem.ProductionOrder.Number + " işemrinin " + pOperationItem.OperationItem.Code + " operasyonunun " + Machine.MachineInfo.Code + " makinesine ait kartezyenlerinin oluşturulması işleminde hata", "findAllProdResourceCartesians", ex);
            }
            // An empty ListOfList gives an empty list.
            return thisOneFinal;
        }

        /// <summary>
        /// Returns the first scheduled candidate whose interval covers dateTime, start included and
        /// completion excluded, or null. At exactly a completion time, the job that finished then
        /// is not returned.
        /// </summary>
        public BaseOperationProdResourceMachineInfo GetScheduledOperationProdResourceMachineInfoAt(DateTime dateTime)
        {
            return ScheduledOperationProdResourceMachineInfos
                .Where(x => DateTime.Compare(x.StartTime, dateTime) < 1 && DateTime.Compare(x.CompletionTime, dateTime) == 1).FirstOrDefault();
        }

        /// <summary>
        /// Moves availability to the start of the next working window after ControlTime. On a
        /// single processor the window is first checked against jobs already scheduled on the
        /// machine; when one is found, the search restarts from the time the helper returns through
        /// actualTime, until the helpers report no job. Other machine types take the window start
        /// directly. With no window after ControlTime the availability is left unchanged.
        /// </summary>
        internal void UpdateMachineAvailableTimeAfterSchedule(DateTime ControlTime)
        {
            try
            {
                IAvailableTimeList eATL = AvailableTimeList;
                if (eATL != null)
                {
                    IAvailableTime eMat = null; //This is the next available time after ControlTime
                    try
                    {
                        eMat = eATL.GetNextAvailableTimeAfterTime(ControlTime);
                    }
                    catch (Exception ex)
                    {
                        throw new BaseAlgorithmException(SampleMachine.MachineInfo.Code + " makinesi için " + ControlTime.ToString() + " zamanından sonraki uygun zamanın bulunması işleminde hata", "UpdateMachineAvailableTimeAfterSchedule", ex);
                    }
                    
                    if (eMat != null)
                    {
                        if (this.SampleMachine.Type == TMachineType.mtSingleProcessor)
                        {
                            DateTime actualTime = ControlTime;
                            bool isScheduledJob = BaseUtility.IsItInScheduledJob(SampleMachine, null, eMat.StartTime, eMat.EndTime, ref actualTime);
                            if (isScheduledJob)
                            {
                                UpdateMachineAvailableTimeAfterSchedule(actualTime);
                            }
                            else
                            {
                                isScheduledJob = BaseUtility.AnyScheduledJobBeetwenDatetimes(SampleMachine, null, eMat.StartTime, eMat.EndTime, ref actualTime);
                                if (isScheduledJob)
                                {
                                    UpdateMachineAvailableTimeAfterSchedule(actualTime);
                                }
                                else
                                {
                                    // Assigned through the property, so the candidates' start
                                    // bounds follow.
                                    availableTime = eMat.StartTime;
                                }
                            }
                        }
                        else
                        {
                            availableTime = eMat.StartTime;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Çizelgeleme sonrası makinenin uygunluk zamanının güncellenmesinde hata", "UpdateMachineAvailableTimeAfterSchedule", ex);
            }
        }

        /// <summary>
        /// On a boiler, records each batch interval of the scheduled candidate: an identical start
        /// and end already present has its counter raised, so several candidates can share one
        /// batch. A new interval is added with this candidate as its reference for product and
        /// run-time matching.
        /// </summary>
        public void AddBoilerStartEndDatesList(BaseOperationProdResourceMachineInfo pOprmi)
        {
            try
            {
                if (this.SampleMachine.Type == TMachineType.mtBoiler)
                {
                    foreach (BoilerStartEndDate tmpMc in pOprmi.MyList)
                    {
                        BoilerStartEndDate bsed = BoilerStartEndDateList.FirstOrDefault(x => x.StartDate == tmpMc.StartDate && x.EndDate == tmpMc.EndDate);
                        if (bsed != null)
                            bsed.Counter = bsed.Counter + 1;
                        else
                            BoilerStartEndDateList.Add(new BoilerStartEndDate(tmpMc.StartDate, tmpMc.EndDate, pOprmi));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Kazan tipili " + SampleMachine.Description + " makinesinde planlanan son işin başlangıç - bitiş zamanlarının güncellenmesinde hata", "AddBoilerStartEndDatesList", ex);
            }
        }

        /// <summary>
        /// Undoes AddBoilerStartEndDatesList for the same candidate: counters of matching intervals
        /// drop, and an interval reaching zero is removed; intervals not found are skipped.
        /// </summary>
        public void RemoveBoilerStartEndDatesList(BaseOperationProdResourceMachineInfo pOprmi)
        {
            try
            {
                if (this.SampleMachine.Type == TMachineType.mtBoiler)
                {
                    foreach (BoilerStartEndDate tmpMc in pOprmi.MyList)
                    {
                        BoilerStartEndDate bsed = BoilerStartEndDateList.FirstOrDefault(x => x.StartDate == tmpMc.StartDate && x.EndDate == tmpMc.EndDate);
                        if (bsed != null)
                        {
                            bsed.Counter = bsed.Counter - 1;
                            if (bsed.Counter == 0)
                            {
                                BoilerStartEndDateList.Remove(bsed);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Kazan tipili " + SampleMachine.Description + " makinesinde planlanan son işin başlangıç - bitiş zamanlarının güncellenmesinde hata", "RemoveBoilerStartEndDatesList", ex);
            }
        }
    }
}
