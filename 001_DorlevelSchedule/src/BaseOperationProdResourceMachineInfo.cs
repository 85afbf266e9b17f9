using System;
using System.Collections.Generic;
using System.Linq;
using ScheduleDataModel;
using System.Windows.Forms;

namespace Dorlevel.Schedule
{
    /// <summary>
    /// Abstract; subclasses can override the virtual run-time calculation, PrepareProperties and
    /// the way resource usage is written into schedule records, while the placement loops stay
    /// here.
    /// </summary>
    public abstract class BaseOperationProdResourceMachineInfo
    {
        /// <summary>
        /// Shared schedule model; it supplies the schedule start and end dates and performs the
        /// setup-time calculations used by CalculateSetupTimeAsMilliSeconds.
        /// </summary>
        public ScheduleDataModel.IScheduleData ScheduleData;

        public Job Job;
        public Operation OperationItem;
        /// <summary>
        /// Order matters: CalculateSetupTimeAsMilliSeconds builds its parameter object from the
        /// item at index 0 and only adds the others afterwards.
        /// </summary>
        public List<ProdResourceClass> ProdResourceItems;
        /// <summary>
        /// Windows produced by the most recent placement search; Schedule writes them as records,
        /// PrepareProperties reads them, and PrepareFindCandidateJobUsageAndAvailableTimes clears
        /// them before each new search.
        /// </summary>
        public List<AvailableTimeClass> AvailableTimeItems;
        /// <summary>
        /// Filled only by Schedule(true); UnSchedule(true) uses this list to find and remove the
        /// committed records and then clears it.
        /// </summary>
        public List<AvailableTimeClass> ScheduledAvailableTimeItems;
        public BaseMachineClass MachineItem;

        /// <summary>
        /// Total setup time of the first chunk (attached plus detached), written by the placement
        /// loops and read by CalculateFuzzyValues and the compression and continuous-machine
        /// calculations.
        /// </summary>
        public double SetupTimeAsMilliSecond;
        /// <summary>
        /// Recomputed whenever ProductionOperationQuantity is set or
        /// CalculateRunTimeAsMilliSecond() is called, so it always reflects the current quantity
        /// and processor count.
        /// </summary>
        public double RunTimeAsMilliSecond;
        /// <summary>
        /// Pass-through to the schedule-model operation held by OperationItem; a null OperationItem
        /// makes every access throw.
        /// </summary>
        public ScheduleDataModel.IOperation Operation
        {
            get { return OperationItem.OperationItem; }
            set { OperationItem.OperationItem = value; }
        }

        /// <summary>
        /// Operation that follows this placement on the machine, recorded by the placement loops
        /// after their last window.
        /// </summary>
        public ScheduleDataModel.IOperation nextOperationOnMachine;
        /// <summary>
        /// Setup the following operation would need after this placement, compared against its
        /// current setup in the placement loops; a larger value forces a new pass.
        /// </summary>
        public double setupTimeForNextOperationAsMilliSecond;
        public double oldSetupTimeForNextOperationAsMilliSecond;
        /// <summary>
        /// First window start of the current placement, setup included; set by PrepareProperties.
        /// </summary>
        public DateTime StartTime;
        /// <summary>
        /// Defaults to the schedule start date and is replaced by the first committed window start
        /// in PrepareProperties; AfterUnSchedule uses it to free machine and resource time.
        /// </summary>
        public DateTime ScheduledStartTime;
        /// <summary>
        /// Start of the first run window, excluding setup windows.
        /// </summary>
        public DateTime StartTimeWithOutSetupTime;
        /// <summary>
        /// Latest of the constraints in MinStartTimeList; for example values of 08:00, 10:00 and
        /// 09:30 give 10:00.
        /// </summary>
        public DateTime MinStartTime
        {
            get
            {
                // An infinite-capacity subcontractor can only start at a shipment, so the latest
                // constraint is moved to the next departure date found by BaseUtility.
                if (AvailableMachine.SampleMachine.Type == TMachineType.mtSubcontractor && AvailableMachine.SampleMachine.InfinityCapacity)
                {
                    // MinStartTimeList always holds at least four entries from the constructor, so
                    // Max has values to compare.
                    DateTime Max1 = MinStartTimeList.Max(x => x.value);
                    return BaseUtility.GetNextDepartureDateOfSubContractor(AvailableMachine.SampleMachine, AvailableMachine.AvailableTimeList, Max1);
                }
                else
                    return MinStartTimeList.Max(x => x.value);
            }
        }
        /// <summary>
        /// Membership values per fuzzy criterion, filled by CalculateFuzzyValues.
        /// </summary>
        public TFuzzyValueList FuzzyValueList;
        public DateTime CompletionTime;
        /// <summary>
        /// Hours by which completion passes the operational due date, floored at 0; RemainingHours
        /// is its mirror, so at most one of the two is positive.
        /// </summary>
        public double TardinessAsHour;
        public double RemainingHours;
        /// <summary>
        /// Each MinimumStartTime below is one independent lower bound on the start; only those
        /// placed in MinStartTimeList count towards MinStartTime.
        /// </summary>
        public bool ruleViolationOfMaterialRotation;
        public bool prodResourceChange;
        public bool isPreRequirementDone;
        /// <summary>
        /// When true, the manual-assembly search reuses ManuelAssemblyProcessorCount instead of
        /// choosing a new crew size; it is cleared by PrepareFindCandidateJobUsageAndAvailableTimes
        /// in control mode and by the manual-assembly recursion.
        /// </summary>
        public bool ManuelAssemblyProcessorCountFixed;
        /// <summary>
        /// Processor count this placement pushes onto the shared machine object before run time is
        /// computed; it starts at 1.
        /// </summary>
        public double ManuelAssemblyProcessorCount;
        public MinimumStartTime MinStartTimeForMachineAvailablity;
        public MinimumStartTime MinStartTimeForProdResourcesAvailablity;
        public MinimumStartTime MinStartTimeForPreRequirements;
        /// <summary>
        /// Starts at the production order's release date rather than the base time, and only counts
        /// when material requirement planning is switched on.
        /// </summary>
        public MinimumStartTime MinStartTimeForMetarialRequirementPlan;
        public MinimumStartTime MinStartTimeForCanProducibleTogether;
        public MinimumStartTime MinStartTimeForOvenOrBoilerMinOccupancyRate;
        /// <summary>
        /// The constraints that make up MinStartTime; members can be updated in place through their
        /// UpdateValue method.
        /// </summary>
        public List<MinimumStartTime> MinStartTimeList;
        public bool isFirstOprOnJobOperationList;
        public bool isLastOprOnJobOperationList;
        private double fProductionOperationQuantity;
        /// <summary>
        /// Setting the quantity has a side effect: run time is recomputed and the machine's
        /// ProcessorCount is overwritten with ManuelAssemblyProcessorCount.
        /// </summary>
        public double ProductionOperationQuantity
        {
            get
            {
                return fProductionOperationQuantity;
            }
            set
            {
                fProductionOperationQuantity = value;
                CalculateRunTimeAsMilliSecond();
            }
        }
        /// <summary>
        /// Lot size passed on to the next operation, never below 1.
        /// </summary>
        public double QuantityToNextOperation;
        public BaseMachine AvailableMachine;
        /// <summary>
        /// Quantity committed through Schedule(true); UnSchedule(true) subtracts it from the
        /// operation and resets it to 0.
        /// </summary>
        public double ScheduledQuantity;
        /// <summary>
        /// Other placements whose can-produce-together constraint this placement changed, each
        /// mapped to its value before the first change, so AfterUnSchedule can put them back.
        /// </summary>
        private Dictionary<BaseOperationProdResourceMachineInfo, DateTime> UpdatedCanProducibleTogetherOprmiDic;

        /// <summary>
        /// Boiler batches this placement occupies, added by the boiler window search without
        /// duplicate start/end pairs, and removed from the machine in AfterUnSchedule.
        /// </summary>
        public List<BoilerStartEndDate> MyList = new List<BoilerStartEndDate>();

        public BaseOperationProdResourceMachineInfo(Job pJobItem, Operation pOperationItem, BaseMachineClass pMachineItem, ScheduleDataModel.IScheduleData pScheduleData, DateTime pBaseTime, BaseMachine pAvailableMachine)
        {
            // Must be set before the run-time calculation below, because that calculation copies
            // it into the machine's ProcessorCount.
            ManuelAssemblyProcessorCount = 1;
            AvailableTimeItems = new List<AvailableTimeClass>();
            ScheduledAvailableTimeItems = new List<AvailableTimeClass>();
            ProdResourceItems = new List<ProdResourceClass>();
            UpdatedCanProducibleTogetherOprmiDic = new Dictionary<BaseOperationProdResourceMachineInfo, DateTime>();
            OperationItem = pOperationItem;
            AvailableMachine = pAvailableMachine;
            // Writes the backing field, not the property: the setter would compute run time before
            // Job and MachineItem are assigned.
            fProductionOperationQuantity = pOperationItem.QuantityToSchedule;
            Job = pJobItem;
            // Copies the delivery date held by the job model's production order onto
            // Job.ProductionOrder; PrepareSimmultaneouslyProductJobOperationList later matches
            // partner jobs on this value.
            Job.ProductionOrder.Clc_DeliveryDate =pJobItem.JobItem.ProductionOrder.Clc_DeliveryDate;
            MachineItem = pMachineItem;
            ScheduleData = pScheduleData;
            // Safe only now that Job, MachineItem and the quantity are all set.
            CalculateRunTimeAsMilliSecond();
            SetupTimeAsMilliSecond = 0;
            setupTimeForNextOperationAsMilliSecond = 0;
            oldSetupTimeForNextOperationAsMilliSecond = 0;
            // All bounds begin at the caller's base time except the material plan bound, which
            // begins at the order's release date.
            MinStartTimeForPreRequirements = new MinimumStartTime(pBaseTime);
            MinStartTimeForMachineAvailablity = new MinimumStartTime(pBaseTime);
            MinStartTimeForProdResourcesAvailablity = new MinimumStartTime(pBaseTime);
            MinStartTimeForMetarialRequirementPlan = new MinimumStartTime(Job.ProductionOrder.ReleaseDate);
            MinStartTimeForCanProducibleTogether = new MinimumStartTime(pBaseTime);
            MinStartTimeForOvenOrBoilerMinOccupancyRate = new MinimumStartTime(pBaseTime);
            // These four bounds are always part of MinStartTime.
            MinStartTimeList = new List<MinimumStartTime>()
            {
                MinStartTimeForPreRequirements,
                MinStartTimeForMachineAvailablity,
                MinStartTimeForProdResourcesAvailablity,
                MinStartTimeForCanProducibleTogether,
            };
            // The release-date bound is used only when material requirement planning is switched
            // on globally.
            if (BaseUtility.CheckMetarialRequirementPlan)
            {
                MinStartTimeList.Add(MinStartTimeForMetarialRequirementPlan);
            }
            // Batch machines also respect a minimum-occupancy start bound.
            if (MachineItem.Machine.Type == TMachineType.mtOven || MachineItem.Machine.Type == TMachineType.mtBoiler)
            {
                MinStartTimeList.Add(MinStartTimeForOvenOrBoilerMinOccupancyRate);
            }
            FuzzyValueList = new TFuzzyValueList();
            ruleViolationOfMaterialRotation = false;
            prodResourceChange = false;
            isPreRequirementDone = false;
            // Reference comparison with the job's first and last operations; a single-operation
            // job sets both flags, and an empty operation list makes First throw.
            isFirstOprOnJobOperationList = pOperationItem == Job.OperationList.First<Operation>();
            isLastOprOnJobOperationList = pOperationItem == Job.OperationList.Last<Operation>();
            // Floors the value at 1, so a missing or zero lot size still passes one unit on.
            QuantityToNextOperation = Math.Max(1, BaseUtility.GetQuantityToNextOperationAsQuUnit1(Job.JobItem, OperationItem.OperationItem, MachineItem.Machine));
            // Default used until Schedule commits windows and PrepareProperties replaces it.
            ScheduledStartTime = ScheduleData.StartDate;
        }

        /// <summary>
        /// Reverses Schedule. With pRemoveCandidate true it undoes a committed placement using
        /// ScheduledAvailableTimeItems and ScheduledQuantity and also reverses every candidate
        /// consumption; with false it removes only the records of the tentative AvailableTimeItems
        /// and subtracts the current production quantity.
        /// </summary>
        public void UnSchedule(bool pRemoveCandidate)
        {
            try
            {
                // Default amount to subtract; the committed branch replaces it with
                // ScheduledQuantity.
                double tmpOperationQuantity = this.ProductionOperationQuantity;
                List<AvailableTimeClass> tmpAvailableTimeItems;
                if (pRemoveCandidate)
                {
                    tmpAvailableTimeItems = ScheduledAvailableTimeItems;
                    // The committed quantity is taken and reset at once, so a second
                    // UnSchedule(true) subtracts 0.
                    tmpOperationQuantity = ScheduledQuantity;
                    ScheduledQuantity = 0;
                }
                else
                {
                    tmpAvailableTimeItems = AvailableTimeItems;
                }
                // Removes the operation's records on this machine that lie inside the span from
                // the first window start to the last window end.
                IJobScheduleInfoList tmpJobScheduleInfoList = Operation.ScheduleInfoList;
                if (tmpJobScheduleInfoList != null)
                {
                    // Walks backwards so that removing an entry does not shift the indexes still
                    // to be visited.
                    for (int i = tmpJobScheduleInfoList.JobScheduleInfoCount - 1; i >= 0; i--)
                    {
                        IJobScheduleInfo tmpJobScheduleInfo = tmpJobScheduleInfoList.GetScheduleInfo(i);
                        // An empty window list makes First throw here, which the outer catch wraps
                        // in a BaseAlgorithmException.
                        if (tmpJobScheduleInfo != null && tmpJobScheduleInfo.MachineCode == MachineItem.Machine.Code && tmpJobScheduleInfo.StartDate >= tmpAvailableTimeItems.First<AvailableTimeClass>().StartTime && tmpJobScheduleInfo.EndDate <= tmpAvailableTimeItems.Last<AvailableTimeClass>().EndTime)
                            this.Operation.ScheduleInfoList.RemoveScheduleInfoAt(i);
                    }
                }
                List<CandidateUsageClass> cjuList = new List<CandidateUsageClass>();
                foreach (AvailableTimeClass tmpAvailableTime in tmpAvailableTimeItems)
                {
                    // Zero-length windows never became records in Schedule, so they carry nothing
                    // to reverse.
                    if (tmpAvailableTime.EndTime.CompareTo(tmpAvailableTime.StartTime) > 0)
                    {
                        if (pRemoveCandidate)
                        {
                            try
                            {
                                if (tmpAvailableTime.usedCandidates != null)
                                {
                                    // Mirrors Schedule: the job's first operation booked material
                                    // at job level (predecessor jobs, stock, documents), later
                                    // operations only at operation level against predecessor
                                    // operations.
                                    if (this.isFirstOprOnJobOperationList)
                                    {
                                        for (int i = 0; i < tmpAvailableTime.usedCandidates.Count; i++)
                                        {
                                            CandidateUsageClass cju = tmpAvailableTime.usedCandidates.ElementAt<CandidateUsageClass>(i);
                                            switch (cju.CandidateType)
                                            {
                                                case TCandidateType.ctJob:
                                                    // Removes the link on both sides, from this job's
                                                    // used-candidate list and from the supplying job's
                                                    // consuming list, with the same key fields used when
                                                    // it was added.
                                                    this.Job.JobItem.UsedCandidateJobList.RemoveUsedCandidateJob(cju.CandidateJob.ProductionOrder.Number, cju.StartDate, cju.EndDate, cju.Quantity, cju.MachineCode, MachineItem.Machine.Code, cju.CandidateJobOperation.Code, Operation.Code);
                                                    cju.CandidateJob.ConsumingJobList.RemoveConsumingJob(Job.ProductionOrder.Number, cju.StartDate, cju.EndDate, cju.Quantity, cju.MachineCode, MachineItem.Machine.Code, cju.CandidateJobOperation.Code, Operation.Code);
                                                    OperationItem.RemoveUsedProdOrder(cju.CandidateJob);
                                                    break;
                                                case TCandidateType.ctInventoryOnHand:
                                                    IInventoryOnhandInfo iook = cju.UsedProduct.InventoryOnhandInfo;
                                                    // Returns the consumed quantity to the stock record,
                                                    // including any reserved portion for this order.
                                                    iook.IncreaseRemainingQuantitiy(cju.Quantity, cju.ReservedInventoryUsage, Job.ProductionOrder.OrderNo, Job.ProductionOrder.OrderControl);
                                                    this.Job.JobItem.UsedInventoryOnhandList.RemoveUsedInventoryOnhand(cju.UsedProduct.Code, cju.UsedProduct.ConfigCode, cju.Quantity, MachineItem.Machine.Code, Operation.Code);
                                                    OperationItem.RemoveUsedItemCode(cju.UsedProduct);
                                                    PreRequirement pr1 = Job.PreRequirementList.FirstOrDefault(x => x.PreRequirementItem.Product.Code == cju.UsedProduct.Code && x.PreRequirementItem.Product.ConfigCode == cju.UsedProduct.ConfigCode);
                                                    if (pr1 != null)
                                                    {
                                                        // Gives back the free-stock quantity counted against
                                                        // the matching prerequirement; no match means
                                                        // nothing was counted.
                                                        pr1.UsedFreeInventoryOnhandQuantity -= cju.Quantity;
                                                    }
                                                    break;
                                                case TCandidateType.ctDocument:
                                                    IDocument doc = cju.CandidateDocument.Document;
                                                    this.Job.JobItem.UsedCandidateDocumentList.RemoveUsedCandidateDocument(doc.DocumentType, doc.DocNumber, doc.DocCont, cju.Quantity, MachineItem.Machine.Code, Operation.Code);
                                                    // Restores the document quantity that Schedule took.
                                                    cju.CandidateDocument.Document.DocumentQuantity += (cju.Quantity);
                                                    OperationItem.RemoveUsedDocument(cju.CandidateDocument.Document);
                                                    break;
                                            }
                                        }
                                        // Usages are gathered so the lot cache can be dropped for
                                        // every supplying order below.
                                        cjuList.AddRange(tmpAvailableTime.usedCandidates);
                                    }
                                    else
                                    {
                                        for (int i = 0; i < tmpAvailableTime.usedCandidates.Count; i++)
                                        {
                                            CandidateUsageClass cju = tmpAvailableTime.usedCandidates.ElementAt<CandidateUsageClass>(i);
                                            switch (cju.CandidateType)
                                            {
                                                case TCandidateType.ctJob:
                                                    // Later operations only consume lots of predecessor
                                                    // operations, so other candidate types need no
                                                    // reversal here.
                                                    this.Operation.UsedCandidateOperationList.RemoveUsedCandidateOperation(cju.CandidateJob.ProductionOrder.Number, cju.StartDate, cju.EndDate, cju.Quantity, cju.MachineCode, MachineItem.Machine.Code, cju.CandidateJobOperation.Code, Operation.Code);
                                                    cju.CandidateJobOperation.ConsumingOperationList.RemoveConsumingOperation(Job.ProductionOrder.Number, cju.StartDate, cju.EndDate, cju.Quantity, cju.MachineCode, MachineItem.Machine.Code, cju.CandidateJobOperation.Code, Operation.Code);
                                                    break;
                                            }
                                        }
                                        cjuList.AddRange(tmpAvailableTime.usedCandidates);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                throw new BaseAlgorithmException("Geçici olarak kullanılan ön ihtyaclarla ilgili kayıtların geri alınması sırasında hata", "UnSchedule", ex);
                            }
                        }
                    }
                }
                // Drops the cached lot list of each supplying order so the next lookup rebuilds it
                // with the returned quantities; the key is built from the first usage of each
                // order group.
                if (pRemoveCandidate && cjuList.Count > 0)
                {
                    Dictionary<string, List<CandidateUsageClass>> tmpCjuDic = cjuList.Where<CandidateUsageClass>(x => x.CandidateType == TCandidateType.ctJob).GroupBy<CandidateUsageClass, string>(x => x.CandidateJob.ProductionOrder.Number).ToDictionary(g => g.Key, g => g.ToList<CandidateUsageClass>());
                    foreach (KeyValuePair<string, List<CandidateUsageClass>> kvp in tmpCjuDic)
                    {
                        if (kvp.Value.Count > 0)
                        {
                            CandidateUsageClass tmpCju = kvp.Value.First();
                            string tmpOprLotValueHashKey = Utils.GetOprLotValueHashKey(tmpCju.CandidateJob.ProductionOrder.Number, tmpCju.CandidateJobOperation);
                            Utils.oprLotValueHash.Remove(tmpOprLotValueHashKey);
                        }
                    }
                }
                // Example: 100 scheduled, 40 removed, 100 required leaves 60, so IsScheduled turns
                // false.
                OperationItem.ScheduledQuantity -= tmpOperationQuantity;
                // Uses an epsilon comparison so rounding in fractional quantities does not leave
                // the flag wrong.
                Operation.IsScheduled = (Utils.CompareValue(OperationItem.ScheduledQuantity, OperationItem.QuantityToSchedule, Utils.cnsCompareEpsilonValue) >= 0);
                // Empties whichever list was used, so the same windows cannot be reversed twice.
                tmpAvailableTimeItems.Clear();
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Gecici olarak makineye yerleştirimi yapılmış işin makineden kaldırılması işleminde hata", "UnSchedule", ex);
            }
        }

        /// <summary>
        /// Copies this placement's processor count onto the machine object, which other placements
        /// of the same machine share, before computing run time for the full production quantity.
        /// </summary>
        public virtual void CalculateRunTimeAsMilliSecond()
        {
            MachineItem.Machine.ProcessorCount = ManuelAssemblyProcessorCount;
            RunTimeAsMilliSecond = CalculateRunTimeAsMilliSecond(ProductionOperationQuantity);
        }

        /// <summary>
        /// Uses whatever ProcessorCount the machine holds at the moment; the placement loops call
        /// this for chunk quantities without touching RunTimeAsMilliSecond.
        /// </summary>
        public virtual double CalculateRunTimeAsMilliSecond(double Quantity)
        {
            return Utils.GetJobOperationRunTimeForQuantityAsMilliSeconds(Job.JobItem, Operation, MachineItem.Machine, Job.Product, Quantity);
        }

        /// <summary>
        /// Returns 0 when setup control is off or the model builds no parameter object.
        /// Resource-aware parameters are used only when resource control is on and at least one
        /// resource is attached. The model works in seconds, so 90 s becomes 90 000 ms.
        /// </summary>
        public double CalculateSetupTimeAsMilliSeconds(bool forNextOperation, TSetupTimeType tSetupTimeType, DateTime AvailableTime)
        {
            try
            {
                double setupTimeAsMilliSeconds = 0;
                if (BaseUtility.SetuptimeControl)
                {
                    if (BaseUtility.ProdResourceControl && ProdResourceItems.Count > 0)
                    {
                        ProdResourceClass tmpProdResource = ProdResourceItems[0];
                        // The first resource creates the parameter set; the remaining ones are
                        // added in list order below.
                        ScheduleDataModel.ISetupTimeParams setupTimeParam = Operation.NewSetupTimeParamsWithProdResource(MachineItem.Machine.Code, AvailableTime, tmpProdResource.ProdResourceCode);
                        if (setupTimeParam != null)
                        {
                            setupTimeParam.SetupTimeType = tSetupTimeType;
                            for (int i = 1; i < ProdResourceItems.Count; i++)
                            {
                                tmpProdResource = ProdResourceItems[i];
                                setupTimeParam.AddProdResource(tmpProdResource.ProdResourceCode);
                            }
                            // forNextOperation asks how long the operation following this one
                            // would need to set up after it, rather than this operation's own
                            // setup.
                            if (forNextOperation)
                            {
                                setupTimeAsMilliSeconds = Utils.ConvertTimeToMilliSecond(ScheduleData.CalculateSetUpTimeForNextOperation(setupTimeParam), TTimeUnit.tuSecond);
                            }
                            else
                            {
                                setupTimeAsMilliSeconds = Utils.ConvertTimeToMilliSecond(ScheduleData.CalculateSetUpTime(setupTimeParam), TTimeUnit.tuSecond);
                            }
                        }
                    }
                    else
                    {
                        ScheduleDataModel.ISetupTimeParams setupTimeParam = Operation.NewSetupTimeParams(MachineItem.Machine.Code, AvailableTime);
                        if (setupTimeParam != null)
                        {
                            setupTimeParam.SetupTimeType = tSetupTimeType;
                            if (forNextOperation)
                            {
                                setupTimeAsMilliSeconds = Utils.ConvertTimeToMilliSecond(ScheduleData.CalculateSetUpTimeForNextOperation(setupTimeParam), TTimeUnit.tuSecond);
                            }
                            else
                            {
                                setupTimeAsMilliSeconds = Utils.ConvertTimeToMilliSecond(ScheduleData.CalculateSetUpTime(setupTimeParam), TTimeUnit.tuSecond);
                            }
                        }
                    }
                }
                return setupTimeAsMilliSeconds;
            }
            catch (Exception ex)
            {
                // The message distinguishes own versus following setup and attached versus
                // detached type, so a failure can be traced to one of the four calls the loops
                // make.
                if (!forNextOperation)
                {
                    if (tSetupTimeType == TSetupTimeType.sttAttached)
                        throw new BaseAlgorithmException(MachineItem.Machine.MachineInfo.Code + " Makinesinde " + Operation.Code + " Operasyonu için " + AvailableTime.ToString() + " zamanı için işe bağlı(attached) hazırlık süresi hesaplama işleminde hata", "CalculateSetupTimeAsMilliSeconds", ex);
                    else
                        throw new BaseAlgorithmException(MachineItem.Machine.MachineInfo.Code + " Makinesinde " + Operation.Code + " Operasyonu için " + AvailableTime.ToString() + " zamanı için işe bağlı olmayan(detached) hazırlık süresi hesaplama işleminde hata", "CalculateSetupTimeAsMilliSeconds", ex);
                }
                else
                {
                    if (tSetupTimeType == TSetupTimeType.sttAttached)
                        throw new BaseAlgorithmException(MachineItem.Machine.MachineInfo.Code + " Makinesinde " + Operation.Code + " Operasyonu için " + AvailableTime.ToString() + " zamanından sonraki operasyonun için işe bağlı(attached) yeni hazırlık süresi hesaplama işleminde hata", "CalculateSetupTimeAsMilliSeconds", ex);
                    else
                        throw new BaseAlgorithmException(MachineItem.Machine.MachineInfo.Code + " Makinesinde " + Operation.Code + " Operasyonu için " + AvailableTime.ToString() + " zamanından sonraki operasyonun için işe bağlı olmayan(detached) yeni hazırlık süresi hesaplama işleminde hata", "CalculateSetupTimeAsMilliSeconds", ex);
                }
            }
        }

        /// <summary>
        /// Appends; the first resource added becomes the one used to build setup parameters.
        /// </summary>
        public void AddToProdResourceItems(ProdResourceClass prodResourceItem)
        {
            ProdResourceItems.Add(prodResourceItem);
        }

        /// <summary>
        /// Dispatches by machine type; types not listed use the single-machine search. BaseTime may
        /// be moved forward by the search. InterminglingFlag reports a collision with a scheduled
        /// job and must be cleared by the caller beforehand. A run time of 0 or less is rejected.
        /// </summary>
        internal List<AvailableTimeClass> FindIntersectAvailableTimesOfRuntime(double RunTimeAsMilliSecond, double Quantity, ref DateTime BaseTime, bool forFirstTimeFlag, ref bool InterminglingFlag,
           TScheduleInfoType ScheduleInfoType, bool forFirstPartOfContinuousFlag = false)
        {
            // A non-positive time is rejected here, so none of the per-type searches below ever
            // receives one through this method.
            if (RunTimeAsMilliSecond > 0)
            {
                try
                {
                    // Continuous ovens and assembly lines share one routine, and only that routine
                    // receives forFirstPartOfContinuousFlag.
                    switch (this.MachineItem.Machine.Type)
                    {
                        case TMachineType.mtSubcontractor:
                            return FindIntersectAvailableTimesOfRuntimeForSubContractor(RunTimeAsMilliSecond, Quantity, ref BaseTime, forFirstTimeFlag, ref InterminglingFlag, ScheduleInfoType);
                        case TMachineType.mtContinuousOven:
                        case TMachineType.mtAssemblyLine:
                            return FindIntersectAvailableTimesOfRuntimeForContinuousOvenMachine(RunTimeAsMilliSecond, Quantity, ref BaseTime, forFirstTimeFlag, ref InterminglingFlag, ScheduleInfoType, forFirstPartOfContinuousFlag);
                        case TMachineType.mtMultipleProcessor:
                            return FindIntersectAvailableTimesOfRuntimeForMultipleProcessorMachine(RunTimeAsMilliSecond, Quantity, ref BaseTime, forFirstTimeFlag, ref InterminglingFlag, ScheduleInfoType);
                        case TMachineType.mtOven:
                            return FindIntersectAvailableTimesOfRuntimeForOvenMachine(RunTimeAsMilliSecond, Quantity, ref BaseTime, forFirstTimeFlag, ref InterminglingFlag, ScheduleInfoType);
                        case TMachineType.mtSingleProcessor:
                            return FindIntersectAvailableTimesOfRuntimeForSingleMachine(RunTimeAsMilliSecond, Quantity, ref BaseTime, forFirstTimeFlag, ref InterminglingFlag, ScheduleInfoType);
                        case TMachineType.mtManuelAssembly:
                            return FindIntersectAvailableTimesOfRuntimeForManuelAssemblyMachine(RunTimeAsMilliSecond, Quantity, ref BaseTime, forFirstTimeFlag, ref InterminglingFlag, ScheduleInfoType);
                        case TMachineType.mtBoiler:
                            return FindIntersectAvailableTimesOfRuntimeForBoilerMachine(RunTimeAsMilliSecond, Quantity, ref BaseTime, forFirstTimeFlag, ref InterminglingFlag, ScheduleInfoType);
                    }
                    // Any other machine type is searched like a single machine.
                    return FindIntersectAvailableTimesOfRuntimeForSingleMachine(RunTimeAsMilliSecond, Quantity, ref BaseTime, forFirstTimeFlag, ref InterminglingFlag, ScheduleInfoType);
                }
                catch (Exception ex)
                {
                    throw new BaseAlgorithmException(RunTimeAsMilliSecond + " milisaniye sürecek işlem için makine ve kaynaklarında uygun zaman bulma işlemi sırasında hata", "FindIntersectAvailableTimesOfRuntime", ex);
                }
            }
            else
                throw new BaseAlgorithmException("Makine ve kaynaklarında uygun zaman bulunmak istenen işlemin süresi 0 dır", "FindIntersectAvailableTimesOfRuntime");
        }

        /// <summary>
        /// Collects consecutive common windows from BaseTime until the run time is covered, then
        /// trims the last window by the excess. Every step is checked against jobs already on the
        /// machine. If one is hit during the first search of a placement (forFirstTimeFlag), the
        /// search restarts past it. Otherwise InterminglingFlag is set and the partial list
        /// returned. Callers must clear InterminglingFlag before calling.
        /// </summary>
        internal List<AvailableTimeClass> FindIntersectAvailableTimesOfRuntimeForSingleMachine(double RunTimeAsMilliSecond, double Quantity, ref DateTime BaseTime, bool forFirstTimeFlag, ref bool InterminglingFlag,
           TScheduleInfoType ScheduleInfoType)
        {
            // Windows found so far; the last one is trimmed to the exact run time before
            // returning.
            List<AvailableTimeClass> avtimeItems = new List<AvailableTimeClass>();
            double totalTime = 0;
            bool isItInScheduledJobFlag = false;
            bool isItInScheduledJobLastLoopFlag = false;
            DateTime tmpTime = BaseTime;
            // Keeps taking windows until their summed length reaches the run time.
            while (totalTime < RunTimeAsMilliSecond)
            {
                // Gets the next machine/resource common window at or after tmpTime.
                AvailableTimeClass tmpAvailableTime = IntersectAvailableTimeOfMachineAndProdResources(tmpTime, ScheduleInfoType);
                if (tmpAvailableTime != null)
                {
                    if (avtimeItems.Count > 0)
                    {
                        // For every window after the first, only the stretch from the previous
                        // window's end to this window's end is checked; the helper moves tmpTime
                        // past the blocking job or resource gap.
                        isItInScheduledJobFlag = AnyScheduledJobBeetwenDatetimes(avtimeItems.Last<AvailableTimeClass>().EndTime, tmpAvailableTime.EndTime, ref tmpTime);
                        if (isItInScheduledJobFlag)
                        {
                            if (forFirstTimeFlag)
                            {
                                // Restarts the whole collection from the blocking point, and
                                // BaseTime tells the caller where the placement now begins.
                                BaseTime = tmpTime;
                                avtimeItems.Clear();
                                totalTime = 0;
                            }
                            else
                            {
                                // Outside the first search a collision is not resolved here: the
                                // caller sees the flag and resets its own placement.
                                InterminglingFlag = true;
                                return avtimeItems;
                            }
                        }
                        else
                        {
                            totalTime += tmpAvailableTime.TotalMilliSeconds;
                            avtimeItems.Add(tmpAvailableTime);
                            tmpTime = tmpAvailableTime.EndTime;
                        }
                    }
                    else
                    {
                        // The first window is checked as a whole against the neighbouring jobs on
                        // the machine, and a hit returns at once even when forFirstTimeFlag is
                        // set, with BaseTime already moved past the conflict.
                        isItInScheduledJobLastLoopFlag = IsItInScheduledJob(tmpAvailableTime.StartTime, tmpAvailableTime.EndTime, ref BaseTime);
                        if (isItInScheduledJobLastLoopFlag)
                        {
                            InterminglingFlag = true;
                            return avtimeItems;
                        }
                        else
                        {
                            totalTime += tmpAvailableTime.TotalMilliSeconds;
                            avtimeItems.Add(tmpAvailableTime);
                            tmpTime = tmpAvailableTime.EndTime;
                        }
                    }
                }
                else
                    throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindIntersectAvailableTimesOfRuntimeForSingleMachine");
            }
            if (avtimeItems.Count > 0)
            {
                // Example: windows of 3 h and 2 h collect 5 h for a 4 h run, so the last window's
                // end is pulled back by 1 h.
                AvailableTimeClass tmpAvailableTime1 = avtimeItems.Last<AvailableTimeClass>();
                tmpAvailableTime1.EndTime = tmpAvailableTime1.EndTime.AddMilliseconds(-1 * (totalTime - RunTimeAsMilliSecond));
                // A final check over the whole trimmed span catches jobs that sit between the
                // first and last windows.
                isItInScheduledJobFlag = AnyScheduledJobBeetwenDatetimes(avtimeItems.First<AvailableTimeClass>().StartTime, avtimeItems.Last<AvailableTimeClass>().EndTime, ref BaseTime);
                if (isItInScheduledJobFlag)
                {
                    InterminglingFlag = true;
                    return avtimeItems;
                }
                else
                {
                    // Gives each window its share of Quantity, based on the run time.
                    Utils.setAvailableTimesQuantities(avtimeItems, RunTimeAsMilliSecond, Quantity);
                    return avtimeItems;
                }
            }
            else
                throw new BaseAlgorithmException(RunTimeAsMilliSecond + " milisaniye sürecek işlem için kaynak ve makinelerinde herhangi bir uygun zaman bulunamadı", "FindIntersectAvailableTimesOfRuntimeForSingleMachine");
        }

        /// <summary>
        /// Reports whether the stretch is blocked, either by a scheduled operation that ends on the
        /// machine before pEndTime or by a resource that has fewer free units in the stretch than
        /// required, and moves BaseTime to the point where the next attempt should start.
        /// </summary>
        private bool AnyScheduledJobBeetwenDatetimes(DateTime pStartTime, DateTime pEndTime, ref DateTime BaseTime)
        {
            bool returnValue = false;
            // Looks at the first operation on the machine after pStartTime and uses the end of its
            // last record here, availability end included.
            IOperation operationAfter = AvailableMachine.SampleMachine.OperationAfterTime(pStartTime);
            if (operationAfter != null)
            {
                IJobScheduleInfo lastSchInf = Utils.GetLastScheduleInfoOnMachine(operationAfter.ScheduleInfoList, AvailableMachine.SampleMachine.Code, true);
                if (lastSchInf != null && lastSchInf.EndDateForAvailability < pEndTime)
                {
                    returnValue = true;
                    // The next attempt starts when that job stops occupying the machine.
                    BaseTime = lastSchInf.EndDateForAvailability;
                    return returnValue;
                }
            }
            if (ProdResourceItems != null)
            {
                foreach (ProdResourceClass tmpProdResource in ProdResourceItems)
                {
                    // Resources are checked only when the machine itself gave no conflict.
                    double availableQuantity = tmpProdResource.ProdResource.HowManyAvailableBetween(pStartTime, pEndTime);
                    if (availableQuantity < tmpProdResource.RequiredProdResourceCount)
                    {
                        // Finds windows in which the required number of units is free at once and
                        // moves BaseTime to the next one after pStartTime.
                        IAvailableTimeList atl = tmpProdResource.ProdResource.AvailableTimesForQuantity(tmpProdResource.RequiredProdResourceCount);
                        if (atl != null)
                        {
                            IAvailableTime at = atl.GetNextAvailableTimeAfterTime(pStartTime);
                            if (at != null)
                            {
                                returnValue = true;
                                // The loop continues, so with several short resources BaseTime
                                // ends at the value from the last one in the list.
                                BaseTime = at.StartTime;
                            }
                            else
                                throw new BaseAlgorithmException(tmpProdResource.ProdResource.ProductionResourceInfo.Name + " kaynağı için " + pStartTime.ToString() + " tarihinden sonraki uygunluk zamanının bulunması işleminde hata", "AnyScheduledJobBeetwenDatetimes");
                        }
                        else
                            throw new BaseAlgorithmException(tmpProdResource.ProdResource.ProductionResourceInfo.Name + " kaynağının uygunluk zamanlarının oluşturulması işleminde hata", "AnyScheduledJobBeetwenDatetimes");
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Checks a candidate window against the jobs next to it on the machine and against
        /// resource capacity, returning true and a new BaseTime on the first conflict found.
        /// </summary>
        private bool IsItInScheduledJob(DateTime pStartTime, DateTime pEndTime, ref DateTime BaseTime)
        {
            bool returnValue = false;
            IOperation previousOperation = null;
            IOperation nextOperation = null;
            nextOperation = AvailableMachine.SampleMachine.OperationAfterTime(pStartTime);
            if (nextOperation != null)
            {
                // Uses only this operation's records on the sample machine, so other machines'
                // records of the same operation are ignored.
                IJobScheduleInfoList nextJobScheduleInfoList = nextOperation.GetMachineBasedScheduleInfoList(AvailableMachine.SampleMachine.Code);
                if (nextJobScheduleInfoList != null)
                {
                    IJobScheduleInfo tmpInfo = Utils.GetFirstScheduleInfoOnMachine(nextJobScheduleInfoList, AvailableMachine.SampleMachine.Code, true);
                    // The next job starts (for availability) no later than the window's end, so it
                    // overlaps the window.
                    if (tmpInfo != null && tmpInfo.StartDateForAvailability <= pEndTime)
                    {
                        returnValue = true;
                        // BaseTime moves past the whole of that job, to the end of its last record
                        // or else its completion time.
                        tmpInfo = Utils.GetLastScheduleInfoOnMachine(nextOperation.ScheduleInfoList, AvailableMachine.SampleMachine.Code, true);
                        if (tmpInfo != null)
                            BaseTime = tmpInfo.EndDateForAvailability;
                        else
                            BaseTime = nextOperation.CompletionTime;
                        return returnValue;
                    }
                }
            }
            // Also checks the job ending just before pEndTime, which may still be running when the
            // window starts.
            previousOperation = AvailableMachine.SampleMachine.OperationBeforeTime(pEndTime);
            if (previousOperation != null)
            {
                IJobScheduleInfoList previousJobScheduleInfoList = previousOperation.GetMachineBasedScheduleInfoList(AvailableMachine.SampleMachine.Code);
                if (previousJobScheduleInfoList != null)
                {
                    IJobScheduleInfo lastInfo = Utils.GetLastScheduleInfoOnMachine(previousJobScheduleInfoList, AvailableMachine.SampleMachine.Code, true);
                    // The earlier job's availability end lies after the window start, so they
                    // overlap.
                    if (lastInfo.EndDateForAvailability > pStartTime)
                    {
                        returnValue = true;
                        BaseTime = lastInfo.EndDateForAvailability;
                        return returnValue;
                    }
                }
            }
            if (ProdResourceItems != null)
            {
                foreach (ProdResourceClass tmpProdResource in ProdResourceItems)
                {
                    // Same resource test as in AnyScheduledJobBeetwenDatetimes, but BaseTime is
                    // moved to a resource window that reaches past pEndTime.
                    double availableQuantity = tmpProdResource.ProdResource.HowManyAvailableBetween(pStartTime, pEndTime);
                    if (availableQuantity < tmpProdResource.RequiredProdResourceCount)
                    {
                        IAvailableTimeList atl = tmpProdResource.ProdResource.AvailableTimesForQuantity(tmpProdResource.RequiredProdResourceCount);
                        if (atl != null)
                        {
                            IAvailableTime at = atl.GetNextAvailableTimeAfterTime(pStartTime);
                            if (at != null)
                            {
                                // Skips resource windows that end before the candidate window
                                // does, throwing when the list runs out.
                                while (DateTime.Compare(at.EndTime, pEndTime) == -1)
                                {
                                    DateTime tmpEndTime = at.EndTime;
                                    at = atl.GetNextAvailableTimeAfterTime(tmpEndTime);
                                    if (at == null)
                                        throw new BaseAlgorithmException(tmpProdResource.ProdResource.ProductionResourceInfo.Name + " kaynağı için " + tmpEndTime.ToString() + " tarihinden sonraki uygunluk zamanının bulunması işleminde hata", "IsItInScheduledJob");
                                }
                                returnValue = true;
                                BaseTime = at.StartTime;
                            }
                            else
                                throw new BaseAlgorithmException(tmpProdResource.ProdResource.ProductionResourceInfo.Name + " kaynağı için " + pStartTime.ToString() + " tarihinden sonraki uygunluk zamanının bulunması işleminde hata", "IsItInScheduledJob");
                        }
                        else
                            throw new BaseAlgorithmException(tmpProdResource.ProdResource.ProductionResourceInfo.Name + " kaynağının uygunluk zamanlarının oluşturulması işleminde hata", "IsItInScheduledJob");
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Collect-and-trim without any collision checks: subcontractor work may overlap other
        /// jobs, so BaseTime, forFirstTimeFlag and InterminglingFlag are left untouched.
        /// </summary>
        internal List<AvailableTimeClass> FindIntersectAvailableTimesOfRuntimeForSubContractor(double RunTimeAsMilliSecond, double Quantity, ref DateTime BaseTime, bool forFirstTimeFlag, ref bool InterminglingFlag,
           TScheduleInfoType ScheduleInfoType)
        {
            List<AvailableTimeClass> avtimeItems = new List<AvailableTimeClass>();
            double totalTime = 0;
            DateTime tmpTime = BaseTime;
            while (totalTime < RunTimeAsMilliSecond)
            {
                AvailableTimeClass tmpAvailableTime = IntersectAvailableTimeOfMachineAndProdResources(tmpTime, ScheduleInfoType);
                if (tmpAvailableTime != null)
                {
                    totalTime += tmpAvailableTime.TotalMilliSeconds;
                    avtimeItems.Add(tmpAvailableTime);
                    tmpTime = tmpAvailableTime.EndTime;
                }
                else
                    throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindIntersectAvailableTimesOfRuntimeForSubContractor");
            }
            if (avtimeItems.Count > 0)
            {
                AvailableTimeClass tmpAvailableTime1 = avtimeItems.Last<AvailableTimeClass>();
                tmpAvailableTime1.EndTime = tmpAvailableTime1.EndTime.AddMilliseconds(-1 * (totalTime - RunTimeAsMilliSecond));
                Utils.setAvailableTimesQuantities(avtimeItems, RunTimeAsMilliSecond, Quantity);
                return avtimeItems;
            }
            else
                throw new BaseAlgorithmException(RunTimeAsMilliSecond + " milisaniye sürecek işlem için kaynak ve makinelerinde herhangi bir uygun zaman bulunamadı", "FindIntersectAvailableTimesOfRuntimeForSubContractor");
        }

        /// <summary>
        /// After the usual collect-and-trim, splits the run into a first part and the second-part
        /// time given by the continuous-machine formula. When forFirstPartOfContinuousFlag is
        /// set, the second part is computed for one unit less.
        /// </summary>
        internal List<AvailableTimeClass> FindIntersectAvailableTimesOfRuntimeForContinuousOvenMachine(double RunTimeAsMilliSecond, double Quantity, ref DateTime BaseTime, bool forFirstTimeFlag, ref bool InterminglingFlag,
           TScheduleInfoType ScheduleInfoType, bool forFirstPartOfContinuousFlag)
        {
            // Windows are collected and trimmed exactly as for subcontractors, without collision
            // checks.
            List<AvailableTimeClass> avtimeItems = new List<AvailableTimeClass>();
            double totalTime = 0;
            DateTime tmpTime = BaseTime;
            while (totalTime < RunTimeAsMilliSecond)
            {
                AvailableTimeClass tmpAvailableTime = IntersectAvailableTimeOfMachineAndProdResources(tmpTime, ScheduleInfoType);
                if (tmpAvailableTime != null)
                {
                    totalTime += tmpAvailableTime.TotalMilliSeconds;
                    avtimeItems.Add(tmpAvailableTime);
                    tmpTime = tmpAvailableTime.EndTime;
                }
                else
                    throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindIntersectAvailableTimesOfRuntimeForContinuousOvenMachine");
            }
            if (avtimeItems.Count > 0)
            {
                AvailableTimeClass tmpAvailableTime1 = avtimeItems.Last<AvailableTimeClass>();
                tmpAvailableTime1.EndTime = tmpAvailableTime1.EndTime.AddMilliseconds(-1 * (totalTime - RunTimeAsMilliSecond));
                double secondPartRunTimeAsMilliSecond = 0;
                // The first chunk of a continuous run uses the second-part time for one unit less,
                // so the unit being loaded counts in the first part.
                if (forFirstPartOfContinuousFlag)
                    secondPartRunTimeAsMilliSecond = Utils.GetJobOperationRunTimeOfSecondpartofCountinouosMachineForQuantityAsMilliSeconds(Job.JobItem, Operation, MachineItem.Machine, Quantity - 1);
                else
                    secondPartRunTimeAsMilliSecond = Utils.GetJobOperationRunTimeOfSecondpartofCountinouosMachineForQuantityAsMilliSeconds(Job.JobItem, Operation, MachineItem.Machine, Quantity);
                // Example: a 10 000 ms run whose second part takes 7 000 ms leaves a 3 000 ms
                // first part.
                double firstPartRunTimeAsMilliSecond = RunTimeAsMilliSecond - secondPartRunTimeAsMilliSecond;

                // Tracks how much of the first part is still to be placed as the windows are
                // walked in order.
                double remainingFirstPart = firstPartRunTimeAsMilliSecond;
                foreach (AvailableTimeClass tmpAvtItem in avtimeItems)
                {
                    // Only run windows get quantities; any other window type is given 0.
                    if (tmpAvtItem.ScheduleInfoType == TScheduleInfoType.sitSchedule)
                    {
                        tmpAvtItem.SetQuantity2(secondPartRunTimeAsMilliSecond, firstPartRunTimeAsMilliSecond, Quantity, forFirstPartOfContinuousFlag, remainingFirstPart);
                        // Example: first part 3 000 ms and windows of 2 000, 5 000 and 3 000 ms
                        // pass 3 000, 1 000 and 0 as the remaining first part.
                        remainingFirstPart -= tmpAvtItem.TotalMilliSeconds;
                        remainingFirstPart = Math.Max(0, remainingFirstPart);
                    }
                    else
                        tmpAvtItem.Quantity = 0;
                }
                return avtimeItems;
            }
            else
                throw new BaseAlgorithmException(RunTimeAsMilliSecond + " milisaniye sürecek işlem için kaynak ve makinelerinde herhangi bir uygun zaman bulunamadı", "FindIntersectAvailableTimesOfRuntimeForContinuousOvenMachine");
        }

        /// <summary>
        /// Batch machine: the quantity is split into batches the size of the machine's capacity,
        /// each occupying a full run time, and each window is written to the operation's schedule
        /// records immediately.
        /// </summary>
        private List<AvailableTimeClass> FindIntersectAvailableTimesOfRuntimeForOvenMachine(double RunTimeAsMilliSecond, double Quantity, ref DateTime BaseTime, bool forFirstTimeFlag, ref bool InterminglingFlag,
            TScheduleInfoType ScheduleInfoType)
        {
            List<AvailableTimeClass> avtimeItems = new List<AvailableTimeClass>();
            double totalTime = 0;
            DateTime tmpTime = BaseTime;
            // Machine capacity converted into the product's first quantity unit, so it can be
            // compared with Quantity.
            double ovenQuantity = Utils.ConvertQuUnitToQuUnit1(Job.Product, MachineItem.Machine.ProductionQuantity, MachineItem.Machine.ProductionQuantityUnit);
            // Needed load as a percentage of one full batch; 250 units on a 100-unit oven give
            // 250.
            double total = 100 * Quantity / ovenQuantity;
            double userTotal = 0;
            double cumulativeQuantity = Quantity;
            double resultQuantity = Quantity;
            // Each outer pass opens one batch, until the summed window percentages reach the
            // needed load.
            while (Utils.CompareValue(userTotal, total, Utils.cnsCompareEpsilonValue) < 0)
            {
                // The run-time total restarts for every batch, since each batch must cover the
                // whole run time.
                totalTime = 0;
                AvailableTimeClass tmpAvailableTime = IntersectAvailableTimeOfMachineAndProdResources(tmpTime, ScheduleInfoType);
                if (tmpAvailableTime != null)
                {
                    totalTime += tmpAvailableTime.TotalMilliSeconds;
                    // Percentage carries the machine window's free capacity (the window Count set
                    // in IntersectAvailableTimeOfMachineAndProdResources).
                    userTotal += tmpAvailableTime.Percentage;
                    avtimeItems.Add(tmpAvailableTime);
                    // While the load is not yet covered a batch is filled to the window's
                    // capacity; the batch that passes the total takes only what is left. Example:
                    // 250 units in 100 % windows give 100, 100 and 50.
                    if (Utils.CompareValue(userTotal, total, Utils.cnsCompareEpsilonValue) == -1)
                    {
                        resultQuantity = ovenQuantity * tmpAvailableTime.Percentage / 100;
                    }
                    else if (Utils.CompareValue(userTotal, total, Utils.cnsCompareEpsilonValue) == 0)
                    {
                        resultQuantity = ovenQuantity * tmpAvailableTime.Percentage / 100;
                    }
                    else
                    {
                        resultQuantity = cumulativeQuantity;
                    }
                    tmpAvailableTime.Quantity = resultQuantity;
                    // The record is written at once so the batch's time is recorded for the
                    // operation before the next window is taken.
                    AddNewScheduleInfo(Operation, MachineItem.Machine.Code, new List<ProdResourceClass>(), tmpAvailableTime.StartTime, tmpAvailableTime.EndTime,
                        resultQuantity, ScheduleDataModel.TScheduleInfoType.sitSchedule, new List<ScheduleDataModel.IOperation>());
                    // Extends the batch over further windows until it spans the full run time;
                    // these windows continue the same record chain.
                    while (totalTime < RunTimeAsMilliSecond)
                    {
                        tmpAvailableTime = IntersectAvailableTimeOfMachineAndProdResources(tmpAvailableTime.EndTime, ScheduleInfoType);
                        if (tmpAvailableTime != null)
                        {
                            totalTime += tmpAvailableTime.TotalMilliSeconds;
                            avtimeItems.Add(tmpAvailableTime);
                            tmpAvailableTime.Quantity = resultQuantity;
                            tmpAvailableTime.ContinuedJobScheduleInfo = true;
                            AddNewScheduleInfo(Operation, MachineItem.Machine.Code, new List<ProdResourceClass>(), tmpAvailableTime.StartTime, tmpAvailableTime.EndTime,
                                resultQuantity, ScheduleDataModel.TScheduleInfoType.sitSchedule, new List<ScheduleDataModel.IOperation>());
                        }
                        else
                            throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindIntersectAvailableTimesOfRuntimeForOvenMachine");
                    }
                    // Copy of the untrimmed last window, needed to find and remove the record
                    // written for it before trimming.
                    AvailableTimeClass tmpAvailableTimeForRemove = new AvailableTimeClass(tmpAvailableTime.StartTime, tmpAvailableTime.EndTime, tmpAvailableTime.ScheduleInfoType, tmpAvailableTime.UsingProcessorCount);
                    AvailableTimeClass tmpAvailableTime1 = avtimeItems.Last<AvailableTimeClass>();
                    tmpAvailableTime1.EndTime = tmpAvailableTime1.EndTime.AddMilliseconds(-1 * (totalTime - RunTimeAsMilliSecond));
                    // Replaces the record of the last window with one for its trimmed length.
                    RemoveLastAddedScheduleInfo(this.Operation.ScheduleInfoList, tmpAvailableTimeForRemove);
                    AddNewScheduleInfo(Operation, MachineItem.Machine.Code, new List<ProdResourceClass>(), tmpAvailableTime1.StartTime, tmpAvailableTime1.EndTime,
                        resultQuantity, ScheduleDataModel.TScheduleInfoType.sitSchedule, new List<ScheduleDataModel.IOperation>());
                    // What is left for the next batches.
                    cumulativeQuantity -= resultQuantity;
                }
                else
                    throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindIntersectAvailableTimesOfRuntimeForOvenMachine");
            }
            return avtimeItems;
        }

        /// <summary>
        /// Removes only the newest record on this machine whose start and end match exactly,
        /// scanning from the end.
        /// </summary>
        private void RemoveLastAddedScheduleInfo(IJobScheduleInfoList iJobScheduleInfoList, AvailableTimeClass avtItem)
        {
            try
            {
                for (int i = iJobScheduleInfoList.JobScheduleInfoCount - 1; i >= 0; i--)
                {
                    IJobScheduleInfo tmpJobScheduleInfo = iJobScheduleInfoList.GetScheduleInfo(i);
                    if (tmpJobScheduleInfo.MachineCode == MachineItem.Machine.Code && tmpJobScheduleInfo.StartDate.CompareTo(avtItem.StartTime) == 0 && tmpJobScheduleInfo.EndDate.CompareTo(avtItem.EndTime) == 0)
                    {
                        iJobScheduleInfoList.RemoveScheduleInfoAt(i);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Çizelgelenmiş iş parçacığının kaldırılması sırasında hata", "RemoveLastAddedScheduleInfo", ex);
            }
        }

        /// <summary>
        /// Collect-and-trim with no collision checks; processor sharing is left to the window list
        /// itself.
        /// </summary>
        private List<AvailableTimeClass> FindIntersectAvailableTimesOfRuntimeForMultipleProcessorMachine(double RunTimeAsMilliSecond, double Quantity, ref DateTime BaseTime, bool forFirstTimeFlag, ref bool InterminglingFlag,
            TScheduleInfoType ScheduleInfoType)
        {
            List<AvailableTimeClass> avtimeItems = new List<AvailableTimeClass>();
            double totalTime = 0;
            DateTime tmpTime = BaseTime;
            while (totalTime < RunTimeAsMilliSecond)
            {
                AvailableTimeClass tmpAvailableTime = IntersectAvailableTimeOfMachineAndProdResources(tmpTime, ScheduleInfoType);
                if (tmpAvailableTime != null)
                {
                    totalTime += tmpAvailableTime.TotalMilliSeconds;
                    avtimeItems.Add(tmpAvailableTime);
                    tmpTime = tmpAvailableTime.EndTime;
                }
                else
                    throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindIntersectAvailableTimesOfRuntimeForOvenMachine");
            }
            if (avtimeItems.Count > 0)
            {
                AvailableTimeClass tmpAvailableTime1 = avtimeItems.Last<AvailableTimeClass>();
                tmpAvailableTime1.EndTime = tmpAvailableTime1.EndTime.AddMilliseconds(-1 * (totalTime - RunTimeAsMilliSecond));
                Utils.setAvailableTimesQuantities(avtimeItems, RunTimeAsMilliSecond, Quantity);
                return avtimeItems;
            }
            else
                throw new BaseAlgorithmException(RunTimeAsMilliSecond + " milisaniye sürecek işlem için kaynak ve makinelerinde herhangi bir uygun zaman bulunamadı", "FindIntersectAvailableTimesOfRuntimeForMultipleProcessorMachine");
        }

        /// <summary>
        /// Collect-and-trim with no collision checks; the crew size is already in the machine's
        /// ProcessorCount when this runs.
        /// </summary>
        internal List<AvailableTimeClass> FindIntersectAvailableTimesOfRuntimeForManuelAssemblyMachine(double RunTimeAsMilliSecond, double Quantity, ref DateTime BaseTime, bool forFirstTimeFlag, ref bool InterminglingFlag,
           TScheduleInfoType ScheduleInfoType)
        {
            List<AvailableTimeClass> avtimeItems = new List<AvailableTimeClass>();
            double totalTime = 0;
            DateTime tmpTime = BaseTime;
            while (totalTime < RunTimeAsMilliSecond)
            {
                AvailableTimeClass tmpAvailableTime = IntersectAvailableTimeOfMachineAndProdResources(tmpTime, ScheduleInfoType);
                if (tmpAvailableTime != null)
                {
                    totalTime += tmpAvailableTime.TotalMilliSeconds;
                    avtimeItems.Add(tmpAvailableTime);
                    tmpTime = tmpAvailableTime.EndTime;
                }
                else
                    throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindIntersectAvailableTimesOfRuntimeForManuelAssemblyMachine");
            }
            if (avtimeItems.Count > 0)
            {
                AvailableTimeClass tmpAvailableTime1 = avtimeItems.Last<AvailableTimeClass>();
                tmpAvailableTime1.EndTime = tmpAvailableTime1.EndTime.AddMilliseconds(-1 * (totalTime - RunTimeAsMilliSecond));
                Utils.setAvailableTimesQuantities(avtimeItems, RunTimeAsMilliSecond, Quantity);
                return avtimeItems;
            }
            else
                throw new BaseAlgorithmException(RunTimeAsMilliSecond + " milisaniye sürecek işlem için kaynak ve makinelerinde herhangi bir uygun zaman bulunamadı", "FindIntersectAvailableTimesOfRuntimeForManuelAssemblyMachine");
        }

        /// <summary>
        /// Same batching as the oven search, and in addition records each batch's span in MyList.
        /// </summary>
        private List<AvailableTimeClass> FindIntersectAvailableTimesOfRuntimeForBoilerMachine(double RunTimeAsMilliSecond, double Quantity, ref DateTime BaseTime, bool forFirstTimeFlag, ref bool InterminglingFlag,
            TScheduleInfoType ScheduleInfoType)
        {
            List<AvailableTimeClass> avtimeItems = new List<AvailableTimeClass>();
            double totalTime = 0;
            DateTime tmpTime = BaseTime;

            // Boiler capacity in the product's first unit, compared with Quantity to size the
            // batches.
            double boilerQuantity = Utils.ConvertQuUnitToQuUnit1(Job.Product, MachineItem.Machine.ProductionQuantity, MachineItem.Machine.ProductionQuantityUnit);
            double total = 100 * Quantity / boilerQuantity;
            double userTotal = 0;
            double cumulativeQuantity = Quantity;
            double resultQuantity = Quantity;
            while (Utils.CompareValue(userTotal, total, Utils.cnsCompareEpsilonValue) < 0)
            {
                totalTime = 0;
                AvailableTimeClass tmpAvailableTime = IntersectAvailableTimeOfMachineAndProdResources(tmpTime, ScheduleInfoType);
                if (tmpAvailableTime != null)
                {
                    // Batch span starts as the first window and gets its final end after trimming
                    // below.
                    BoilerStartEndDate BSED = new BoilerStartEndDate(tmpAvailableTime.StartTime, tmpAvailableTime.EndTime, this);
                    totalTime += tmpAvailableTime.TotalMilliSeconds;
                    userTotal += tmpAvailableTime.Percentage;
                    avtimeItems.Add(tmpAvailableTime);
                    if (Utils.CompareValue(userTotal, total, Utils.cnsCompareEpsilonValue) == -1)
                    {
                        resultQuantity = boilerQuantity * tmpAvailableTime.Percentage / 100;
                    }
                    else if (Utils.CompareValue(userTotal, total, Utils.cnsCompareEpsilonValue) == 0)
                    {
                        resultQuantity = boilerQuantity * tmpAvailableTime.Percentage / 100;
                    }
                    else
                    {
                        resultQuantity = cumulativeQuantity;
                    }
                    tmpAvailableTime.Quantity = resultQuantity;
                    AddNewScheduleInfo(Operation, MachineItem.Machine.Code, new List<ProdResourceClass>(), tmpAvailableTime.StartTime, tmpAvailableTime.EndTime,
                        resultQuantity, ScheduleDataModel.TScheduleInfoType.sitSchedule, new List<ScheduleDataModel.IOperation>());
                    BSED.StartDate = tmpAvailableTime.StartTime;
                    while (totalTime < RunTimeAsMilliSecond)
                    {
                        tmpAvailableTime = IntersectAvailableTimeOfMachineAndProdResources(tmpAvailableTime.EndTime, ScheduleInfoType);
                        if (tmpAvailableTime != null)
                        {
                            totalTime += tmpAvailableTime.TotalMilliSeconds;
                            avtimeItems.Add(tmpAvailableTime);
                            tmpAvailableTime.Quantity = resultQuantity;
                            tmpAvailableTime.ContinuedJobScheduleInfo = true;
                            AddNewScheduleInfo(Operation, MachineItem.Machine.Code, new List<ProdResourceClass>(), tmpAvailableTime.StartTime, tmpAvailableTime.EndTime,
                                resultQuantity, ScheduleDataModel.TScheduleInfoType.sitSchedule, new List<ScheduleDataModel.IOperation>());
                        }
                        else
                            throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindIntersectAvailableTimesOfRuntimeForBoilerMachine");
                    }
                    AvailableTimeClass tmpAvailableTimeForRemove = new AvailableTimeClass(tmpAvailableTime.StartTime, tmpAvailableTime.EndTime, tmpAvailableTime.ScheduleInfoType, tmpAvailableTime.UsingProcessorCount);
                    AvailableTimeClass tmpAvailableTime1 = avtimeItems.Last<AvailableTimeClass>();
                    tmpAvailableTime1.EndTime = tmpAvailableTime1.EndTime.AddMilliseconds(-1 * (totalTime - RunTimeAsMilliSecond));
                    RemoveLastAddedScheduleInfo(this.Operation.ScheduleInfoList, tmpAvailableTimeForRemove);
                    AddNewScheduleInfo(Operation, MachineItem.Machine.Code, new List<ProdResourceClass>(), tmpAvailableTime1.StartTime, tmpAvailableTime1.EndTime,
                        resultQuantity, ScheduleDataModel.TScheduleInfoType.sitSchedule, new List<ScheduleDataModel.IOperation>());
                    cumulativeQuantity -= resultQuantity;
                    BSED.EndDate = tmpAvailableTime1.EndTime;
                    // Batches with an identical start and end are recorded once, since a repeated
                    // search may return the same batch.
                    if (!MyList.Any(x => x.StartDate == BSED.StartDate && x.EndDate == BSED.EndDate))
                    {
                        MyList.Add(BSED);
                    }
                }
                else
                    throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindIntersectAvailableTimesOfRuntimeForBoilerMachine");
            }
            return avtimeItems;
        }
        /// <summary>
        /// Returns the first stretch at or after BaseTime in which the machine window and a window
        /// of every resource overlap, starting at the latest of their starts. When a resource's
        /// next window begins only at or after the current end, the search restarts from that
        /// start. It throws once the restart point passes BaseTime plus EndlessLoopDayRange days.
        /// With no machine list the result is a zero-length window at BaseTime; with no machine
        /// window left it is null.
        /// </summary>
        public AvailableTimeClass IntersectAvailableTimeOfMachineAndProdResources(DateTime BaseTime, TScheduleInfoType ScheduleInfoType)
        {
            try
            {
                DateTime tmpDate = BaseTime;
                // Upper limit for the search; restarts that move BaseTime beyond it throw instead
                // of looping further.
                DateTime endlessLoopDate = BaseTime.AddDays(BaseUtility.EndlessLoopDayRange);
                ScheduleDataModel.IAvailableTimeList atlForMachine = null;
                ScheduleDataModel.IAvailableTimeList atlForProdResource = null;
                ScheduleDataModel.IAvailableTime tmpAvailableTimeForMachine;
                ScheduleDataModel.IAvailableTime tmpAvailableTimeForProdResource;

                // Starts as a zero-length window at BaseTime carrying the machine's current
                // processor count.
                AvailableTimeClass returnValue = new AvailableTimeClass(BaseTime, BaseTime, ScheduleInfoType, MachineItem.Machine.ProcessorCount);
                bool flag = false;
                // Each pass takes a machine window and narrows it by every resource; a resource
                // that is not available inside it clears flag and forces a new pass from a later
                // time.
                while (!flag)
                {
                    flag = true;
                    atlForMachine = MachineItem.AvailableTimeList;
                    if (atlForMachine != null)
                    {
                        try
                        {
                            // Machine window at or after BaseTime; on restarts BaseTime is the
                            // resource start that blocked the previous pass.
                            tmpAvailableTimeForMachine = GetNextAvailableTimeAfterTimeFM(atlForMachine, BaseTime);
                        }
                        catch (Exception ex)
                        {
                            throw new BaseAlgorithmException(MachineItem.Machine.MachineInfo.Code + " makinesi için " + BaseTime.ToString() + " zamanından sonraki uygun zamanın bulunması işleminde hata", "IntersectAvailableTimeOfMachineAndProdResources", ex);
                        }
                        if (tmpAvailableTimeForMachine != null)
                        {
                            returnValue.StartTime = tmpAvailableTimeForMachine.StartTime;
                            returnValue.EndTime = tmpAvailableTimeForMachine.EndTime;
                            // Carries the machine window's count into Percentage, which the oven,
                            // boiler and manual-assembly logic read as free capacity.
                            returnValue.Percentage = tmpAvailableTimeForMachine.Count;
                            foreach (ProdResourceClass tmpProdResource in ProdResourceItems)
                            {
                                atlForProdResource = GetProdResourceAvailabletimeForQuantity(tmpProdResource);
                                if (atlForProdResource != null)
                                {
                                    try
                                    {
                                        // Each resource is searched from the window's current
                                        // start, which earlier resources may already have pushed
                                        // forward.
                                        tmpAvailableTimeForProdResource = GetNextAvailableTimeAfterTimeFPR(atlForProdResource, returnValue.StartTime);
                                    }
                                    catch (Exception ex)
                                    {
                                        throw new BaseAlgorithmException(tmpProdResource.ProdResource.ProductionResourceInfo.Name + " kaynağı için " + BaseTime.ToString() + " zamanından sonraki uygun zamanın bulunması işleminde hata", "IntersectAvailableTimeOfMachineAndProdResources", ex);
                                    }
                                    if (tmpAvailableTimeForProdResource != null)
                                    {
                                        // The resource only becomes free after the machine window
                                        // closes, so there is no overlap in this pass.
                                        if (returnValue.EndTime <= tmpAvailableTimeForProdResource.StartTime)
                                        {
                                            flag = false;
                                            BaseTime = tmpAvailableTimeForProdResource.StartTime;
                                            if (DateTime.Compare(BaseTime, endlessLoopDate) == 1)
                                                throw new BaseAlgorithmException(tmpDate.ToString() + " tarihinden " + endlessLoopDate.ToString() + " tarihine kadar geçen süre boyunca(" + BaseUtility.EndlessLoopDayRange.ToString() + " gün) makine ve kaynak için ortak bir uygun zaman bulunamamıştır", "IntersectAvailableTimeOfMachineAndProdResources");
                                            // Leaves the resource loop; the while loop repeats
                                            // because flag is false.
                                            break;
                                        }
                                        else
                                        {
                                            // Overlap of the two windows: machine 08:00–12:00 and
                                            // resource 09:00–17:00 give 09:00–12:00.
                                            returnValue.StartTime = returnValue.StartTime > tmpAvailableTimeForProdResource.StartTime ? returnValue.StartTime : tmpAvailableTimeForProdResource.StartTime;
                                            returnValue.EndTime = returnValue.EndTime < tmpAvailableTimeForProdResource.EndTime ? returnValue.EndTime : tmpAvailableTimeForProdResource.EndTime;
                                        }

                                    }
                                }
                            }
                        }
                        else
                            return null;
                    }
                }
                return returnValue;
            }
            catch (Exception ex)
            {
                // Builds a message naming the machine and each resource, with the trailing comma
                // removed and a singular or plural word.
                string tmpStr = MachineItem.Machine.MachineInfo.Code + " makinesi";
                if (ProdResourceItems.Count > 0)
                {
                    tmpStr += " ve ";
                    foreach (ProdResourceClass tmpProdResource in ProdResourceItems)
                    {
                        tmpStr = tmpStr + tmpProdResource.ProdResource.ProductionResourceInfo.Name + ", ";
                    }
                    tmpStr = tmpStr.Remove(tmpStr.Length - 2);
                    if (ProdResourceItems.Count == 1)
                        tmpStr += " kaynağı";
                    else
                        tmpStr += " kaynakları";
                }
                throw new BaseAlgorithmException(tmpStr + " için " + BaseTime.ToString() + " zamanından sonraki uygun zamanın bulunması işleminde hata", "IntersectAvailableTimeOfMachineAndProdResources", ex);
            }
        }

        /// <summary>
        /// Returns the window list kept on the resource item itself; no quantity-specific list is
        /// built here.
        /// </summary>
        private ScheduleDataModel.IAvailableTimeList GetProdResourceAvailabletimeForQuantity(ProdResourceClass prItem)
        {
            return prItem.AvailableTimeList;
        }

        private ScheduleDataModel.IAvailableTime GetNextAvailableTimeAfterTimeFM(ScheduleDataModel.IAvailableTimeList atl, DateTime BaseTime)
        {
            return atl.GetNextAvailableTimeAfterTime(BaseTime);
        }

        private ScheduleDataModel.IAvailableTime GetNextAvailableTimeAfterTimeFPR(ScheduleDataModel.IAvailableTimeList atl, DateTime BaseTime)
        {
            return atl.GetNextAvailableTimeAfterTime(BaseTime);
        }

        /// <summary>
        /// Commits AvailableTimeItems: raises the operation's scheduled quantity, writes one
        /// schedule record per non-empty window and, when pUseCandidate is true, books every
        /// predecessor lot, stock item or document the windows use.
        /// </summary>
        public void Schedule(bool pUseCandidate)
        {
            try
            {
                if (pUseCandidate)
                    ScheduledQuantity += ProductionOperationQuantity;
                OperationItem.ScheduledQuantity += ProductionOperationQuantity;
                // Example: 60 already scheduled plus 40 against 100 required sets IsScheduled to
                // true.
                Operation.IsScheduled = (Utils.CompareValue(OperationItem.ScheduledQuantity, OperationItem.QuantityToSchedule, Utils.cnsCompareEpsilonValue) >= 0);
                Operation.DueDate = OperationItem.OperationalDueDate;
                List<CandidateUsageClass> cjuList = new List<CandidateUsageClass>();
                // The machine model re-orders or adjusts the windows before they become records.
                BaseUtility.ReArrangeAvailableTimes(MachineItem.Machine, AvailableTimeItems);
                foreach (AvailableTimeClass tmpAvailableTime in AvailableTimeItems)
                {
                    // Zero-length windows produce no record; UnSchedule skips them in the same
                    // way.
                    if (tmpAvailableTime.EndTime.CompareTo(tmpAvailableTime.StartTime) > 0)
                    {
                        AddNewScheduleInfo(tmpAvailableTime);
                        if (pUseCandidate)
                            ScheduledAvailableTimeItems.Add(tmpAvailableTime);
                        if (pUseCandidate)
                        {
                            try
                            {
                                if (tmpAvailableTime.usedCandidates != null)
                                {
                                    // The first operation of the job draws on job-level supply;
                                    // later operations only on lots of predecessor operations.
                                    if (this.isFirstOprOnJobOperationList)
                                    {
                                        for (int i = 0; i < tmpAvailableTime.usedCandidates.Count; i++)
                                        {
                                            CandidateUsageClass cju = tmpAvailableTime.usedCandidates.ElementAt<CandidateUsageClass>(i);
                                            switch (cju.CandidateType)
                                            {
                                                case TCandidateType.ctJob:
                                                    // Links are written on both sides, consumer and
                                                    // supplier, with the same key fields UnSchedule uses
                                                    // to remove them.
                                                    this.Job.JobItem.UsedCandidateJobList.AddUsedCandidateJob(cju.CandidateJob.ProductionOrder.Number, cju.StartDate, cju.EndDate, cju.Quantity, cju.MachineCode, MachineItem.Machine.Code, cju.CandidateJobOperation.Code, Operation.Code);
                                                    cju.CandidateJob.ConsumingJobList.AddConsumingJob(this.Job.ProductionOrder.Number, cju.StartDate, cju.EndDate, cju.Quantity, cju.MachineCode, MachineItem.Machine.Code, cju.CandidateJobOperation.Code, Operation.Code);
                                                    OperationItem.AddUsedProdOrder(cju.CandidateJob);
                                                    break;
                                                case TCandidateType.ctInventoryOnHand:
                                                    IInventoryOnhandInfo iook = cju.UsedProduct.InventoryOnhandInfo;
                                                    // Takes the consumed quantity out of stock,
                                                    // including any reserved portion for this order.
                                                    iook.DecreaseRemainingQuantitiy(cju.Quantity, cju.ReservedInventoryUsage, Job.ProductionOrder.OrderNo, Job.ProductionOrder.OrderControl);
                                                    this.Job.JobItem.UsedInventoryOnhandList.AddUsedInventoryOnhand(cju.UsedProduct.Code, cju.UsedProduct.ConfigCode, cju.Quantity, MachineItem.Machine.Code, Operation.Code);
                                                    OperationItem.AddUsedItemCode(cju.UsedProduct);
                                                    PreRequirement pr1 = Job.PreRequirementList.FirstOrDefault(x => x.PreRequirementItem.Product.Code == cju.UsedProduct.Code && x.PreRequirementItem.Product.ConfigCode == cju.UsedProduct.ConfigCode);
                                                    if (pr1 != null)
                                                    {

                                                        // Counts free stock used against the matching
                                                        // prerequirement so later checks see less free
                                                        // stock.
                                                        pr1.UsedFreeInventoryOnhandQuantity = pr1.UsedFreeInventoryOnhandQuantity + cju.Quantity;
                                                    }
                                                    break;
                                                case TCandidateType.ctDocument:
                                                    IDocument doc = cju.CandidateDocument.Document;
                                                    this.Job.JobItem.UsedCandidateDocumentList.AddUsedCandidateDocument(doc.DocumentType, doc.DocNumber, doc.DocCont, cju.Quantity, MachineItem.Machine.Code, Operation.Code);
                                                    // Reduces the document's remaining quantity by what
                                                    // this placement consumes.
                                                    cju.CandidateDocument.Document.DocumentQuantity = cju.CandidateDocument.Document.DocumentQuantity - cju.Quantity;
                                                    OperationItem.AddUsedDocument(cju.CandidateDocument.Document);
                                                    break;
                                            }
                                        }
                                        cjuList.AddRange(tmpAvailableTime.usedCandidates);
                                    }
                                    else
                                    {
                                        for (int i = 0; i < tmpAvailableTime.usedCandidates.Count; i++)
                                        {
                                            CandidateUsageClass cju = tmpAvailableTime.usedCandidates.ElementAt<CandidateUsageClass>(i);
                                            // Non-job candidates are not booked for later
                                            // operations.
                                            if (cju.CandidateType == TCandidateType.ctJob)
                                            {
                                                this.Operation.UsedCandidateOperationList.AddUsedCandidateOperation(cju.CandidateJob.ProductionOrder.Number, cju.StartDate, cju.EndDate, cju.Quantity, cju.MachineCode, MachineItem.Machine.Code, cju.CandidateJobOperation.Code, Operation.Code);
                                                cju.CandidateJobOperation.ConsumingOperationList.AddConsumingOperation(Job.ProductionOrder.Number, cju.StartDate, cju.EndDate, cju.Quantity, cju.MachineCode, MachineItem.Machine.Code, cju.CandidateJobOperation.Code, Operation.Code);
                                            }
                                        }
                                        cjuList.AddRange(tmpAvailableTime.usedCandidates);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                throw new BaseAlgorithmException("Kullanılan ön ihtyaclarla ilgili kayıtların yapılması sırasında hata", "Schedule", ex);
                            }
                        }
                    }
                }
                // Updates the cached lot lists of supplying operations so later placements see
                // what this one consumed.
                if (pUseCandidate && cjuList.Count > 0)
                {
                    Dictionary<string, List<CandidateUsageClass>> tmpCjuDic = cjuList.Where<CandidateUsageClass>(x => x.CandidateType == TCandidateType.ctJob).GroupBy<CandidateUsageClass, string>(x => x.CandidateJob.ProductionOrder.Number).ToDictionary(g => g.Key, g => g.ToList<CandidateUsageClass>());
                    foreach (KeyValuePair<string, List<CandidateUsageClass>> kvp in tmpCjuDic)
                    {
                        if (kvp.Value.Count > 0)
                        {
                            List<CandidateUsageClass> tmpLotValueList;
                            CandidateUsageClass tmpCju = kvp.Value.First();
                            string tmpOprLotValueHashKey = Utils.GetOprLotValueHashKey(tmpCju.CandidateJob.ProductionOrder.Number, tmpCju.CandidateJobOperation);
                            if (Utils.oprLotValueHash.ContainsKey(tmpOprLotValueHashKey))
                            {
                                tmpLotValueList = (List<CandidateUsageClass>)Utils.oprLotValueHash[tmpOprLotValueHashKey];
                                if (tmpLotValueList.Count > 0)
                                {
                                    foreach (CandidateUsageClass cju in kvp.Value)
                                    {
                                        // A cached lot is matched by start, end and machine.
                                        CandidateUsageClass cjuTL = tmpLotValueList.FirstOrDefault<CandidateUsageClass>(x => x.StartDate == cju.StartDate && x.EndDate == cju.EndDate && x.MachineCode == cju.MachineCode);
                                        if (cjuTL != null)
                                        {
                                            // Example: a cached lot of 50 consumed by 50 is
                                            // removed; consumed by 20, it keeps 30.
                                            if (Utils.CompareValue(cjuTL.Quantity, cju.Quantity, Utils.cnsCompareEpsilonValue) == 0)
                                                tmpLotValueList.Remove(cjuTL);
                                            else
                                            {
                                                cjuTL.Quantity = cjuTL.Quantity - cju.Quantity;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Planlama için seçilen işin makineye yerleştirimi işleminde hata", "Schedule", ex);
            }
        }

        private void AddNewScheduleInfo(AvailableTimeClass avtTime)
        {
            AddNewScheduleInfoInternal(avtTime);
        }
        private void AddNewScheduleInfoInternal(AvailableTimeClass avtTime)
        {
            try
            {
                ScheduleDataModel.IJobScheduleInfo tmpScheduleInfo = Operation.ScheduleInfoList.NewJobScheduleInfo();
                tmpScheduleInfo.MachineCode = MachineItem.Machine.Code;
                tmpScheduleInfo.StartDate = avtTime.StartTime;
                tmpScheduleInfo.EndDate = avtTime.EndTime;
                tmpScheduleInfo.OperationQuantity = avtTime.Quantity;
                tmpScheduleInfo.ScheduleInfoType = avtTime.ScheduleInfoType;
                tmpScheduleInfo.StartDateForAvailability = avtTime.StartDateForAvailability;
                tmpScheduleInfo.EndDateForAvailability = avtTime.EndDateForAvailability;
                tmpScheduleInfo.UseForAvailability = avtTime.UseForAvailability;
                // Manual-assembly records store processor use as a percentage of the maximum crew:
                // 3 of 6 becomes 50.
                tmpScheduleInfo.UsingProcessorCount = this.MachineItem.Machine.Type == TMachineType.mtManuelAssembly ? (avtTime.UsingProcessorCount * 100 / MachineItem.Machine.MaxProdResourceCount) : avtTime.UsingProcessorCount;
                tmpScheduleInfo.ContinuedJobScheduleInfo = avtTime.ContinuedJobScheduleInfo;
                // Resource usage is added only when resources are attached; its lifetime
                // consumption is scaled by this record's quantity.
                if (ProdResourceItems.Count > 0)
                {
                    AddProductionResourceUsageToJsi(tmpScheduleInfo, ProdResourceItems, tmpScheduleInfo.OperationQuantity);
                }
                // The record is only kept in the model after Save.
                tmpScheduleInfo.Save();
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("İş parcacığının makineye yerleştirimi sırasında hata", "AddNewScheduleInfoInternal", ex);
            }
        }

        /// <summary>
        /// Lifetime consumption is per unit, so 0.5 per unit over 40 units records 20.
        /// </summary>
        protected virtual void AddProductionResourceUsageToJsi(ScheduleDataModel.IJobScheduleInfo jsi, List<ProdResourceClass> ProdResourceItems, double OperationQuantity)
        {
            foreach (ProdResourceClass tmpProdResource in ProdResourceItems)
            {
                jsi.AddProductionResourceUsage(tmpProdResource.ProdResourceCode, tmpProdResource.RequiredProdResourceCount, tmpProdResource.SetNo, tmpProdResource.LifetimeConsumption * OperationQuantity);
            }
        }

        /// <summary>
        /// Writes the same time span and quantity for every operation produced together with this
        /// one.
        /// </summary>
        private void AddNewScheduleInfo(ScheduleDataModel.IOperation Operation, string MachineCode, List<ProdResourceClass> ProdResourceItems, DateTime StartDate, DateTime EndDate,
            double Quantity, ScheduleDataModel.TScheduleInfoType ScheduleInfoType, List<ScheduleDataModel.IOperation> SimultaneouslyProductJobOperationList)
        {
            AddNewScheduleInfoInternal(Operation, MachineCode, ProdResourceItems, StartDate, EndDate, Quantity, ScheduleInfoType);
            foreach (ScheduleDataModel.IOperation tmpOperation in SimultaneouslyProductJobOperationList)
            {
                AddNewScheduleInfoInternal(tmpOperation, MachineCode, ProdResourceItems, StartDate, EndDate, Quantity, ScheduleInfoType);
            }
        }

        /// <summary>
        /// Unlike the window-based overload, this leaves the availability dates, availability flag
        /// and processor count at their defaults.
        /// </summary>
        private void AddNewScheduleInfoInternal(ScheduleDataModel.IOperation Operation, string MachineCode, List<ProdResourceClass> ProdResourceItems, DateTime StartDate, DateTime EndDate,
            double Quantity, ScheduleDataModel.TScheduleInfoType ScheduleInfoType)
        {
            try
            {
                ScheduleDataModel.IJobScheduleInfo tmpScheduleInfo = Operation.ScheduleInfoList.NewJobScheduleInfo();
                tmpScheduleInfo.MachineCode = MachineCode;
                tmpScheduleInfo.StartDate = StartDate;
                tmpScheduleInfo.EndDate = EndDate;
                tmpScheduleInfo.OperationQuantity = Quantity;
                tmpScheduleInfo.ScheduleInfoType = ScheduleInfoType;
                if (ProdResourceItems.Count > 0)
                {
                    foreach (ProdResourceClass tmpProdResource in ProdResourceItems)
                    {
                        tmpScheduleInfo.AddProductionResourceUsage(tmpProdResource.ProdResourceCode, tmpProdResource.RequiredProdResourceCount, tmpProdResource.SetNo, tmpProdResource.LifetimeConsumption * tmpScheduleInfo.OperationQuantity);
                    }
                }
                tmpScheduleInfo.Save();
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException(Operation.Code + " Operasyonuna ait çizelgelenen iş parçacıklarının makinelere yerleştirilmesi sırasında hata", "AddNewScheduleInfoInternal", ex);
            }
        }

        /// <summary>
        /// Collect-and-trim for subcontractor work of known duration, without collision checks; a
        /// non-positive run time returns an empty list.
        /// </summary>
        internal List<AvailableTimeClass> IntersectAvailableTimeOfMachineAndProdResourcesForSubContractorWithRunTime(double RunTimeAsMilliSecond, double Quantity, ref DateTime BaseTime,
            TScheduleInfoType ScheduleInfoType)
        {
            try
            {
                List<AvailableTimeClass> avtimeItems = new List<AvailableTimeClass>();
                double totalTime = 0;
                DateTime tmpTime = BaseTime;
                while (totalTime < RunTimeAsMilliSecond)
                {
                    AvailableTimeClass tmpAvailableTime = IntersectAvailableTimeOfMachineAndProdResources(tmpTime, ScheduleInfoType);
                    if (tmpAvailableTime != null)
                    {
                        totalTime += tmpAvailableTime.TotalMilliSeconds;
                        avtimeItems.Add(tmpAvailableTime);
                        tmpTime = tmpAvailableTime.EndTime;
                    }
                    else
                        throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "IntersectAvailableTimeOfMachineAndProdResourcesForSubContractorWithRunTime");
                }
                if (avtimeItems.Count > 0)
                {
                    AvailableTimeClass tmpAvailableTime1 = avtimeItems.Last<AvailableTimeClass>();
                    tmpAvailableTime1.EndTime = tmpAvailableTime1.EndTime.AddMilliseconds(-1 * (totalTime - RunTimeAsMilliSecond));
                }
                // Quantity is spread over the collected windows by run time.
                Utils.setAvailableTimesQuantities(avtimeItems, RunTimeAsMilliSecond, Quantity);
                return avtimeItems;
            }
            catch (Exception ex)
            {
                string tmpStr = MachineItem.Machine.MachineInfo.Code + " makinesi";
                if (ProdResourceItems.Count > 0)
                {
                    tmpStr += " ve ";
                    foreach (ProdResourceClass tmpProdResource in ProdResourceItems)
                    {
                        tmpStr = tmpStr + tmpProdResource.ProdResource.ProductionResourceInfo.Name + ", ";
                    }
                    tmpStr = tmpStr.Remove(tmpStr.Length - 2);
                    tmpStr += " kaynakları ";
                }
                throw new BaseAlgorithmException(tmpStr + "  için " + BaseTime.ToString() + " zamanından sonraki uygun zamanın bulunması işleminde hata", "IntersectAvailableTimeOfMachineAndProdResourcesForSubContractorWithRunTime", ex);
            }
        }

        /// <summary>
        /// Collects every common window between BaseTime and EndTime and cuts the last one at
        /// EndTime, then spreads Quantity over the collected time. Example: windows 08–12 and 13–17
        /// with EndTime 15:00 give 08–12 and 13–15, 6 h in total.
        /// </summary>
        internal List<AvailableTimeClass> IntersectAvailableTimeOfMachineAndProdResourcesForSubContractorWithEndTime(ref DateTime BaseTime, DateTime EndTime, double Quantity, TScheduleInfoType ScheduleInfoType)
        {
            try
            {
                double totalTime = 0;
                List<AvailableTimeClass> avtimeItems = new List<AvailableTimeClass>();
                DateTime tmpTime = BaseTime;
                while (tmpTime < EndTime)
                {
                    AvailableTimeClass tmpAvailableTime = IntersectAvailableTimeOfMachineAndProdResources(tmpTime, ScheduleInfoType);
                    if (tmpAvailableTime != null)
                    {
                        // A window that begins at or after EndTime is not added, but tmpTime still
                        // moves to its end, which ends the loop.
                        if (tmpAvailableTime.StartTime < EndTime)
                        {
                            if (tmpAvailableTime.EndTime > EndTime)
                            {
                                tmpAvailableTime.EndTime = EndTime;
                            }
                            avtimeItems.Add(tmpAvailableTime);
                            totalTime += tmpAvailableTime.TotalMilliSeconds;
                        }
                        tmpTime = tmpAvailableTime.EndTime;
                    }
                    else
                        throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "IntersectAvailableTimeOfMachineAndProdResourcesForSubContractorWithEndTime");
                }
                Utils.setAvailableTimesQuantities(avtimeItems, totalTime, Quantity);
                return avtimeItems;
            }
            catch (Exception ex)
            {
                string tmpStr = MachineItem.Machine.MachineInfo.Code + " makinesi";
                if (ProdResourceItems.Count > 0)
                {
                    tmpStr += " ve ";
                    foreach (ProdResourceClass tmpProdResource in ProdResourceItems)
                    {
                        tmpStr = tmpStr + tmpProdResource.ProdResource.ProductionResourceInfo.Name + ", ";
                    }
                    tmpStr = tmpStr.Remove(tmpStr.Length - 2);
                    tmpStr += " kaynakları ";
                }
                throw new BaseAlgorithmException(tmpStr + "  için " + BaseTime.ToString() + " zamanından sonraki uygun zamanın bulunması işleminde hata", "IntersectAvailableTimeOfMachineAndProdResourcesForSubContractorWithEndTime", ex);
            }
        }

        /// <summary>
        /// Works out from which lots the operation can be supplied and how early that lets it
        /// start. With pIsPreReqControl true it only decides isPreRequirementDone (and refreshes
        /// the prerequirement start bound); with false it also computes AvailableTimeItems.
        /// pAfterUnschedule is passed on to each UpdateValue call.
        /// </summary>
        public void CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes(bool pIsPreReqControl, bool pAfterUnschedule)
        {
            try
            {
                // Clears the previous windows first, so a failed check leaves AvailableTimeItems
                // empty rather than stale.
                PrepareFindCandidateJobUsageAndAvailableTimes(pIsPreReqControl);
                Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidateJobUsageDic = new Dictionary<PreRequirementInfo, List<CandidateUsageClass>>();

                // When Utils.ilkOperasyonmu(this) holds, supply comes from the job's own
                // prerequirement list; otherwise it comes from the previous operation in the job.
                if (Utils.ilkOperasyonmu(this))
                {
                    List<PreRequirement> prList = Job.PreRequirementList;
                    // Without prerequirements nothing constrains supply, so windows are computed
                    // without candidate usage.
                    if (prList.Count == 0)
                    {
                        if (!pIsPreReqControl)
                        {
                            AvailableTimeItems = FindCandidateJobUsageAndAvailableTimes(false, preReqCandidateJobUsageDic);
                            BaseUtility.ReArrangeAvailableTimes(MachineItem.Machine, AvailableTimeItems);
                        }
                        else
                            isPreRequirementDone = true;
                    }
                    else
                    {
                        DateTime tmpNewStartTime = ScheduleData.StartDate;
                        bool flag = true;
                        // Fills one sorted candidate list per prerequirement and may reduce the
                        // production quantity to what can be supplied.
                        flag = CheckAllPreRequirement(preReqCandidateJobUsageDic);
                        if (flag)
                        {
                            foreach (KeyValuePair<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidateJobUsageItem in preReqCandidateJobUsageDic)
                            {
                                if (preReqCandidateJobUsageDic.Values.Count > 0)
                                {
                                    // Takes the earliest-ending candidate (lists are sorted by end
                                    // date) that is a job lot, or stock that alone covers the
                                    // requirement for the full quantity.
                                    CandidateUsageClass tmpCu = preReqCandidateJobUsageItem.Value.FirstOrDefault<CandidateUsageClass>
                                                                (y => y.CandidateType == TCandidateType.ctJob || (y.CandidateType == TCandidateType.ctInventoryOnHand &&
                                                            Utils.CompareValue(y.Quantity, Utils.GetPreRequirementQuantityForQuantity(preReqCandidateJobUsageItem.Key.PreReq, ProductionOperationQuantity), Utils.cnsCompareEpsilonValue) > -1));
                                    if (tmpCu != null)
                                    {
                                        DateTime endDateOfNearest = tmpCu.EndDate;
                                        // The start bound becomes the latest of these candidate
                                        // ends. Example: lots ending 09:00 and 11:00 for two
                                        // prerequirements give 11:00.
                                        tmpNewStartTime = tmpNewStartTime < endDateOfNearest ? endDateOfNearest : tmpNewStartTime;
                                        MinStartTimeForPreRequirements.UpdateValue(tmpNewStartTime, pAfterUnschedule);
                                    }
                                }
                            }
                            // With automatic lot sizing the bound is replaced by the latest start
                            // that still lets the run end where the lot-driven placement ends.
                            if (BaseUtility.canLotSizeControlAuto())
                                tmpNewStartTime = GetAutoStartTimeForLotValues(preReqCandidateJobUsageDic);

                            MinStartTimeForPreRequirements.UpdateValue(tmpNewStartTime, pAfterUnschedule);

                            if (!pIsPreReqControl)
                            {
                                AvailableTimeItems = FindCandidateJobUsageAndAvailableTimes(true, preReqCandidateJobUsageDic);
                            }
                            else
                            {
                                isPreRequirementDone = true;
                            }
                        }
                        else
                            isPreRequirementDone = false;

                    }
                }
                else
                {
                    List<CandidateUsageClass> cjuNearestList = new List<CandidateUsageClass>();
                    DateTime tmpNewStartTime = ScheduleData.StartDate;
                    Operation currentOperation = Job.OperationList.FirstOrDefault(y => y.OperationItem == Operation);
                    if (currentOperation != null)
                    {
                        // Position of this operation in the job; the operation before it supplies
                        // the material.
                        int index = Job.OperationList.IndexOf(currentOperation);
                        if (index > 0 && index - 1 < Job.OperationList.Count)
                        {
                            ScheduleDataModel.IOperation activeJobOpPre = Job.OperationList[index - 1].OperationItem;
                            // An unscheduled previous operation has produced nothing yet, so the
                            // prerequirement is not met.
                            if (activeJobOpPre.IsScheduled)
                            {
                                PreRequirementInfo preReq1 = new PreRequirementInfo(activeJobOpPre, Job.JobItem);
                                // Lots the previous operation produces, as candidate usages for
                                // this order.
                                List<CandidateUsageClass> tmpCJU = BaseUtility.GetLotValueListUtility(ScheduleData, Job.JobItem, activeJobOpPre, Job.Product, true, this.Job.ProductionOrder.Number);
                                // The lots must add up to at least the quantity to produce,
                                // otherwise the data is inconsistent and an exception is thrown.
                                if (ValidationOfavailableQuantityOfCandidateJob(ProductionOperationQuantity, tmpCJU))
                                {
                                    cjuNearestList.AddRange(tmpCJU);
                                    // Sorted by end date so the first entry is the earliest
                                    // available lot.
                                    cjuNearestList = cjuNearestList.OrderBy<CandidateUsageClass, DateTime>(x => x.EndDate).ToList<CandidateUsageClass>();
                                    preReqCandidateJobUsageDic.Add(preReq1, cjuNearestList);
                                    CandidateUsageClass tmpCJUFirst = cjuNearestList.FirstOrDefault();
                                    if (tmpCJUFirst != null)
                                    {
                                        DateTime endDateOfNearest = tmpCJUFirst.EndDate;
                                        // The operation cannot start before the earliest lot is
                                        // finished.
                                        tmpNewStartTime = tmpNewStartTime < endDateOfNearest ? endDateOfNearest : tmpNewStartTime;
                                        MinStartTimeForPreRequirements.UpdateValue(tmpNewStartTime, pAfterUnschedule);
                                        if (BaseUtility.canLotSizeControlAuto())
                                            tmpNewStartTime = GetAutoStartTimeForLotValues(preReqCandidateJobUsageDic);


                                        MinStartTimeForPreRequirements.UpdateValue(tmpNewStartTime, pAfterUnschedule);
                                        if (!pIsPreReqControl)
                                        {
                                            AvailableTimeItems = FindCandidateJobUsageAndAvailableTimes(true, preReqCandidateJobUsageDic);
                                        }
                                        else
                                        {
                                            isPreRequirementDone = true;
                                        }
                                    }
                                }
                                else
                                    throw new BaseAlgorithmException("Ön ihtiyacı karşılayacak " + activeJobOpPre.Code + " kodlu operasyonun hesaplanan kullanılabilir miktarı ile kullanılabilir iş parcacıklarının miktarlarının toplamında uyumsuzluk tespit edilmiştir", "CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes");
                            }
                            else
                                isPreRequirementDone = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // In control mode a failure is reported as a warning naming the order and
                // operation, and the prerequirement counts as not met.
                if (pIsPreReqControl)
                {
                    isPreRequirementDone = false;
                    throw new BaseAlgorithmWarnings(Job.JobItem.ProductionOrder.Number, this.Operation.Code, Job.JobItem.ProductionOrder.Number + " nolu işemrinin " + this.Operation.Code + " kodlu operasyonuna ait ön ihtiyacının karşılanıp karşılanmadığının kontrolu işleminde hata", "CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes", ex);
                }
                else
                    throw new BaseAlgorithmException(Job.JobItem.ProductionOrder.Number + " nolu işemrinin " + this.Operation.Code + " kodlu operasyonuna ait ön ihtiyacının karşılanıp karşılanmadığının kontrolu ve karşılanıyorsa " + MachineItem.Machine.MachineInfo.Code + " makinesine planlanması işleminde hata", "CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes", ex);
            }
        }

        /// <summary>
        /// Checks each prerequirement of the job, filling preReqCandidateJobUsageDic with its
        /// candidate list sorted by end date; returns false if any is not met, but still visits
        /// every prerequirement.
        /// </summary>
        private bool CheckAllPreRequirement(Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidateJobUsageDic)
        {
            List<PreRequirement> prList = Job.PreRequirementList;
            DateTime tmpNewStartTime = ScheduleData.StartDate;
            bool flag = true;
            PreRequirement tmpPR;
            PreRequirementInfo preReq1;
            List<CandidateUsageClass> tmpCJU;
            double tmpQuantity;
            Operation nextOpr;
            for (int i = 0; i < prList.Count; i++)
            {
                tmpPR = Job.PreRequirementList[i];
                preReq1 = new PreRequirementInfo(tmpPR.PreRequirementItem);
                tmpCJU = new List<CandidateUsageClass>();
                preReqCandidateJobUsageDic.Add(preReq1, tmpCJU);
                tmpQuantity = ProductionOperationQuantity;
                // May lower tmpQuantity to what the available supply covers.
                tmpPR.CheckPreRequirementDone(ScheduleData, tmpCJU, ref tmpQuantity);
                if (!tmpPR.IsPreRequirementDone)
                {
                    flag = false;
                }
                else
                {

                    // A reduced quantity is pushed to every later operation of the job and to its
                    // sibling placements whose quantity is higher.
                    for (int j = Job.OperationList.IndexOf(OperationItem) + 1; j < Job.OperationList.Count; j++)
                    {
                        nextOpr = Job.OperationList[j];
                        foreach (BaseOperationProdResourceMachineInfo tmpNextOprmi in nextOpr.siblingOprmiList)
                        {
                            if (Utils.CompareValue(nextOpr.QuantityToSchedule, tmpQuantity, Utils.cnsCompareEpsilonValue) == 1 || Utils.CompareValue(tmpNextOprmi.ProductionOperationQuantity, tmpQuantity, Utils.cnsCompareEpsilonValue) == 1)
                            {
                                nextOpr.QuantityToSchedule = tmpQuantity;
                                tmpNextOprmi.ProductionOperationQuantity = tmpQuantity;
                            }

                        }
                    }

                    // Goes through the setter, so run time is recomputed for the reduced quantity.
                    ProductionOperationQuantity = tmpQuantity;
                    if (tmpCJU.Count > 0)
                    {
                        // Replaces the list with one sorted by end date, which the earliest-lot
                        // logic relies on.
                        preReqCandidateJobUsageDic[preReq1] = tmpCJU.OrderBy<CandidateUsageClass, DateTime>(x => x.EndDate).ToList<CandidateUsageClass>();
                    }
                    else
                        throw new BaseAlgorithmException(preReq1.PreReq.Product.Code + " kodlu ön ihtiyacı karşılayacak aday iş parçacıkları listesi boş", "CheckAllPreRequirement");
                }
            }
            return flag;
        }

        /// <summary>
        /// True when the lots together cover requiredQuantity within epsilon; an empty list sums to
        /// 0.
        /// </summary>
        private bool ValidationOfavailableQuantityOfCandidateJob(double requiredQuantity, List<CandidateUsageClass> tmpLotValueList)
        {
            double tmpAvailableQuantityOfCandidateJob = 0;
            if (tmpLotValueList.Count > 0)
                tmpAvailableQuantityOfCandidateJob = tmpLotValueList.Sum<CandidateUsageClass>(x => x.Quantity);
            return (Utils.CompareValue(tmpAvailableQuantityOfCandidateJob, requiredQuantity, Utils.cnsCompareEpsilonValue) >= 0);
        }

        /// <summary>
        /// Evaluates each configured fuzzy criterion against one measured value of this placement;
        /// criteria without a measure here use the constant 1.
        /// </summary>
        public void CalculateFuzzyValues(Dictionary<TFuzzyValueFor, List<FuzzyParameter>> FuzzyParametersDic)
        {
            foreach (KeyValuePair<TFuzzyValueFor, List<FuzzyParameter>> tmpFuzzyParameter in FuzzyParametersDic)
            {
                switch (tmpFuzzyParameter.Key)
                {
                    case TFuzzyValueFor.fvfLessThanProdResource:
                        FuzzyValueList.Calculate(tmpFuzzyParameter.Value, tmpFuzzyParameter.Key, 1);
                        break;
                    case TFuzzyValueFor.fvfGreaterThanMachine:
                        FuzzyValueList.Calculate(tmpFuzzyParameter.Value, tmpFuzzyParameter.Key, MachineItem.Priority);
                        break;
                    case TFuzzyValueFor.fvfLessThanSetupTime:
                        // Setup time is rounded up to whole seconds and then converted to minutes;
                        // 90 500 ms becomes 91 s first.
                        FuzzyValueList.Calculate(tmpFuzzyParameter.Value, tmpFuzzyParameter.Key, Utils.ConvertTimeTo(Math.Ceiling(SetupTimeAsMilliSecond / 1000), TTimeUnit.tuSecond, TTimeUnit.tuMinute));
                        break;
                    case TFuzzyValueFor.fvfLessThanTardiness:
                        FuzzyValueList.Calculate(tmpFuzzyParameter.Value, tmpFuzzyParameter.Key, TardinessAsHour);
                        break;
                    case TFuzzyValueFor.fvfGreaterThanTardiness:
                        FuzzyValueList.Calculate(tmpFuzzyParameter.Value, tmpFuzzyParameter.Key, TardinessAsHour);
                        break;
                    case TFuzzyValueFor.fvfLessThanForRemainingHours:
                        FuzzyValueList.Calculate(tmpFuzzyParameter.Value, tmpFuzzyParameter.Key, RemainingHours);
                        break;
                    case TFuzzyValueFor.fvfLessThanForAvailableTime:
                        FuzzyValueList.Calculate(tmpFuzzyParameter.Value, tmpFuzzyParameter.Key, 1);
                        break;
                    default:
                        FuzzyValueList.Calculate(tmpFuzzyParameter.Value, tmpFuzzyParameter.Key, 1);
                        break;
                }
            }
        }

        /// <summary>
        /// Derives timing figures from the committed windows when asked and present, otherwise from
        /// the latest search result; an empty list leaves every figure unchanged.
        /// </summary>
        public virtual void PrepareProperties(bool useScheduledAvailableTimes = false)
        {
            try
            {
                List<AvailableTimeClass> tmpAvailableTimeItems;
                if (useScheduledAvailableTimes && ScheduledAvailableTimeItems.Count > 0)
                    tmpAvailableTimeItems = ScheduledAvailableTimeItems;
                else
                    tmpAvailableTimeItems = AvailableTimeItems;
                if (tmpAvailableTimeItems.Count > 0)
                {
                    if (ScheduledAvailableTimeItems.Count > 0)
                        ScheduledStartTime = ScheduledAvailableTimeItems.First<AvailableTimeClass>().StartTime;
                    StartTime = tmpAvailableTimeItems.First<AvailableTimeClass>().StartTime;
                    // Throws, wrapped below, if the list holds no run window.
                    StartTimeWithOutSetupTime = tmpAvailableTimeItems.First<AvailableTimeClass>(x => x.ScheduleInfoType == TScheduleInfoType.sitSchedule).StartTime;
                    CompletionTime = tmpAvailableTimeItems.Last<AvailableTimeClass>().EndTime;
                    // Example: completion 18:00 and due 12:00 give 6 h tardiness and 0 remaining
                    // hours.
                    TardinessAsHour = Math.Max((CompletionTime - OperationItem.OperationalDueDate).TotalHours, 0);
                    RemainingHours = Math.Max((OperationItem.OperationalDueDate - CompletionTime).TotalHours, 0);
                    // Decides whether the resources differ from those used by the job just before
                    // the start.
                    CheckProdResourceChangeAt(StartTime);
                }
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("İşin makine üzerine hangi zamanlara yerleşeceğinin bulunmasından sonra başlangıç zamanı, tamamlanma zamanı, gecikme zamanı, kaynak değişim gibi özelliklerinin bulunması sırasında hata", "PrepareProperties", ex);
            }
        }

        /// <summary>
        /// Sets prodResourceChange to false only when the operation just before BaseDateTime on the
        /// machine used one of this placement's resources; with no resources attached the flag
        /// keeps its previous value.
        /// </summary>
        public void CheckProdResourceChangeAt(DateTime BaseDateTime)
        {
            try
            {
                if (ProdResourceItems.Count > 0)
                {
                    prodResourceChange = true;
                    IOperation beforeOperation = MachineItem.Machine.OperationBeforeTime(BaseDateTime);
                    if (beforeOperation != null)
                    {
                        // Only the first record of the earlier operation on this machine is
                        // inspected for resource usage.
                        IProdResourceUsageList prodResourceUsageList = (Utils.GetFirstScheduleInfoOnMachine(beforeOperation.ScheduleInfoList, MachineItem.Machine.Code, false).ProdResourceUsageList);
                        if (prodResourceUsageList.ProdResourceUsageCount > 0)
                        {
                            for (int i = 0; i < prodResourceUsageList.ProdResourceUsageCount; i++)
                            {
                                IProdResourceUsage tmpProdResourceItem = prodResourceUsageList.GetProdResourceUsage(i);
                                if (ProdResourceItems.Any(x => x.ProdResourceCode == tmpProdResourceItem.ProdResource.ProductionResourceInfo.Code))
                                {
                                    prodResourceChange = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Kaynak değişimi olup olmadığı kontrolu sırasında hata", "CheckProdResourceChangeAt", ex);
            }
        }

        /// <summary>
        /// Must run before a new search so windows from a previous search are not mixed in; in
        /// control mode the manual-assembly crew size may be chosen again.
        /// </summary>
        internal void PrepareFindCandidateJobUsageAndAvailableTimes(bool pIsPreReqControl)
        {
            AvailableTimeItems.Clear();
            if (pIsPreReqControl)
            {
                ManuelAssemblyProcessorCountFixed = false;
            }
        }

        /// <summary>
        /// Returns this placement plus at most one partner whose product can be made on the same
        /// resource at the same time. Partners must be unfixed, ready, of another order, of the
        /// same product, operation code and delivery date, not larger in quantity, and able to
        /// start by StartTime.
        /// </summary>
        public List<BaseOperationProdResourceMachineInfo> PrepareSimmultaneouslyProductJobOperationList(List<BaseOperationProdResourceMachineInfo> OperationProdResourceMachineInfoList)
        {
            try
            {
                List<BaseOperationProdResourceMachineInfo> tmpList = new List<BaseOperationProdResourceMachineInfo>();
                tmpList.Add(this);
                // Only the first resource that has product sets is considered.
                ProdResourceClass tmpUsedProdResource = GetUsedProdResourceForSimultaneouslyProduct();
                if (tmpUsedProdResource != null)
                {
                    ScheduleDataModel.IProdResource prodResource = tmpUsedProdResource.ProdResource;
                    bool simultaneouslyProduct = false;
                    List<ScheduleDataModel.IProdResourceProductPair> simultaneouslyProductablePairList = new List<ScheduleDataModel.IProdResourceProductPair>();
                    // Each product set lists products that can share the resource; a set is useful
                    // only if it contains this job's product.
                    for (int i = 0; i < prodResource.ProductionResourceInfo.ProdResourceProductSetList.ProdResourceProductSetCount; i++)
                    {
                        ScheduleDataModel.IProdResourceProductSet prodResourceProductSet = prodResource.ProductionResourceInfo.ProdResourceProductSetList.GetProdResourceProductSet(i);
                        simultaneouslyProductablePairList.Clear();
                        bool prodResourceProductSetHasOwn = false;
                        for (int j = 0; j < prodResourceProductSet.ProdResourceProductPairList.ProdResourceProductPairCount; j++)
                        {
                            // Every pair is collected; the pair holding this job's product is
                            // removed again below, leaving the possible partners.
                            ScheduleDataModel.IProdResourceProductPair tmpProdResourceProductPair = prodResourceProductSet.ProdResourceProductPairList.GetProdResourceProductPair(j);
                            simultaneouslyProductablePairList.Add(tmpProdResourceProductPair);
                            if (!prodResourceProductSetHasOwn)
                            {
                                ScheduleDataModel.IProductList tmpProductList = tmpProdResourceProductPair.ProductList;
                                for (int k = 0; k < tmpProductList.ProductCount; k++)
                                {
                                    ScheduleDataModel.IProduct tmpProduct = tmpProductList.GetProduct(k);
                                    if (tmpProduct.Code == Job.JobItem.ProductionOrder.ItemCode && tmpProduct.ConfigCode == Job.JobItem.ProductionOrder.ConfigCode)
                                    {
                                        prodResourceProductSetHasOwn = true;
                                        simultaneouslyProductablePairList.Remove(tmpProdResourceProductPair);
                                    }
                                }

                            }
                        }
                        if (prodResourceProductSetHasOwn)
                        {
                            for (int j = 0; j < simultaneouslyProductablePairList.Count; j++)
                            {
                                ScheduleDataModel.IProdResourceProductPair simultaneouslyProductablePair = simultaneouslyProductablePairList.ElementAt<ScheduleDataModel.IProdResourceProductPair>(j);
                                ScheduleDataModel.IProductList tmpProductList = simultaneouslyProductablePair.ProductList;
                                bool isFound = false;
                                for (int k = 0; k < tmpProductList.ProductCount; k++)
                                {
                                    ScheduleDataModel.IProduct prProduct = tmpProductList.GetProduct(k);
                                    // Takes the first matching placement from the caller's list.
                                    BaseOperationProdResourceMachineInfo tmpOperationProdResourceMachineInfo = OperationProdResourceMachineInfoList.Where<BaseOperationProdResourceMachineInfo>(x => !x.OperationItem.isFixed && x.isPreRequirementDone && x.MinStartTime <= StartTime && x.Job.ProductionOrder.Number != Job.ProductionOrder.Number && x.Job.JobItem.ProductionOrder.ItemCode == prProduct.Code && x.Job.JobItem.ProductionOrder.ConfigCode == prProduct.ConfigCode && x.Job.ProductionOrder.Clc_DeliveryDate == Job.ProductionOrder.Clc_DeliveryDate && x.ProductionOperationQuantity <= ProductionOperationQuantity && x.Operation.Code == this.Operation.Code).FirstOrDefault<BaseOperationProdResourceMachineInfo>();
                                    if (tmpOperationProdResourceMachineInfo != null)
                                    {
                                        tmpList.Add(tmpOperationProdResourceMachineInfo);
                                        isFound = true;
                                        simultaneouslyProduct = true;
                                        // The smaller quantity is raised to the larger one so both
                                        // run as one combined batch.
                                        if (tmpOperationProdResourceMachineInfo.ProductionOperationQuantity < ProductionOperationQuantity)
                                        {
                                            tmpOperationProdResourceMachineInfo.OperationItem.QuantityToSchedule = ProductionOperationQuantity;
                                            tmpOperationProdResourceMachineInfo.ProductionOperationQuantity = ProductionOperationQuantity;

                                        }
                                        else if (tmpOperationProdResourceMachineInfo.ProductionOperationQuantity > ProductionOperationQuantity)
                                        {
                                            OperationItem.QuantityToSchedule = tmpOperationProdResourceMachineInfo.ProductionOperationQuantity;
                                            ProductionOperationQuantity = tmpOperationProdResourceMachineInfo.ProductionOperationQuantity;
                                            // This placement's quantity changed, so its windows
                                            // and timing are recomputed.
                                            CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes(false, false);
                                            PrepareProperties();
                                        }
                                        // The partner's windows and timing are recomputed too,
                                        // since its quantity may have changed.
                                        tmpOperationProdResourceMachineInfo.CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes(false, false);//Quatity degisebileceginden tekrar kontrol edilmesi gerekli
                                        tmpOperationProdResourceMachineInfo.PrepareProperties();
                                    }
                                    if (isFound)
                                        break;
                                }
                            }
                        }
                        // Stops after the first product set that yields a partner.
                        if (simultaneouslyProduct)
                            break;
                    }
                }
                return tmpList;
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Çizelgeleme için seçilen " + Job.ProductionOrder.Number + " işemri numaralı " + this.OperationItem.OperationItem.Code + " operasyonun kaynakları ile eşzamanlı üretilebilecek başka bir ürünlerin bulunması sırasında hata", "PrepareSimmultaneouslyProductJobOperationList", ex);
            }
        }

        /// <summary>
        /// Returns null when no resources are attached or none has product sets.
        /// </summary>
        private ProdResourceClass GetUsedProdResourceForSimultaneouslyProduct()
        {
            if (ProdResourceItems.Count > 0)
                return ProdResourceItems.FirstOrDefault<ProdResourceClass>(x => x.ProdResource.ProductionResourceInfo.ProdResourceProductSetList.ProdResourceProductSetCount > 0);
            else
                return null;
        }

        /// <summary>
        /// Raises the resource start bound to the next time each resource has its required units
        /// free; MinStartTime is read again for each resource, so an update from one resource
        /// shifts the search for the next.
        /// </summary>
        public void findFirstMinStartTimeOverProdResourceItems()
        {
            foreach (ProdResourceClass tmpPrRes in ProdResourceItems)
            {
                IAvailableTimeList tmpAtl = tmpPrRes.ProdResource.AvailableTimesForQuantity(tmpPrRes.RequiredProdResourceCount);
                if (tmpAtl != null)
                {
                    IAvailableTime tmpNextAt = tmpAtl.GetNextAvailableTimeAfterTime(MinStartTime);
                    if (tmpNextAt != null)
                    {
                        MinStartTimeForProdResourcesAvailablity.UpdateValue(tmpNextAt.StartTime, false);
                    }
                }
            }
        }

        /// <summary>
        /// Computes a lot-driven placement (also stored in AvailableTimeItems) and returns the
        /// latest start that lets setup and run finish at its end.
        /// </summary>
        private DateTime GetAutoStartTimeForLotValues(Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidateJobUsageDic)
        {
            try
            {
                AvailableTimeItems = FindCandidateJobUsageAndAvailableTimes(true, preReqCandidateJobUsageDic);
                return CompressAvailableTimeAndFindNewStartTime(AvailableTimeItems);
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Geçiş miktarlarının otomatik hesaplanması sırasında hata", "GetAutoStartTimeForLotValues", ex);
            }
        }

        /// <summary>
        /// Walks machine windows backwards from the placement's end until setup plus run time is
        /// covered, giving the latest start that still ends at the same time. Example: end 17:00
        /// with 3 h needed and a window 13:00–17:00 gives 14:00; with windows 15:00–17:00 and
        /// 08:00–12:00 it gives 11:00.
        /// </summary>
        private DateTime CompressAvailableTimeAndFindNewStartTime(List<AvailableTimeClass> pAvailableTimeItems)
        {
            try
            {
                if (pAvailableTimeItems.Count > 0)
                {
                    DateTime opStartTime = pAvailableTimeItems.First<AvailableTimeClass>().StartTime;
                    DateTime opEndTime = pAvailableTimeItems.Last<AvailableTimeClass>().EndTime;
                    // Placements spanning one second or less keep their start.
                    if (Utils.CompareValue((opEndTime - opStartTime).TotalMilliseconds, 1000, Utils.cnsCompareMillisecondsEpsilonValue) == 1)
                    {
                        IAvailableTimeList atl = MachineItem.AvailableTimeList;
                        if (atl != null)
                        {
                            try
                            {
                                IAvailableTime at = atl.GetPrevAvailableTimeBeforeTime(opEndTime);
                                if (at != null)
                                {
                                    double remainTime = (SetupTimeAsMilliSecond + RunTimeAsMilliSecond);
                                    // With no setup or run time the placement end itself is
                                    // returned.
                                    if (Utils.CompareValue(remainTime, 0, Utils.cnsCompareMillisecondsEpsilonValue) == 1)
                                    {
                                        while (Utils.CompareValue(remainTime, 0, Utils.cnsCompareMillisecondsEpsilonValue) == 1)
                                        {
                                            double tmpAvlTimeTotalTime = (at.EndTime - at.StartTime).TotalMilliseconds;
                                            // The whole window is consumed and the search moves to
                                            // the window before it.
                                            if (Utils.CompareValue(remainTime, tmpAvlTimeTotalTime, Utils.cnsCompareMillisecondsEpsilonValue) == 1)
                                            {
                                                remainTime -= tmpAvlTimeTotalTime;
                                                DateTime tmpDT = at.StartTime;
                                                at = MachineItem.AvailableTimeList.GetPrevAvailableTimeBeforeTime(tmpDT);
                                                if (at == null)
                                                    throw new BaseAlgorithmException("Makine için " + tmpDT.ToString() + " tarihi öncesinde uygun zaman bulunamadı", "CompressAvailableTimeAndFindNewStartTime");
                                            }
                                            else
                                            {
                                                if (Utils.CompareValue(remainTime, tmpAvlTimeTotalTime, Utils.cnsCompareMillisecondsEpsilonValue) == 0)
                                                    return at.StartTime;
                                                return at.EndTime.AddMilliseconds((-1) * remainTime);
                                            }
                                        }
                                        return at.StartTime;
                                    }
                                    else
                                        return opEndTime;


                                }
                                else
                                    throw new BaseAlgorithmException("Makine için " + opEndTime.ToString() + " tarihi öncesinde uygun zaman bulunamadı", "CompressAvailableTimeAndFindNewStartTime");
                            }
                            catch (Exception ex)
                            {
                                // Failures while walking back are recorded as warnings and the
                                // placement end is used instead.
                                BaseUtility.ErrorList.Add(new BaseAlgorithmWarnings("Makine için " + opEndTime.ToString() + " tarihi öncesinde uygun zaman bulunması işleminde hata", "CompressAvailableTimeAndFindNewStartTime", ex));
                                return opEndTime;
                            }
                        }
                        else
                            throw new BaseAlgorithmException(MachineItem.Machine.MachineInfo.Code + " makinesinin uygun zamanlar listesinin bulunması işleminde hata", "CompressAvailableTimeAndFindNewStartTime");
                    }
                    return opStartTime;
                }
                else
                    throw new BaseAlgorithmException("İş makineye geçici olarak yerleştirilemedi", "CompressAvailableTimeAndFindNewStartTime");
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Geçiş miktarlarının otomatik hesaplanması sırasında hata", "CompressAvailableTimeAndFindNewStartTime", ex);
            }
        }

        /// <summary>
        /// Picks the placement loop for the machine type; multiple-processor machines use the
        /// single-machine loop, subcontractors split by infinite capacity, and unknown types fall
        /// back to the single-machine loop.
        /// </summary>
        private List<AvailableTimeClass> FindCandidateJobUsageAndAvailableTimes(bool candidateUsage, Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidaJobUsageDic)
        {
            switch (MachineItem.Machine.Type)
            {
                case TMachineType.mtSingleProcessor:
                    return FindCandidateJobUsageAndAvailableTimesForSingleMachine(candidateUsage, preReqCandidaJobUsageDic);
                case TMachineType.mtMultipleProcessor:
                    return FindCandidateJobUsageAndAvailableTimesForMultipleProcessorMachine(candidateUsage, preReqCandidaJobUsageDic);
                case TMachineType.mtOven:
                    return FindCandidateJobUsageAndAvailableTimesForOvenMachine(candidateUsage, preReqCandidaJobUsageDic);
                case TMachineType.mtContinuousOven:
                case TMachineType.mtAssemblyLine:
                    return FindCandidateJobUsageAndAvailableTimesForContinuousOvenMachine(candidateUsage, preReqCandidaJobUsageDic);
                case TMachineType.mtSubcontractor:
                    if (!MachineItem.Machine.InfinityCapacity)
                    {
                        return FindCandidateJobUsageAndAvailableTimesForNotInfinitySubcontractor(candidateUsage, preReqCandidaJobUsageDic);
                    }
                    else
                    {
                        return FindCandidateJobUsageAndAvailableTimesForInfinitySubcontractor(candidateUsage, preReqCandidaJobUsageDic);
                    }
                case TMachineType.mtManuelAssembly:
                    return FindCandidateJobUsageAndAvailableTimesForManuelAssembly(candidateUsage, preReqCandidaJobUsageDic);
                case TMachineType.mtBoiler:
                    return FindCandidateJobUsageAndAvailableTimesForBoilerMachine(candidateUsage, preReqCandidaJobUsageDic);
            }
            return FindCandidateJobUsageAndAvailableTimesForSingleMachine(candidateUsage, preReqCandidaJobUsageDic);
        }


        /// <summary>
        /// Builds a placement starting at MinStartTime: one setup segment, then run chunks sized by
        /// available lots until the quantity is placed. A collision or a next operation needing
        /// longer setup restarts the pass. Candidate Used flags are reset before returning, so
        /// consumption survives only in the windows' usedCandidates lists.
        /// </summary>
        private List<AvailableTimeClass> FindCandidateJobUsageAndAvailableTimesForSingleMachine(bool candidateUsage, Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidaJobUsageDic_)
        {
            try
            {
                double setupTimeForNextJob, oldSetupTimeForNextJob;
                IOperation activeJobOperation = Operation;
                IMachine activeJobOperationMachine = MachineItem.Machine;
                DateTime tmpBaseTime = MinStartTime;
                List<AvailableTimeClass> globalAvailableTimeItems = new List<AvailableTimeClass>();
                List<CandidateUsageClass> UsedCandidateJobList = new List<CandidateUsageClass>();
                Dictionary<PreRequirementInfo, CandidateUsageClass> preReqNearestCanjobUsageItemDic = new Dictionary<PreRequirementInfo, CandidateUsageClass>();
                bool isItInScheduledJobFlag = false;
                bool forFirstTimeFlag = true;
                bool continueLoopFlag;
                do
                {
                    // Each pass starts clean; a later step sets continueLoopFlag when the
                    // placement must be rebuilt.
                    continueLoopFlag = false;
                    forFirstTimeFlag = true;
                    double tmprProductionOperationQuantity = ProductionOperationQuantity;
                    Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidaJobUsageDic = new Dictionary<PreRequirementInfo, List<CandidateUsageClass>>();
                    // Working copy of the candidate lists so removals during the pass leave the
                    // caller's lists intact; the candidate objects themselves are shared.
                    ClonePreReqCandidateJobUsageDic(preReqCandidaJobUsageDic, preReqCandidaJobUsageDic_);
                    while (Utils.CompareValue(tmprProductionOperationQuantity, 0, Utils.cnsCompareEpsilonValue) != 0)
                    {
                        if (forFirstTimeFlag)
                        {
                            // Setup can only start in a common machine/resource window, so the
                            // base time moves to the next one.
                            AvailableTimeClass firstAvtValue = IntersectAvailableTimeOfMachineAndProdResources(tmpBaseTime, TScheduleInfoType.sitSetupTime);
                            if (firstAvtValue != null)
                            {
                                tmpBaseTime = firstAvtValue.StartTime;
                                double setupTimeAsMilliSeconds = CalculateSetupTimeAsMilliSeconds(false, TSetupTimeType.sttAttached, tmpBaseTime);
                                double detachSetupTimeAsMilliSeconds = 0;
                                //Hazırlık süresi işe bağlı değilse, makine üzerinde önceki hazırlık süreleri de göz önüne alınarak kullanılabilir zamanın hazırlık süreleri için de kullanılıp kullanılmadığı kontrolu yapılıyor
                                detachSetupTimeAsMilliSeconds = CalculateSetupTimeAsMilliSeconds(false, TSetupTimeType.sttDetached, tmpBaseTime);

                                if (detachSetupTimeAsMilliSeconds > 0)
                                {
                                    // Detached setup may be done earlier on idle machine time, so
                                    // the start can move back, bounded by the previous job on the
                                    // machine or the schedule start.
                                    tmpBaseTime = FindNewStarTimeByDetachedSetup(tmpBaseTime, detachSetupTimeAsMilliSeconds, activeJobOperationMachine, ScheduleData.StartDate);
                                    setupTimeAsMilliSeconds += detachSetupTimeAsMilliSeconds;
                                }
                                if (setupTimeAsMilliSeconds > 0)
                                {
                                    isItInScheduledJobFlag = false;
                                    // Setup is placed with quantity 0 and as a setup-type window.
                                    List<AvailableTimeClass> avtTmp = FindIntersectAvailableTimesOfRuntime(setupTimeAsMilliSeconds, 0, ref tmpBaseTime, forFirstTimeFlag, ref isItInScheduledJobFlag, TScheduleInfoType.sitSetupTime);
                                    if (!isItInScheduledJobFlag)
                                    {
                                        globalAvailableTimeItems.AddRange(avtTmp);
                                        if (globalAvailableTimeItems.Count > 0)
                                            tmpBaseTime = globalAvailableTimeItems.Last<AvailableTimeClass>().EndTime;
                                        forFirstTimeFlag = false;

                                    }
                                    else
                                    {
                                        // A collision during setup restarts the whole pass from
                                        // the time the search reported.
                                        continueLoopFlag = true;
                                        globalAvailableTimeItems.Clear();
                                        forFirstTimeFlag = true;
                                        break;
                                    }
                                }
                                this.SetupTimeAsMilliSecond = setupTimeAsMilliSeconds;
                            }
                            else
                                throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindIntersectAvailableTimesOfRuntimeForSingleMachine");
                        }
                        // Drops nearest lots that are used up, so GetProducibleQuantityOfLotValues
                        // picks the next ones.
                        for (int i = 0; i < preReqNearestCanjobUsageItemDic.Count; i++)
                        {
                            KeyValuePair<PreRequirementInfo, CandidateUsageClass> tmpCjuKey = preReqNearestCanjobUsageItemDic.ElementAt(i);
                            if (Utils.CompareValue(tmpCjuKey.Value.RemainingQuantity, 0, Utils.cnsCompareEpsilonValue) == 0)
                            {
                                preReqNearestCanjobUsageItemDic.Remove(tmpCjuKey.Key);
                                i--;
                            }
                        }
                        double producibleQuantity = 0;
                        if (candidateUsage)
                        {
                            // How much the current lots allow; this may move tmpBaseTime to when a
                            // lot is finished.
                            producibleQuantity = GetProducibleQuantityOfLotValues(activeJobOperation, preReqCandidaJobUsageDic, ref tmpBaseTime, preReqNearestCanjobUsageItemDic);
                        }
                        else
                        {
                            producibleQuantity = ProductionOperationQuantity;
                        }

                        // Never more than what is still to be placed.
                        producibleQuantity = Math.Min(tmprProductionOperationQuantity, producibleQuantity);

                        double tmpRunTimeAsMilliSecond = CalculateRunTimeAsMilliSecond(producibleQuantity);
                        if (Utils.CompareValue(tmpRunTimeAsMilliSecond, 0, Utils.cnsCompareMillisecondsEpsilonValue) == 0)
                        {
                            if (Utils.CompareValue(producibleQuantity, 0, Utils.cnsCompareEpsilonValue) == 1)
                            {
                                // A positive quantity with zero computed time gets a minimal
                                // positive duration, because the window search rejects a zero run
                                // time.
                                tmpRunTimeAsMilliSecond = Utils.cnsCompareMillisecondsEpsilonValue + 1;
                            }
                            else
                            {
                                throw new BaseAlgorithmException("İş için planlanması gereken " + tmprProductionOperationQuantity.ToString() + " adet miktar olduğu halde " + producibleQuantity + " adetlik iş parçacığının işlem süresi 0 olarak hesaplanmıştır", "FindCandidateJobUsageAndAvailableTimesForSingleMachine");
                            }
                        }
                        isItInScheduledJobFlag = false;
                        List<AvailableTimeClass> tmpAvailableTimeItems = FindIntersectAvailableTimesOfRuntime(tmpRunTimeAsMilliSecond, producibleQuantity, ref tmpBaseTime, forFirstTimeFlag, ref isItInScheduledJobFlag, TScheduleInfoType.sitSchedule);

                        if (!isItInScheduledJobFlag)
                        {
                            if (forFirstTimeFlag)
                                forFirstTimeFlag = false;
                            // Success: the chunk is placed and the next chunk starts where it
                            // ended.
                            tmprProductionOperationQuantity -= producibleQuantity;
                            globalAvailableTimeItems.AddRange(tmpAvailableTimeItems);
                            if (globalAvailableTimeItems.Count > 0)
                            {
                                tmpBaseTime = globalAvailableTimeItems.Last<AvailableTimeClass>().EndTime;
                                foreach (KeyValuePair<PreRequirementInfo, CandidateUsageClass> preReqNearestCanjobUsageItem in preReqNearestCanjobUsageItemDic)
                                {
                                    double preReqCandidaJobTotalQuantity = 0;
                                    double tmpWillBeUsedQuantity = HowManyCanProduced(activeJobOperation, preReqNearestCanjobUsageItem.Key, preReqNearestCanjobUsageItem.Value.RemainingQuantity);
                                    if (Utils.CompareValue(tmpWillBeUsedQuantity, 0, Utils.cnsCompareEpsilonValue) == 1)
                                        preReqCandidaJobTotalQuantity = preReqNearestCanjobUsageItem.Value.RemainingQuantity * producibleQuantity / tmpWillBeUsedQuantity;
                                    preReqNearestCanjobUsageItem.Value.UsedQuantity += preReqCandidaJobTotalQuantity;
                                    // A used-up lot is marked, removed from the working list and
                                    // remembered for the final reset.
                                    if (Utils.CompareValue(preReqNearestCanjobUsageItem.Value.RemainingQuantity, 0, Utils.cnsCompareEpsilonValue) == 0)
                                    {
                                        if (preReqCandidaJobUsageDic.Keys.Contains(preReqNearestCanjobUsageItem.Key))
                                            preReqCandidaJobUsageDic[preReqNearestCanjobUsageItem.Key].Remove(preReqNearestCanjobUsageItem.Value);
                                        preReqNearestCanjobUsageItem.Value.Used = true;
                                        UsedCandidateJobList.Add(preReqNearestCanjobUsageItem.Value);
                                    }
                                    CandidateUsageClass cjuTmp = preReqNearestCanjobUsageItem.Value;
                                    for (int i = 0; i < tmpAvailableTimeItems.Count; i++)
                                    {
                                        AvailableTimeClass avtItem = tmpAvailableTimeItems.ElementAt<AvailableTimeClass>(i);
                                        // Usage is stored on the chunk's first window; later
                                        // windows point to it through mainAvtItem.
                                        if (i == 0)
                                        {
                                            switch (cjuTmp.CandidateType)
                                            {
                                                case TCandidateType.ctJob:
                                                    BaseUtility.AddCandidateJobUsageToList(cjuTmp.CandidateJob, cjuTmp.CandidateJobOperation, cjuTmp.MachineCode, cjuTmp.UsingProcessorCount, cjuTmp.StartDate, cjuTmp.EndDate, preReqCandidaJobTotalQuantity, avtItem.usedCandidates);
                                                    break;
                                                case TCandidateType.ctInventoryOnHand:
                                                    BaseUtility.AddCandidateJobUsageToList(cjuTmp.UsedProduct, cjuTmp.StartDate, cjuTmp.EndDate, preReqCandidaJobTotalQuantity, avtItem.usedCandidates, cjuTmp.ReservedInventoryUsage);
                                                    break;
                                                case TCandidateType.ctDocument:
                                                    BaseUtility.AddCandidateJobUsageToList(cjuTmp.CandidateDocument, cjuTmp.StartDate, cjuTmp.EndDate, preReqCandidaJobTotalQuantity, avtItem.usedCandidates);
                                                    break;
                                            }
                                            avtItem.mainAvtItem = avtItem;
                                        }
                                        else
                                            avtItem.mainAvtItem = tmpAvailableTimeItems.ElementAt<AvailableTimeClass>(0);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A collision in a run chunk throws away the pass and starts placing
                            // the full quantity again.
                            tmprProductionOperationQuantity = ProductionOperationQuantity;
                            ResetCandidateJobUsageAndClearAvailableTimeItems(globalAvailableTimeItems, UsedCandidateJobList, preReqNearestCanjobUsageItemDic, ref forFirstTimeFlag, preReqCandidaJobUsageDic, preReqCandidaJobUsageDic_);
                        }
                    }
                    setupTimeForNextJob = 0;
                    oldSetupTimeForNextJob = 0;
                    if (!continueLoopFlag)
                    {
                        if (globalAvailableTimeItems.Count > 0)
                        {
                            // The operation already on the machine after this placement may need a
                            // different setup once this job precedes it.
                            IOperation tmpOperationAfter = activeJobOperationMachine.OperationAfterTime(globalAvailableTimeItems.Last<AvailableTimeClass>().EndTime);
                            if (tmpOperationAfter != null)
                            {
                                oldSetupTimeForNextJob = Utils.ConvertTimeToMilliSecond(tmpOperationAfter.SetupTimeAsSecond, TTimeUnit.tuSecond);
                                setupTimeForNextJob = CalculateSetupTimeAsMilliSeconds(true, TSetupTimeType.sttAttached, globalAvailableTimeItems.Last<AvailableTimeClass>().EndTime);
                                // If it would need longer setup than now planned, the pass is
                                // repeated, which rebuilds the placement from the current base
                                // time.
                                if (setupTimeForNextJob > oldSetupTimeForNextJob)
                                {
                                    continueLoopFlag = true;
                                    ResetCandidateJobUsageAndClearAvailableTimeItems(globalAvailableTimeItems, UsedCandidateJobList, preReqNearestCanjobUsageItemDic, ref forFirstTimeFlag, preReqCandidaJobUsageDic, preReqCandidaJobUsageDic_);
                                }
                            }
                            nextOperationOnMachine = tmpOperationAfter;
                        }
                    }
                } while (continueLoopFlag);
                this.setupTimeForNextOperationAsMilliSecond = setupTimeForNextJob;
                this.oldSetupTimeForNextOperationAsMilliSecond = oldSetupTimeForNextJob;
                // Clears the temporary consumption marks on the shared candidate objects, since
                // this method only plans and does not commit.
                foreach (CandidateUsageClass tmpCjuItem in UsedCandidateJobList)
                {
                    tmpCjuItem.Used = false;
                    tmpCjuItem.UsedQuantity = 0;
                }
                foreach (KeyValuePair<PreRequirementInfo, CandidateUsageClass> tmpCjuItem in preReqNearestCanjobUsageItemDic)
                {
                    CandidateUsageClass cjuItem = tmpCjuItem.Value;
                    if (cjuItem.Used == false && Utils.CompareValue(cjuItem.UsedQuantity, 0, Utils.cnsCompareEpsilonValue) == 1)
                    {
                        cjuItem.Used = false;
                        cjuItem.UsedQuantity = 0;
                    }
                }
                return globalAvailableTimeItems;
            }
            catch (Exception ex)
            {
                if (candidateUsage)
                    throw new BaseAlgorithmException("Operasyonun makineye yerleştirilmesi ve hangi aday ön ihtiyaçları kullanacağının bulunması işleminde hata", "FindCandidateJobUsageAndAvailableTimesForSingleMachine", ex);
                else
                    throw new BaseAlgorithmException("Operasyonun makineye yerleştirilmesi işleminde hata", "FindCandidateJobUsageAndAvailableTimesForSingleMachine", ex);
            }
        }

        /// <summary>
        /// Copies each list so the working dictionary can be changed freely; the candidate objects
        /// are not copied.
        /// </summary>
        private void ClonePreReqCandidateJobUsageDic(Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidaJobUsageDic, Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidaJobUsageDic_)
        {
            foreach (KeyValuePair<PreRequirementInfo, List<CandidateUsageClass>> tmpItem in preReqCandidaJobUsageDic_)
            {
                preReqCandidaJobUsageDic.Add(tmpItem.Key, tmpItem.Value.ToList());
            }
        }

        /// <summary>
        /// Undoes one pass: clears windows, clears the marks on candidates used so far, sets
        /// forFirstTimeFlag again and restores the working lists from the caller's originals.
        /// </summary>
        private void ResetCandidateJobUsageAndClearAvailableTimeItems(List<AvailableTimeClass> GlobalAvailableTimeItems,
                                                                                                                            List<CandidateUsageClass> UsedCandidateJobList, Dictionary<PreRequirementInfo, CandidateUsageClass> preReqNearestCanjobUsageItemDic,
                                                                                                                            ref bool forFirstTimeFlag, Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidaJobUsageDic,
                                                                                                                            Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidaJobUsageDic_)
        {
            try
            {
                GlobalAvailableTimeItems.Clear();
                foreach (CandidateUsageClass tmpCjuItem in UsedCandidateJobList)
                {
                    tmpCjuItem.Used = false;
                    tmpCjuItem.UsedQuantity = 0;
                }
                UsedCandidateJobList.Clear();
                foreach (KeyValuePair<PreRequirementInfo, CandidateUsageClass> tmpCjuItem in preReqNearestCanjobUsageItemDic)
                {
                    CandidateUsageClass cjuItem = tmpCjuItem.Value;
                    if (cjuItem.Used == false && Utils.CompareValue(cjuItem.UsedQuantity, 0, Utils.cnsCompareEpsilonValue) == 1)
                    {
                        cjuItem.Used = false;
                        cjuItem.UsedQuantity = 0;
                    }
                }
                forFirstTimeFlag = true;
                preReqCandidaJobUsageDic.Clear();
                foreach (KeyValuePair<PreRequirementInfo, List<CandidateUsageClass>> tmpItem in preReqCandidaJobUsageDic_)
                {
                    preReqCandidaJobUsageDic.Add(tmpItem.Key, tmpItem.Value.ToList());
                }
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("İşe ait gecici önihtiyaç kullanımları ve makine yerleştirimlerinin kaldırılması işleminde hata", "ResetCandidateJobUsageAndClearAvailableTimeItems", ex);
            }
        }

        /// <summary>
        /// Finds an earlier start for a job with detached setup, so the setup fits in the machine's
        /// idle time before BaseTime. The lower bound is the availability end of the previous job
        /// on the machine, or minStartTime when there is none.
        /// </summary>
        private DateTime FindNewStarTimeByDetachedSetup(DateTime BaseTime, double SetupTimeForDetachAsMilliSecond, IMachine activeJobOperationMachine, DateTime minStartTime)
        {
            try
            {
                IAvailableTimeList atlForNext = activeJobOperationMachine.AvailableTimes;
                IAvailableTimeList atlForPrev = activeJobOperationMachine.AvailableTimes;
                if (atlForNext != null && atlForPrev != null)
                {
                    IOperation prevOprOfMachine = activeJobOperationMachine.OperationBeforeTime(BaseTime);
                    DateTime first;
                    if (prevOprOfMachine != null)
                    {
                        IJobScheduleInfo jsi = Utils.GetLastScheduleInfoOnMachine(prevOprOfMachine.ScheduleInfoList, activeJobOperationMachine.Code, false);
                        if (jsi != null)
                            first = jsi.EndDateForAvailability;
                        else
                            first = minStartTime;
                    }
                    else
                        first = minStartTime;

                    // The first guess starts the setup its own length before BaseTime, truncated
                    // to whole milliseconds.
                    DateTime fromtime = BaseTime.AddMilliseconds(-1 * Math.Truncate(SetupTimeForDetachAsMilliSecond));
                    DateTime last = BaseTime;

                    // Passes the lower bound, the guessed start and BaseTime, in that order.
                    return InternalFindNewStarTimeByDetachedSetup(first, fromtime, last, atlForNext, atlForPrev);
                }
                else
                    throw new BaseAlgorithmException(activeJobOperationMachine.MachineInfo.Code + " makinesinin uygunluk zamanları listesinin oluşturulmasında hata", "FindNewStarTimeByDetachedSetup");
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("İşe bağlı olmayan hazırlık süresin için yeni başlangıç zamanı bulma işlemi sırasında hata", "FindNewStarTimeByDetachedSetup", ex);
            }
        }

        private DateTime InternalFindNewStarTimeByDetachedSetup(DateTime MinStartTime, DateTime first, DateTime last, IAvailableTimeList atlForNext, IAvailableTimeList atlForPrev)
        {
            // A lower bound later than the guess wins.
            if (DateTime.Compare(MinStartTime, first) == 1)
                return MinStartTime;
            else
            {
                DateTime fromtime = first;
                IAvailableTime firstAvailableTime = atlForNext.GetNextAvailableTimeAfterTime(fromtime);
                double totalTime = 0;
                // Time between the guess and the next machine window is non-working time; it is
                // counted, and the guess is measured from the end of the window before it.
                if (firstAvailableTime.StartTime > fromtime)
                {
                    totalTime += (int)(firstAvailableTime.StartTime - fromtime).TotalMilliseconds;
                    IAvailableTime prevAvailableTime = atlForPrev.GetPrevAvailableTimeBeforeTime(firstAvailableTime.StartTime);
                    fromtime = prevAvailableTime.EndTime;
                }
                // If the first window reaches the target time without any gap, the search ends at
                // that window's start.
                if (firstAvailableTime.EndTime >= last && totalTime == 0)
                {
                    return firstAvailableTime.StartTime;
                }
                {
                    while (firstAvailableTime.EndTime < last)
                    {
                        DateTime endTime = firstAvailableTime.EndTime;
                        // Called without a time, so it continues from the position of the last
                        // lookup on atlForNext.
                        firstAvailableTime = atlForNext.GetNextAvailableTime();
                        DateTime startTime = firstAvailableTime.StartTime;
                        // Adds each gap between consecutive windows up to the target time.
                        totalTime += (int)(startTime - endTime).TotalMilliseconds;
                    }
                    // Moves the start earlier by the non-working time found, then repeats the
                    // search from there until it stops moving or reaches the lower bound.
                    DateTime _nowEndTime = fromtime.AddMilliseconds(-1 * totalTime);
                    if (_nowEndTime > MinStartTime)
                    {
                        DateTime _last = fromtime;
                        return InternalFindNewStarTimeByDetachedSetup(MinStartTime, _nowEndTime, _last, atlForNext, atlForPrev);
                    }
                    else
                        return MinStartTime;
                }
            }
        }

        private List<AvailableTimeClass> FindCandidateJobUsageAndAvailableTimesForMultipleProcessorMachine(bool candidateUsage, Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidaJobUsageDic_)
        {
            return FindCandidateJobUsageAndAvailableTimesForSingleMachine(candidateUsage, preReqCandidaJobUsageDic_);
        }

        /// <summary>
        /// Same pass structure as the single-machine loop, but each chunk is one batch: its
        /// duration is the run time of a single unit, and the batch search writes records that are
        /// all removed again at the end.
        /// </summary>
        private List<AvailableTimeClass> FindCandidateJobUsageAndAvailableTimesForOvenMachine(bool candidateUsage, Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidaJobUsageDic_)
        {
            try
            {
                double setupTimeForNextJob, oldSetupTimeForNextJob;
                IOperation activeJobOperation = Operation;
                IMachine activeJobOperationMachine = MachineItem.Machine;
                DateTime tmpBaseTime = MinStartTime;
                List<AvailableTimeClass> globalAvailableTimeItems = new List<AvailableTimeClass>();
                List<CandidateUsageClass> UsedCandidateJobList = new List<CandidateUsageClass>();
                Dictionary<PreRequirementInfo, CandidateUsageClass> preReqNearestCanjobUsageItemDic = new Dictionary<PreRequirementInfo, CandidateUsageClass>();
                bool isItInScheduledJobFlag = false;
                bool forFirstTimeFlag = true;
                bool continueLoopFlag;
                IJobScheduleInfoList jobScheduleInfoList;
                do
                {
                    continueLoopFlag = false;
                    forFirstTimeFlag = true;
                    double tmprProductionOperationQuantity = ProductionOperationQuantity;
                    Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidaJobUsageDic = new Dictionary<PreRequirementInfo, List<CandidateUsageClass>>();
                    ClonePreReqCandidateJobUsageDic(preReqCandidaJobUsageDic, preReqCandidaJobUsageDic_);
                    while (Utils.CompareValue(tmprProductionOperationQuantity, 0, Utils.cnsCompareEpsilonValue) != 0)
                    {
                        if (forFirstTimeFlag)
                        {
                            AvailableTimeClass firstAvtValue = IntersectAvailableTimeOfMachineAndProdResources(tmpBaseTime, TScheduleInfoType.sitSetupTime);
                            if (firstAvtValue != null)
                            {
                                tmpBaseTime = firstAvtValue.StartTime;
                                double setupTimeAsMilliSeconds = CalculateSetupTimeAsMilliSeconds(false, TSetupTimeType.sttAttached, tmpBaseTime);
                                double detachSetupTimeAsMilliSeconds = 0;
                                //Hazırlık süresi işe bağlı değilse, makine üzerinde önceki hazırlık süreleri de göz önüne alınarak kullanılabilir zamanın hazırlık süreleri için de kullanılıp kullanılmadığı kontrolu yapılıyor
                                detachSetupTimeAsMilliSeconds = CalculateSetupTimeAsMilliSeconds(false, TSetupTimeType.sttDetached, tmpBaseTime);

                                if (detachSetupTimeAsMilliSeconds > 0)
                                {
                                    tmpBaseTime = FindNewStarTimeByDetachedSetup(tmpBaseTime, detachSetupTimeAsMilliSeconds, activeJobOperationMachine, ScheduleData.StartDate);
                                    setupTimeAsMilliSeconds += detachSetupTimeAsMilliSeconds;
                                }
                                if (setupTimeAsMilliSeconds > 0)
                                {
                                    isItInScheduledJobFlag = false;
                                    List<AvailableTimeClass> avtTmp = FindIntersectAvailableTimesOfRuntime(setupTimeAsMilliSeconds, 0, ref tmpBaseTime, forFirstTimeFlag, ref isItInScheduledJobFlag, TScheduleInfoType.sitSetupTime);
                                    if (!isItInScheduledJobFlag)
                                    {
                                        globalAvailableTimeItems.AddRange(avtTmp);
                                        if (globalAvailableTimeItems.Count > 0)
                                            tmpBaseTime = globalAvailableTimeItems.Last<AvailableTimeClass>().EndTime;
                                        forFirstTimeFlag = false;

                                    }
                                    else
                                    {
                                        continueLoopFlag = true;
                                        globalAvailableTimeItems.Clear();
                                        forFirstTimeFlag = true;
                                        break;
                                    }
                                }
                                this.SetupTimeAsMilliSecond = setupTimeAsMilliSeconds;
                            }
                            else
                                throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindCandidateJobUsageAndAvailableTimesForOvenMachine");
                        }
                        for (int i = 0; i < preReqNearestCanjobUsageItemDic.Count; i++)
                        {
                            KeyValuePair<PreRequirementInfo, CandidateUsageClass> tmpCjuKey = preReqNearestCanjobUsageItemDic.ElementAt(i);
                            if (Utils.CompareValue(tmpCjuKey.Value.RemainingQuantity, 0, Utils.cnsCompareEpsilonValue) == 0)
                            {
                                preReqNearestCanjobUsageItemDic.Remove(tmpCjuKey.Key);
                                i--;
                            }
                        }
                        double producibleQuantity = 0;
                        if (candidateUsage)
                        {
                            producibleQuantity = GetProducibleQuantityOfLotValues(activeJobOperation, preReqCandidaJobUsageDic, ref tmpBaseTime, preReqNearestCanjobUsageItemDic);
                        }
                        else
                        {
                            producibleQuantity = ProductionOperationQuantity;
                        }

                        producibleQuantity = Math.Min(tmprProductionOperationQuantity, producibleQuantity);
                        // A batch takes the time of one unit whatever its size.
                        double tmpRunTimeAsMilliSecond = CalculateRunTimeAsMilliSecond(1);
                        if (Utils.CompareValue(tmpRunTimeAsMilliSecond, 0, Utils.cnsCompareMillisecondsEpsilonValue) == 0)
                        {
                            if (Utils.CompareValue(producibleQuantity, 0, Utils.cnsCompareEpsilonValue) == 1)
                            {
                                tmpRunTimeAsMilliSecond = Utils.cnsCompareMillisecondsEpsilonValue + 1;
                            }
                            else
                            {
                                throw new BaseAlgorithmException("İş için planlanması gereken " + tmprProductionOperationQuantity.ToString() + " adet miktar olduğu halde " + producibleQuantity + " adetlik iş parçacığının işlem süresi 0 olarak hesaplanmıştır", "FindCandidateJobUsageAndAvailableTimesForOvenMachine");
                            }
                        }
                        isItInScheduledJobFlag = false;
                        List<AvailableTimeClass> tmpAvailableTimeItems = FindIntersectAvailableTimesOfRuntime(tmpRunTimeAsMilliSecond, producibleQuantity, ref tmpBaseTime, forFirstTimeFlag, ref isItInScheduledJobFlag, TScheduleInfoType.sitSchedule);
                        if (!isItInScheduledJobFlag)
                        {
                            if (forFirstTimeFlag)
                                forFirstTimeFlag = false;
                            tmprProductionOperationQuantity -= producibleQuantity;
                            globalAvailableTimeItems.AddRange(tmpAvailableTimeItems);
                            // The next chunk starts at the next common window at or after the
                            // current base time, not at the end of the batch just placed.
                            AvailableTimeClass availableTimeForEnd = IntersectAvailableTimeOfMachineAndProdResources(tmpBaseTime, TScheduleInfoType.sitSchedule);
                            if (availableTimeForEnd != null)
                            {
                                tmpBaseTime = availableTimeForEnd.StartTime;
                                foreach (KeyValuePair<PreRequirementInfo, CandidateUsageClass> preReqNearestCanjobUsageItem in preReqNearestCanjobUsageItemDic)
                                {
                                    double preReqCandidaJobTotalQuantity = 0;
                                    double tmpWillBeUsedQuantity = HowManyCanProduced(activeJobOperation, preReqNearestCanjobUsageItem.Key, preReqNearestCanjobUsageItem.Value.RemainingQuantity);
                                    if (Utils.CompareValue(tmpWillBeUsedQuantity, 0, Utils.cnsCompareEpsilonValue) == 1)
                                        preReqCandidaJobTotalQuantity = preReqNearestCanjobUsageItem.Value.RemainingQuantity * producibleQuantity / tmpWillBeUsedQuantity;
                                    preReqNearestCanjobUsageItem.Value.UsedQuantity += preReqCandidaJobTotalQuantity;
                                    if (Utils.CompareValue(preReqNearestCanjobUsageItem.Value.RemainingQuantity, 0, Utils.cnsCompareEpsilonValue) == 0)
                                    {
                                        if (preReqCandidaJobUsageDic.Keys.Contains(preReqNearestCanjobUsageItem.Key))
                                            preReqCandidaJobUsageDic[preReqNearestCanjobUsageItem.Key].Remove(preReqNearestCanjobUsageItem.Value);
                                        preReqNearestCanjobUsageItem.Value.Used = true;
                                        UsedCandidateJobList.Add(preReqNearestCanjobUsageItem.Value);
                                    }
                                    CandidateUsageClass cjuTmp = preReqNearestCanjobUsageItem.Value;
                                    for (int i = 0; i < tmpAvailableTimeItems.Count; i++)
                                    {
                                        AvailableTimeClass avtItem = tmpAvailableTimeItems.ElementAt<AvailableTimeClass>(i);
                                        if (i == 0)
                                        {
                                            switch (cjuTmp.CandidateType)
                                            {
                                                case TCandidateType.ctJob:
                                                    BaseUtility.AddCandidateJobUsageToList(cjuTmp.CandidateJob, cjuTmp.CandidateJobOperation, cjuTmp.MachineCode, cjuTmp.UsingProcessorCount, cjuTmp.StartDate, cjuTmp.EndDate, preReqCandidaJobTotalQuantity, avtItem.usedCandidates);
                                                    break;
                                                case TCandidateType.ctInventoryOnHand:
                                                    BaseUtility.AddCandidateJobUsageToList(cjuTmp.UsedProduct, cjuTmp.StartDate, cjuTmp.EndDate, preReqCandidaJobTotalQuantity, avtItem.usedCandidates, cjuTmp.ReservedInventoryUsage);
                                                    break;
                                                case TCandidateType.ctDocument:
                                                    BaseUtility.AddCandidateJobUsageToList(cjuTmp.CandidateDocument, cjuTmp.StartDate, cjuTmp.EndDate, preReqCandidaJobTotalQuantity, avtItem.usedCandidates);
                                                    break;
                                            }
                                            avtItem.mainAvtItem = avtItem;
                                        }
                                        else
                                            avtItem.mainAvtItem = tmpAvailableTimeItems.ElementAt<AvailableTimeClass>(0);
                                    }
                                }
                            }
                            else
                                throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindCandidateJobUsageAndAvailableTimesForOvenMachine");
                        }
                        else
                        {
                            tmprProductionOperationQuantity = ProductionOperationQuantity;
                            ResetCandidateJobUsageAndClearAvailableTimeItems(globalAvailableTimeItems, UsedCandidateJobList, preReqNearestCanjobUsageItemDic, ref forFirstTimeFlag, preReqCandidaJobUsageDic, preReqCandidaJobUsageDic_);
                        }
                    }
                    setupTimeForNextJob = 0;
                    oldSetupTimeForNextJob = 0;
                    if (!continueLoopFlag)
                    {
                        if (globalAvailableTimeItems.Count > 0)
                        {
                            IOperation tmpOperationAfter = activeJobOperationMachine.OperationAfterTime(globalAvailableTimeItems.Last<AvailableTimeClass>().EndTime);
                            if (tmpOperationAfter != null)
                            {
                                oldSetupTimeForNextJob = Utils.ConvertTimeToMilliSecond(tmpOperationAfter.SetupTimeAsSecond, TTimeUnit.tuSecond);
                                setupTimeForNextJob = CalculateSetupTimeAsMilliSeconds(true, TSetupTimeType.sttAttached, globalAvailableTimeItems.Last<AvailableTimeClass>().EndTime);
                                if (setupTimeForNextJob > oldSetupTimeForNextJob)
                                {
                                    continueLoopFlag = true;
                                    ResetCandidateJobUsageAndClearAvailableTimeItems(globalAvailableTimeItems, UsedCandidateJobList, preReqNearestCanjobUsageItemDic, ref forFirstTimeFlag, preReqCandidaJobUsageDic, preReqCandidaJobUsageDic_);
                                }
                            }
                            nextOperationOnMachine = tmpOperationAfter;
                        }
                    }
                }
                while (continueLoopFlag);
                this.setupTimeForNextOperationAsMilliSecond = setupTimeForNextJob;
                this.oldSetupTimeForNextOperationAsMilliSecond = oldSetupTimeForNextJob;
                foreach (CandidateUsageClass tmpCjuItem in UsedCandidateJobList)
                {
                    tmpCjuItem.Used = false;
                    tmpCjuItem.UsedQuantity = 0;
                }
                foreach (KeyValuePair<PreRequirementInfo, CandidateUsageClass> tmpCjuItem in preReqNearestCanjobUsageItemDic)
                {
                    CandidateUsageClass cjuItem = tmpCjuItem.Value;
                    if (cjuItem.Used == false && Utils.CompareValue(cjuItem.UsedQuantity, 0, Utils.cnsCompareEpsilonValue) == 1)
                    {
                        cjuItem.Used = false;
                        cjuItem.UsedQuantity = 0;
                    }
                }
                // Removes every record of this operation on this machine, including the ones the
                // batch search wrote while planning.
                jobScheduleInfoList = Operation.ScheduleInfoList;
                for (int i = jobScheduleInfoList.JobScheduleInfoCount - 1; i >= 0; i--)
                {
                    IJobScheduleInfo tmpJsi = jobScheduleInfoList.GetScheduleInfo(i);
                    if (tmpJsi.MachineCode == activeJobOperationMachine.Code)
                    {
                        Operation.ScheduleInfoList.RemoveScheduleInfoAt(i);
                    }
                }

                return globalAvailableTimeItems;
            }
            catch (Exception ex)
            {
                if (candidateUsage)
                    throw new BaseAlgorithmException("Operasyonun makineye yerleştirilmesi ve hangi aday ön ihtiyaçları kullanacağının bulunması işleminde hata", "FindCandidateJobUsageAndAvailableTimesForOvenMachine", ex);
                else
                    throw new BaseAlgorithmException("Operasyonun makineye yerleştirilmesi işleminde hata", "FindCandidateJobUsageAndAvailableTimesForOvenMachine", ex);
            }
        }

        /// <summary>
        /// Same pass structure as the single-machine loop, but the first chunk uses the full
        /// run-time formula and later chunks only the second-part formula of a continuous machine.
        /// </summary>
        private List<AvailableTimeClass> FindCandidateJobUsageAndAvailableTimesForContinuousOvenMachine(bool candidateUsage, Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidaJobUsageDic_)
        {
            try
            {
                double setupTimeForNextJob, oldSetupTimeForNextJob;
                IJob job = Job.JobItem;
                IOperation activeJobOperation = Operation;
                IMachine activeJobOperationMachine = MachineItem.Machine;
                IProduct product = Job.Product;
                DateTime tmpBaseTime = MinStartTime;
                List<AvailableTimeClass> globalAvailableTimeItems = new List<AvailableTimeClass>();
                List<CandidateUsageClass> UsedCandidateJobList = new List<CandidateUsageClass>();
                Dictionary<PreRequirementInfo, CandidateUsageClass> preReqNearestCanjobUsageItemDic = new Dictionary<PreRequirementInfo, CandidateUsageClass>();
                bool isItInScheduledJobFlag = false;
                bool forFirstTimeFlag = true;
                bool isFirstPartOfContinuous = true;
                bool continueLoopFlag;
                do
                {
                    continueLoopFlag = false;
                    forFirstTimeFlag = true;
                    isFirstPartOfContinuous = true;
                    double tmprProductionOperationQuantity = ProductionOperationQuantity;
                    Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidaJobUsageDic = new Dictionary<PreRequirementInfo, List<CandidateUsageClass>>();
                    ClonePreReqCandidateJobUsageDic(preReqCandidaJobUsageDic, preReqCandidaJobUsageDic_);
                    while (Utils.CompareValue(tmprProductionOperationQuantity, 0, Utils.cnsCompareEpsilonValue) != 0)
                    {

                        if (forFirstTimeFlag)
                        {
                            AvailableTimeClass firstAvtValue = IntersectAvailableTimeOfMachineAndProdResources(tmpBaseTime, TScheduleInfoType.sitSetupTime);
                            if (firstAvtValue != null)
                            {
                                tmpBaseTime = firstAvtValue.StartTime;
                                double setupTimeAsMilliSeconds = CalculateSetupTimeAsMilliSeconds(false, TSetupTimeType.sttAttached, tmpBaseTime);
                                double detachSetupTimeAsMilliSeconds = 0;
                                //Hazırlık süresi işe bağlı değilse, makine üzerinde önceki hazırlık süreleri de göz önüne alınarak kullanılabilir zamanın hazırlık süreleri için de kullanılıp kullanılmadığı kontrolu yapılıyor
                                detachSetupTimeAsMilliSeconds = CalculateSetupTimeAsMilliSeconds(false, TSetupTimeType.sttDetached, tmpBaseTime);

                                if (detachSetupTimeAsMilliSeconds > 0)
                                {
                                    tmpBaseTime = FindNewStarTimeByDetachedSetup(tmpBaseTime, detachSetupTimeAsMilliSeconds, activeJobOperationMachine, ScheduleData.StartDate);
                                    setupTimeAsMilliSeconds += detachSetupTimeAsMilliSeconds;
                                }
                                if (setupTimeAsMilliSeconds > 0)
                                {
                                    isItInScheduledJobFlag = false;
                                    List<AvailableTimeClass> avtTmp = FindIntersectAvailableTimesOfRuntime(setupTimeAsMilliSeconds, 0, ref tmpBaseTime, forFirstTimeFlag, ref isItInScheduledJobFlag, TScheduleInfoType.sitSetupTime);
                                    if (!isItInScheduledJobFlag)
                                    {
                                        globalAvailableTimeItems.AddRange(avtTmp);
                                        if (globalAvailableTimeItems.Count > 0)
                                            tmpBaseTime = globalAvailableTimeItems.Last<AvailableTimeClass>().EndTime;
                                        forFirstTimeFlag = false;
                                    }
                                    else
                                    {
                                        continueLoopFlag = true;
                                        globalAvailableTimeItems.Clear();
                                        forFirstTimeFlag = true;
                                        break;
                                    }
                                }
                                this.SetupTimeAsMilliSecond = setupTimeAsMilliSeconds;
                            }
                            else
                                throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindIntersectAvailableTimesOfRuntimeForSingleMachine");
                        }

                        for (int i = 0; i < preReqNearestCanjobUsageItemDic.Count; i++)
                        {
                            KeyValuePair<PreRequirementInfo, CandidateUsageClass> tmpCjuKey = preReqNearestCanjobUsageItemDic.ElementAt(i);
                            if (Utils.CompareValue(tmpCjuKey.Value.RemainingQuantity, 0, Utils.cnsCompareEpsilonValue) == 0)
                            {
                                preReqNearestCanjobUsageItemDic.Remove(tmpCjuKey.Key);
                                i--;
                            }
                        }
                        double producibleQuantity = 0;
                        if (candidateUsage)
                        {
                            producibleQuantity = GetProducibleQuantityOfLotValues(activeJobOperation, preReqCandidaJobUsageDic, ref tmpBaseTime, preReqNearestCanjobUsageItemDic);
                        }
                        else
                        {
                            producibleQuantity = ProductionOperationQuantity;
                        }

                        producibleQuantity = Math.Min(tmprProductionOperationQuantity, producibleQuantity);
                        double tmpRunTimeAsMilliSecond = 0;
                        // Only the first chunk pays the full run time; later chunks add only their
                        // second part.
                        if (isFirstPartOfContinuous)
                        {
                            tmpRunTimeAsMilliSecond = Utils.GetJobOperationRunTimeForQuantityAsMilliSeconds(job, activeJobOperation, activeJobOperationMachine, product, producibleQuantity);
                        }
                        else
                            tmpRunTimeAsMilliSecond = Utils.GetJobOperationRunTimeOfSecondpartofCountinouosMachineForQuantityAsMilliSeconds(job, activeJobOperation, activeJobOperationMachine, producibleQuantity);
                        if (Utils.CompareValue(tmpRunTimeAsMilliSecond, 0, Utils.cnsCompareMillisecondsEpsilonValue) == 0)
                        {
                            if (Utils.CompareValue(producibleQuantity, 0, Utils.cnsCompareEpsilonValue) == 1)
                            {
                                tmpRunTimeAsMilliSecond = Utils.cnsCompareMillisecondsEpsilonValue + 1;
                            }
                            else
                            {
                                throw new BaseAlgorithmException("İş için planlanması gereken " + tmprProductionOperationQuantity.ToString() + " adet miktar olduğu halde " + producibleQuantity + " adetlik iş parçacığının işlem süresi 0 olarak hesaplanmıştır", "FindCandidateJobUsageAndAvailableTimesForContinuousOvenMachine");
                            }
                        }
                        isItInScheduledJobFlag = false;
                        List<AvailableTimeClass> tmpAvailableTimeItems = FindIntersectAvailableTimesOfRuntime(tmpRunTimeAsMilliSecond, producibleQuantity, ref tmpBaseTime, forFirstTimeFlag, ref isItInScheduledJobFlag, TScheduleInfoType.sitSchedule, isFirstPartOfContinuous);
                        // Cleared after the first search whether or not it collided; only a new
                        // pass of the outer loop sets it again.
                        isFirstPartOfContinuous = false;
                        if (!isItInScheduledJobFlag)
                        {
                            if (forFirstTimeFlag)
                                forFirstTimeFlag = false;
                            tmprProductionOperationQuantity -= producibleQuantity;
                            globalAvailableTimeItems.AddRange(tmpAvailableTimeItems);
                            if (globalAvailableTimeItems.Count > 0)
                            {
                                tmpBaseTime = globalAvailableTimeItems.Last<AvailableTimeClass>().EndTime;
                                foreach (KeyValuePair<PreRequirementInfo, CandidateUsageClass> preReqNearestCanjobUsageItem in preReqNearestCanjobUsageItemDic)
                                {
                                    double preReqCandidaJobTotalQuantity = 0;
                                    double tmpWillBeUsedQuantity = HowManyCanProduced(activeJobOperation, preReqNearestCanjobUsageItem.Key, preReqNearestCanjobUsageItem.Value.RemainingQuantity);
                                    if (Utils.CompareValue(tmpWillBeUsedQuantity, 0, Utils.cnsCompareEpsilonValue) == 1)
                                        preReqCandidaJobTotalQuantity = preReqNearestCanjobUsageItem.Value.RemainingQuantity * producibleQuantity / tmpWillBeUsedQuantity;
                                    preReqNearestCanjobUsageItem.Value.UsedQuantity += preReqCandidaJobTotalQuantity;
                                    if (Utils.CompareValue(preReqNearestCanjobUsageItem.Value.RemainingQuantity, 0, Utils.cnsCompareEpsilonValue) == 0)
                                    {
                                        if (preReqCandidaJobUsageDic.Keys.Contains(preReqNearestCanjobUsageItem.Key))
                                            preReqCandidaJobUsageDic[preReqNearestCanjobUsageItem.Key].Remove(preReqNearestCanjobUsageItem.Value);
                                        preReqNearestCanjobUsageItem.Value.Used = true;
                                        UsedCandidateJobList.Add(preReqNearestCanjobUsageItem.Value);
                                    }
                                    CandidateUsageClass cjuTmp = preReqNearestCanjobUsageItem.Value;
                                    for (int i = 0; i < tmpAvailableTimeItems.Count; i++)
                                    {
                                        AvailableTimeClass avtItem = tmpAvailableTimeItems.ElementAt<AvailableTimeClass>(i);
                                        if (i == 0)
                                        {
                                            switch (cjuTmp.CandidateType)
                                            {
                                                case TCandidateType.ctJob:
                                                    BaseUtility.AddCandidateJobUsageToList(cjuTmp.CandidateJob, cjuTmp.CandidateJobOperation, cjuTmp.MachineCode, cjuTmp.UsingProcessorCount, cjuTmp.StartDate, cjuTmp.EndDate, preReqCandidaJobTotalQuantity, avtItem.usedCandidates);
                                                    break;
                                                case TCandidateType.ctInventoryOnHand:
                                                    BaseUtility.AddCandidateJobUsageToList(cjuTmp.UsedProduct, cjuTmp.StartDate, cjuTmp.EndDate, preReqCandidaJobTotalQuantity, avtItem.usedCandidates, cjuTmp.ReservedInventoryUsage);
                                                    break;
                                                case TCandidateType.ctDocument:
                                                    BaseUtility.AddCandidateJobUsageToList(cjuTmp.CandidateDocument, cjuTmp.StartDate, cjuTmp.EndDate, preReqCandidaJobTotalQuantity, avtItem.usedCandidates);
                                                    break;
                                            }
                                            avtItem.mainAvtItem = avtItem;
                                        }
                                        else
                                            avtItem.mainAvtItem = tmpAvailableTimeItems.ElementAt<AvailableTimeClass>(0);
                                    }
                                }
                            }
                        }
                        else
                        {
                            tmprProductionOperationQuantity = ProductionOperationQuantity;
                            ResetCandidateJobUsageAndClearAvailableTimeItems(globalAvailableTimeItems, UsedCandidateJobList, preReqNearestCanjobUsageItemDic, ref forFirstTimeFlag, preReqCandidaJobUsageDic, preReqCandidaJobUsageDic_);
                        }
                    }
                    setupTimeForNextJob = 0;
                    oldSetupTimeForNextJob = 0;
                    if (!continueLoopFlag)
                    {
                        if (globalAvailableTimeItems.Count > 0)
                        {
                            IOperation tmpOperationAfter = activeJobOperationMachine.OperationAfterTime(globalAvailableTimeItems.Last<AvailableTimeClass>().EndTime);
                            if (tmpOperationAfter != null)
                            {
                                oldSetupTimeForNextJob = Utils.ConvertTimeToMilliSecond(tmpOperationAfter.SetupTimeAsSecond, TTimeUnit.tuSecond);
                                setupTimeForNextJob = CalculateSetupTimeAsMilliSeconds(true, TSetupTimeType.sttAttached, globalAvailableTimeItems.Last<AvailableTimeClass>().EndTime);
                                if (setupTimeForNextJob > oldSetupTimeForNextJob)
                                {
                                    continueLoopFlag = true;
                                    ResetCandidateJobUsageAndClearAvailableTimeItems(globalAvailableTimeItems, UsedCandidateJobList, preReqNearestCanjobUsageItemDic, ref forFirstTimeFlag, preReqCandidaJobUsageDic, preReqCandidaJobUsageDic_);
                                }
                            }
                            nextOperationOnMachine = tmpOperationAfter;
                        }
                    }
                }
                while (continueLoopFlag);
                this.setupTimeForNextOperationAsMilliSecond = setupTimeForNextJob;
                this.oldSetupTimeForNextOperationAsMilliSecond = oldSetupTimeForNextJob;
                foreach (CandidateUsageClass tmpCjuItem in UsedCandidateJobList)
                {
                    tmpCjuItem.Used = false;
                    tmpCjuItem.UsedQuantity = 0;
                }
                foreach (KeyValuePair<PreRequirementInfo, CandidateUsageClass> tmpCjuItem in preReqNearestCanjobUsageItemDic)
                {
                    CandidateUsageClass cjuItem = tmpCjuItem.Value;
                    if (cjuItem.Used == false && Utils.CompareValue(cjuItem.UsedQuantity, 0, Utils.cnsCompareEpsilonValue) == 1)
                    {
                        cjuItem.Used = false;
                        cjuItem.UsedQuantity = 0;
                    }
                }
                // Marks how much of the placement blocks the machine for other jobs.
                PrepareUnuseForAvailabilityAndEndDateForAvailability(globalAvailableTimeItems);
                return globalAvailableTimeItems;
            }
            catch (Exception ex)
            {
                if (candidateUsage)
                    throw new BaseAlgorithmException("Operasyonun makineye yerleştirilmesi ve hangi aday ön ihtiyaçları kullanacağının bulunması işleminde hata", "FindCandidateJobUsageAndAvailableTimesForSingleMachine", ex);
                else
                    throw new BaseAlgorithmException("Operasyonun makineye yerleştirilmesi işleminde hata", "FindCandidateJobUsageAndAvailableTimesForSingleMachine", ex);
            }
        }

        /// <summary>
        /// Only the first SetupTimeAsMilliSecond + RunTimeAsMilliSecond minus the machine's run
        /// time blocks the machine. Example: 10 h run with a 6 h machine run time gives 4 h;
        /// windows of 3 h, 3 h and 4 h get an availability end 1 h into the second window, and the
        /// third is not used for availability.
        /// </summary>
        private void PrepareUnuseForAvailabilityAndEndDateForAvailability(List<AvailableTimeClass> pGlobalAvailableTimeItems)
        {
            double workingTime = SetupTimeAsMilliSecond + RunTimeAsMilliSecond - Utils.ConvertTimeToMilliSecond(MachineItem.Machine.RunTime, MachineItem.Machine.RunTimeUnit);
            double totalDone = 0;
            bool forFirstFalseFlag = false;
            foreach (AvailableTimeClass tmpAvailableTimeItem in pGlobalAvailableTimeItems)
            {
                if (forFirstFalseFlag)
                {
                    tmpAvailableTimeItem.UseForAvailability = false;
                }
                else if (Utils.CompareValue(totalDone + tmpAvailableTimeItem.TotalMilliSeconds, workingTime, Utils.cnsCompareEpsilonValue) == 0)
                {
                    forFirstFalseFlag = true;
                }
                else if (Utils.CompareValue(totalDone + tmpAvailableTimeItem.TotalMilliSeconds, workingTime, Utils.cnsCompareEpsilonValue) == 1)
                {
                    tmpAvailableTimeItem.EndDateForAvailability = tmpAvailableTimeItem.StartTime.AddMilliseconds(workingTime - totalDone);
                    forFirstFalseFlag = true;
                }
                totalDone += tmpAvailableTimeItem.TotalMilliSeconds;
            }
        }

        /// <summary>
        /// Places the work as on a single machine, then adds non-blocking filler windows back to
        /// the last shipment departure before the start and forward to the return arrival, so the
        /// span covers the whole shipment cycle.
        /// </summary>
        private List<AvailableTimeClass> FindCandidateJobUsageAndAvailableTimesForNotInfinitySubcontractor(bool candidateUsage, Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidaJobUsageDic_)
        {
            try
            {
                List<AvailableTimeClass> globalAvailableTimeItems = FindCandidateJobUsageAndAvailableTimesForSingleMachine(candidateUsage, preReqCandidaJobUsageDic_);
                if (globalAvailableTimeItems.Count > 0)
                {
                    AvailableTimeClass first = globalAvailableTimeItems.First<AvailableTimeClass>();
                    AvailableTimeClass last = globalAvailableTimeItems.Last<AvailableTimeClass>();

                    ScheduleDataModel.ISubcontractorLogistic splp = BaseUtility.PrevDepartureSubContractorLogisticBeforeTime(AvailableMachine.SampleMachine, first.StartTime);
                    DateTime DateSplp = BaseUtility.GetDateFromSubContractorLogisticBeforeTime(splp, first.StartTime);

                    // The return that belongs to that departure, taken as the first entry of its
                    // reverse list.
                    ScheduleDataModel.ISubcontractorLogistic srlpForSplp = splp.ReverseSubcontractorLogisticList.GetSubcontractorLogistic(0);
                    DateTime DateSrlpForSplp = BaseUtility.GetDateFromSubContractorLogisticAfterTime(srlpForSplp, DateSplp);
                    DateTime secondDateTime = last.EndTime;
                    // Work that ends after that return waits for the next arrival after its end;
                    // otherwise the matching return closes the span.
                    if (DateTime.Compare(last.EndTime, DateSrlpForSplp) == 1)
                    {
                        ScheduleDataModel.ISubcontractorLogistic srlpAfterlpLast = BaseUtility.NextArrivalSubContractorLogisticAfterTime(AvailableMachine.SampleMachine, last.EndTime);
                        secondDateTime = BaseUtility.GetDateFromSubContractorLogisticAfterTime(srlpAfterlpLast, last.EndTime);
                    }
                    else
                    {
                        secondDateTime = DateSrlpForSplp;
                    }
                    if (DateTime.Compare(DateSplp, first.StartTime) == -1)
                    {
                        // Fills the time from departure to work start with windows inserted at the
                        // front in time order, none used for availability and with processor count
                        // 0.
                        IAvailableTime tmp1 = AvailableMachine.AvailableTimeList.GetNextAvailableTimeAfterTimeOnClean(DateSplp);
                        int c1 = 0;
                        while (tmp1.EndTime < first.StartTime)
                        {
                            AvailableTimeClass tmp1ac = new AvailableTimeClass(tmp1.StartTime, tmp1.EndTime, ScheduleDataModel.TScheduleInfoType.sitSchedule, 0);
                            tmp1ac.UseForAvailability = false;
                            globalAvailableTimeItems.Insert(c1, tmp1ac);
                            c1 = c1 + 1;
                            tmp1 = AvailableMachine.AvailableTimeList.GetNextAvailableTimeAfterTimeOnClean(tmp1.EndTime);
                        }
                        if (tmp1.StartTime < first.StartTime)
                        {
                            AvailableTimeClass tmp1ac = new AvailableTimeClass(tmp1.StartTime, first.StartTime, ScheduleDataModel.TScheduleInfoType.sitSchedule, 0);
                            tmp1ac.UseForAvailability = false;
                            globalAvailableTimeItems.Insert(c1, tmp1ac);
                        }
                    }
                    if (DateTime.Compare(last.EndTime, secondDateTime) == -1)
                    {
                        // Fills from work end up to the closing arrival in the same way, appended
                        // at the end.
                        IAvailableTime tmp2 = AvailableMachine.AvailableTimeList.GetNextAvailableTimeAfterTimeOnClean(last.EndTime);
                        int c2 = 0;
                        while (tmp2.EndTime < secondDateTime)
                        {
                            AvailableTimeClass tmp2ac = new AvailableTimeClass(tmp2.StartTime, tmp2.EndTime, ScheduleDataModel.TScheduleInfoType.sitSchedule, 0);
                            tmp2ac.UseForAvailability = false;
                            globalAvailableTimeItems.Add(tmp2ac);
                            c2 = c2 + 1;
                            tmp2 = AvailableMachine.AvailableTimeList.GetNextAvailableTimeAfterTimeOnClean(tmp2.EndTime);
                        }
                        if (tmp2.StartTime < secondDateTime)
                        {
                            AvailableTimeClass tmp2ac = new AvailableTimeClass(tmp2.StartTime, secondDateTime, ScheduleDataModel.TScheduleInfoType.sitSchedule, 0);
                            tmp2ac.UseForAvailability = false;
                            globalAvailableTimeItems.Add(tmp2ac);
                        }
                    }
                    return globalAvailableTimeItems;
                }
                else
                    throw new BaseAlgorithmException("Operasyonun kapasiteli fason makinesine üretim süresi kadar yerleştirilmesi işleminde hata", "FindCandidateJobUsageAndAvailableTimesForNotInfinitySubcontractor");
            }
            catch (Exception ex)
            {
                if (candidateUsage)
                    throw new BaseAlgorithmException("Operasyonun makineye yerleştirilmesi ve hangi aday ön ihtiyaçları kullanacağının bulunması işleminde hata", "FindCandidateJobUsageAndAvailableTimesForNotInfinitySubcontractor", ex);
                else
                    throw new BaseAlgorithmException("Operasyonun makineye yerleştirilmesi işleminde hata", "FindCandidateJobUsageAndAvailableTimesForNotInfinitySubcontractor", ex);
            }
        }

        /// <summary>
        /// Infinite-capacity subcontractor: no collision checks and no setup. Starting from the
        /// next machine window after MinStartTime, each chunk either spans a whole shipment cycle,
        /// when the machine has no run time, or runs for its computed duration.
        /// </summary>
        private List<AvailableTimeClass> FindCandidateJobUsageAndAvailableTimesForInfinitySubcontractor(bool candidateUsage, Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidaJobUsageDic_)
        {
            try
            {
                IMachine activeJobOperationMachine = MachineItem.Machine;
                IJob job = Job.JobItem;
                IOperation activeJobOperation = Operation;
                IProduct product = Job.Product;
                DateTime tmpBaseTime = MinStartTime;
                List<AvailableTimeClass> globalAvailableTimeItems = new List<AvailableTimeClass>();
                List<CandidateUsageClass> UsedCandidateJobList = new List<CandidateUsageClass>();
                Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqNearestCanjobUsageItemListDic = new Dictionary<PreRequirementInfo, List<CandidateUsageClass>>();
                IAvailableTimeList atl1 = activeJobOperationMachine.AvailableTimes;
                if (atl1 != null)
                {
                    IAvailableTime tmpAvailableTime = null;
                    try
                    {
                        tmpAvailableTime = atl1.GetNextAvailableTimeAfterTime(tmpBaseTime);
                    }
                    catch (Exception ex)
                    {
                        throw new BaseAlgorithmException(activeJobOperationMachine.MachineInfo.Code + " makinesi için " + tmpBaseTime.ToString() + " zamanından sonraki uygun zamanın bulunması işleminde hata", "FindCandidateJobUsageAndAvailableTimesForInfinitySubcontractor", ex);
                    }
                    if (tmpAvailableTime != null)
                    {
                        tmpBaseTime = tmpAvailableTime.StartTime;
                        double tmprProductionOperationQuantity = ProductionOperationQuantity;
                        while (Utils.CompareValue(tmprProductionOperationQuantity, 0, Utils.cnsCompareEpsilonValue) != 0)
                        {
                            double producibleQuantity = 0;
                            if (candidateUsage)
                            {
                                // Collects all ready lots per prerequirement; this may move
                                // tmpBaseTime until at least one is ready.
                                producibleQuantity = GetProducibleQuantityOfLotValuesAndPrepareDic(activeJobOperation, activeJobOperationMachine, preReqCandidaJobUsageDic_, ref tmpBaseTime, preReqNearestCanjobUsageItemListDic);
                            }
                            else
                            {
                                producibleQuantity = ProductionOperationQuantity;
                            }

                            producibleQuantity = tmprProductionOperationQuantity < producibleQuantity ? tmprProductionOperationQuantity : producibleQuantity;
                            if (this.MachineItem.Machine.InfinityCapacity && MachineItem.Machine.RunTime == 0)
                            {
                                // The work lasts from now until the return arrival of the next
                                // departure.
                                ScheduleDataModel.ISubcontractorLogistic tmpSL = BaseUtility.NextDepartureSubContractorLogisticAfterTime(MachineItem.Machine, tmpBaseTime);
                                ScheduleDataModel.ISubcontractorLogisticList tmpSLList = tmpSL.ReverseSubcontractorLogisticList;
                                if (tmpSLList.SubcontractorLogisticCount > 0)
                                {
                                    ScheduleDataModel.ISubcontractorLogistic tmpSL1 = tmpSLList.GetSubcontractorLogistic(0);
                                    DateTime tmpArrivalTime = BaseUtility.GetDateFromSubContractorLogisticAfterTime(tmpSL1, tmpBaseTime);
                                    List<AvailableTimeClass> tmpAvailableTimeItems = IntersectAvailableTimeOfMachineAndProdResourcesForSubContractorWithEndTime(ref tmpBaseTime, tmpArrivalTime, producibleQuantity, ScheduleDataModel.TScheduleInfoType.sitSchedule);
                                    if (tmpAvailableTimeItems != null)
                                    {
                                        // Books lots against the chunk and marks fully used ones.
                                        FindUsedCandidateJobUsages(activeJobOperation, preReqNearestCanjobUsageItemListDic, producibleQuantity, UsedCandidateJobList, tmpAvailableTimeItems);
                                        tmprProductionOperationQuantity -= producibleQuantity;
                                        globalAvailableTimeItems.AddRange(tmpAvailableTimeItems);
                                        try
                                        {
                                            // Next chunk starts at the next machine window after
                                            // the current base time.
                                            tmpAvailableTime = atl1.GetNextAvailableTimeAfterTime(tmpBaseTime);
                                        }
                                        catch (Exception ex)
                                        {
                                            throw new BaseAlgorithmException(activeJobOperationMachine.MachineInfo.Code + " makinesi için " + tmpBaseTime.ToString() + " zamanından sonraki uygun zamanın bulunması işleminde hata", "FindCandidateJobUsageAndAvailableTimesForInfinitySubcontractor", ex);
                                        }
                                        if (tmpAvailableTime != null)
                                        {
                                            tmpBaseTime = tmpAvailableTime.StartTime;
                                        }
                                        else
                                            throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindCandidateJobUsageAndAvailableTimesForInfinitySubcontractor");
                                    }
                                    else
                                        throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindCandidateJobUsageAndAvailableTimesForInfinitySubcontractor");
                                }
                                else
                                    throw new BaseAlgorithmException(MachineItem.Machine.MachineInfo.Code + " makinesinin fason lojistik planında gidişe ait dönüş bulunamadı", "FindCandidateJobUsageAndAvailableTimesForInfinitySubcontractor");
                            }
                            else
                            {
                                double tmpRunTimeAsMilliSecond = Utils.GetJobOperationRunTimeForQuantityAsMilliSeconds(job, activeJobOperation, activeJobOperationMachine, product, producibleQuantity);
                                if (Utils.CompareValue(tmpRunTimeAsMilliSecond, 0, Utils.cnsCompareEpsilonValue) == 1)
                                {
                                    List<AvailableTimeClass> tmpAvailableTimeItems = IntersectAvailableTimeOfMachineAndProdResourcesForSubContractorWithRunTime(tmpRunTimeAsMilliSecond, producibleQuantity, ref tmpBaseTime, ScheduleDataModel.TScheduleInfoType.sitSchedule);
                                    if (tmpAvailableTimeItems != null)
                                    {
                                        FindUsedCandidateJobUsages(activeJobOperation, preReqNearestCanjobUsageItemListDic, producibleQuantity, UsedCandidateJobList, tmpAvailableTimeItems);
                                        tmprProductionOperationQuantity -= producibleQuantity;
                                        globalAvailableTimeItems.AddRange(tmpAvailableTimeItems);
                                        try
                                        {
                                            tmpAvailableTime = atl1.GetNextAvailableTimeAfterTime(tmpBaseTime);
                                        }
                                        catch (Exception ex)
                                        {
                                            throw new BaseAlgorithmException(activeJobOperationMachine.MachineInfo.Code + " makinesi için " + tmpBaseTime.ToString() + " zamanından sonraki uygun zamanın bulunması işleminde hata", "FindCandidateJobUsageAndAvailableTimesForInfinitySubcontractor", ex);
                                        }
                                        if (tmpAvailableTime != null)
                                        {
                                            tmpBaseTime = tmpAvailableTime.StartTime;
                                        }
                                        else
                                            throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindCandidateJobUsageAndAvailableTimesForInfinitySubcontractor");
                                    }
                                    else
                                        throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindCandidateJobUsageAndAvailableTimesForInfinitySubcontractor");
                                }
                                else
                                {
                                    // A zero duration places the quantity without any window.
                                    tmprProductionOperationQuantity -= producibleQuantity;
                                }
                            }
                        }
                        // Clears temporary consumption marks; the usages remain only in the
                        // windows.
                        foreach (CandidateUsageClass tmpCjuItem in UsedCandidateJobList)
                        {
                            tmpCjuItem.Used = false;
                            tmpCjuItem.UsedQuantity = 0;
                        }
                        foreach (KeyValuePair<PreRequirementInfo, List<CandidateUsageClass>> tmpPrCjuItems in preReqNearestCanjobUsageItemListDic)
                        {
                            foreach (CandidateUsageClass tmpCjuItem in tmpPrCjuItems.Value)
                            {
                                if (tmpCjuItem.Used == false && tmpCjuItem.UsedQuantity > 0)
                                {
                                    tmpCjuItem.Used = false;
                                    tmpCjuItem.UsedQuantity = 0;
                                }
                            }
                        }
                        return globalAvailableTimeItems;
                    }
                    else
                        throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindCandidateJobUsageAndAvailableTimesForInfinitySubcontractor");
                }
                else
                    throw new BaseAlgorithmException(activeJobOperationMachine.MachineInfo.Code + " makinesinin uygun zamanlar listesinin bulunması işleminde hata", "FindCandidateJobUsageAndAvailableTimesForInfinitySubcontractor");
            }
            catch (Exception ex)
            {
                if (candidateUsage)
                    throw new BaseAlgorithmException("Operasyonun makineye yerleştirilmesi ve hangi aday ön ihtiyaçları kullanacağının bulunması işleminde hata", "FindCandidateJobUsageAndAvailableTimesForInfinitySubcontractor", ex);
                else
                    throw new BaseAlgorithmException("Operasyonun makineye yerleştirilmesi işleminde hata", "FindCandidateJobUsageAndAvailableTimesForInfinitySubcontractor", ex);
            }
        }

        private List<AvailableTimeClass> FindCandidateJobUsageAndAvailableTimesForManuelAssembly(bool candidateUsage, Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidaJobUsageDic_)
        {
            try
            {
                return FindCandidateJobUsageAndAvailableTimesForManuelAssemblyInner(candidateUsage, preReqCandidaJobUsageDic_, 0, null);
            }
            catch (Exception ex)
            {
                if (candidateUsage)
                    throw new BaseAlgorithmException("Operasyonun makineye yerleştirilmesi ve hangi aday ön ihtiyaçları kullanacağının bulunması işleminde hata", "FindCandidateJobUsageAndAvailableTimesForManuelAssembly", ex);
                else
                    throw new BaseAlgorithmException("Operasyonun makineye yerleştirilmesi işleminde hata", "FindCandidateJobUsageAndAvailableTimesForManuelAssembly", ex);
            }
        }

        /// <summary>
        /// Chooses a crew size (processor count) that meets the delivery date within available
        /// resources, places the job, and if it still ends after the day following delivery, moves
        /// the start bound and tries again. The recursion ends once the crew size stops growing.
        /// </summary>
        private List<AvailableTimeClass> FindCandidateJobUsageAndAvailableTimesForManuelAssemblyInner(bool candidateUsage, Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidaJobUsageDic_, double pOldMachineProcessorCount, List<AvailableTimeClass> pAvtList)
        {
            try
            {
                bool processorCountUpdated = false;
                if (!ManuelAssemblyProcessorCountFixed)
                {
                    double maxMachineProcessorCount = 1;
                    double avlMachineProcessorCount = 1;
                    AvailableTimeClass tmpAv = IntersectAvailableTimeOfMachineAndProdResources(MinStartTime, TScheduleInfoType.sitSchedule);
                    if (tmpAv != null)
                    {
                        // Crew size the current window allows: 6 max people at 50 % free gives 3,
                        // never below 1.
                        avlMachineProcessorCount = Math.Max(1, Math.Floor(MachineItem.Machine.MaxProdResourceCount * (tmpAv.Percentage / 100)));
                    }
                    // If the start already falls after the day following delivery, the maximum
                    // crew is allowed.
                    if (MinStartTime > Job.ProductionOrder.Clc_DeliveryDate.Date.AddDays(1))
                    {
                        maxMachineProcessorCount = MachineItem.Machine.MaxProdResourceCount;
                    }
                    else
                    {
                        double workingTimeLeft = MachineItem.GetTotalWorkingTimeBetweenDates(MinStartTime, Job.ProductionOrder.Clc_DeliveryDate.Date.AddDays(1));
                        if (workingTimeLeft > 0)
                            maxMachineProcessorCount = Math.Ceiling((RunTimeAsMilliSecond * MachineItem.Machine.ProcessorCount) / workingTimeLeft);
                        maxMachineProcessorCount = Math.Min(MachineItem.Machine.MaxProdResourceCount, maxMachineProcessorCount);
                    }
                    avlMachineProcessorCount = Math.Min(avlMachineProcessorCount, maxMachineProcessorCount);
                    foreach (ProdResourceClass tmpProdResItem in this.ProdResourceItems)
                    {
                        tmpProdResItem.ResetRequiredProdResourceCount();
                        double availableResourceCount = 0;
                        if (MinStartTime > Job.ProductionOrder.Clc_DeliveryDate.Date.AddDays(1))
                            availableResourceCount = tmpProdResItem.ProdResource.HowManyAvailableBetween(MinStartTime, ScheduleData.EndDate);
                        else
                            availableResourceCount = tmpProdResItem.ProdResource.HowManyAvailableBetween(MinStartTime, Job.ProductionOrder.Clc_DeliveryDate.Date.AddDays(1));
                        // Each resource can cap the crew: 2 units per person with 4 free allows 2
                        // people.
                        if (tmpProdResItem.RequiredProdResourceCount * avlMachineProcessorCount > availableResourceCount)
                        {
                            avlMachineProcessorCount = Math.Max(1, Math.Floor(availableResourceCount / tmpProdResItem.RequiredProdResourceCount));
                        }
                    }
                    // The new size is applied only when larger than the previous attempt, which
                    // lets the recursion stop.
                    if (avlMachineProcessorCount > pOldMachineProcessorCount)
                    {
                        MachineItem.Machine.ProcessorCount = avlMachineProcessorCount;
                        this.ManuelAssemblyProcessorCount = avlMachineProcessorCount;
                        foreach (ProdResourceClass tmpProdResItem in this.ProdResourceItems)
                        {
                            // Required units per resource scale with the crew size.
                            tmpProdResItem.SetRequiredProdResourceCount(tmpProdResItem.RequiredProdResourceCount * avlMachineProcessorCount, false);
                        }
                        CalculateRunTimeAsMilliSecond();
                        processorCountUpdated = true;
                    }
                    ManuelAssemblyProcessorCountFixed = true;
                }
                else
                {
                    MachineItem.Machine.ProcessorCount = ManuelAssemblyProcessorCount;
                    processorCountUpdated = true;
                }

                List<AvailableTimeClass> avtList = null;
                // A new search runs on the first call or when the crew size changed; otherwise the
                // previous result is final.
                if (pAvtList == null || processorCountUpdated)
                    avtList = FindCandidateJobUsageAndAvailableTimesForSingleMachine(candidateUsage, preReqCandidaJobUsageDic_);
                else
                    return pAvtList;

                if (avtList != null && avtList.Count > 0 && avtList.Last<AvailableTimeClass>().EndTime > Job.ProductionOrder.Clc_DeliveryDate.Date.AddDays(1))
                {
                    // The latest start that still ends at the current end becomes the new lower
                    // bound if it is later than MinStartTime.
                    DateTime newStartTime = CompressAvailableTimeAndFindNewStartTime(avtList);
                    if (newStartTime > MinStartTime)
                    {
                        MinStartTimeForPreRequirements.UpdateValue(newStartTime, false);
                        ManuelAssemblyProcessorCountFixed = false;
                        // Allows a new crew size and recurses with the current size as the size to
                        // beat.
                        return FindCandidateJobUsageAndAvailableTimesForManuelAssemblyInner(candidateUsage, preReqCandidaJobUsageDic_, MachineItem.Machine.ProcessorCount, avtList);
                    }
                    else
                        return avtList;
                }
                else
                    return avtList;
            }
            catch (Exception ex)
            {
                if (candidateUsage)
                    throw new BaseAlgorithmException("Operasyonun makineye yerleştirilmesi ve hangi aday ön ihtiyaçları kullanacağının bulunması işleminde hata", "FindCandidateJobUsageAndAvailableTimesForManuelAssemblyInner", ex);
                else
                    throw new BaseAlgorithmException("Operasyonun makineye yerleştirilmesi işleminde hata", "FindCandidateJobUsageAndAvailableTimesForManuelAssemblyInner", ex);
            }
        }

        /// <summary>
        /// Same batch loop as the oven version, for boiler machines; records the batch search wrote
        /// are removed at the end.
        /// </summary>
        private List<AvailableTimeClass> FindCandidateJobUsageAndAvailableTimesForBoilerMachine(bool candidateUsage, Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidaJobUsageDic_)
        {
            try
            {
                double setupTimeForNextJob, oldSetupTimeForNextJob;
                IOperation activeJobOperation = Operation;
                IMachine activeJobOperationMachine = MachineItem.Machine;
                DateTime tmpBaseTime = MinStartTime;
                List<AvailableTimeClass> globalAvailableTimeItems = new List<AvailableTimeClass>();
                List<CandidateUsageClass> UsedCandidateJobList = new List<CandidateUsageClass>();
                Dictionary<PreRequirementInfo, CandidateUsageClass> preReqNearestCanjobUsageItemDic = new Dictionary<PreRequirementInfo, CandidateUsageClass>();
                bool isItInScheduledJobFlag = false;
                bool forFirstTimeFlag = true;
                bool continueLoopFlag;
                IJobScheduleInfoList jobScheduleInfoList;
                do
                {
                    continueLoopFlag = false;
                    forFirstTimeFlag = true;
                    double tmprProductionOperationQuantity = ProductionOperationQuantity;
                    Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidaJobUsageDic = new Dictionary<PreRequirementInfo, List<CandidateUsageClass>>();
                    ClonePreReqCandidateJobUsageDic(preReqCandidaJobUsageDic, preReqCandidaJobUsageDic_);
                    while (Utils.CompareValue(tmprProductionOperationQuantity, 0, Utils.cnsCompareEpsilonValue) != 0)
                    {
                        if (forFirstTimeFlag)
                        {
                            AvailableTimeClass firstAvtValue = IntersectAvailableTimeOfMachineAndProdResources(tmpBaseTime, TScheduleInfoType.sitSetupTime);
                            if (firstAvtValue != null)
                            {
                                tmpBaseTime = firstAvtValue.StartTime;
                                double setupTimeAsMilliSeconds = CalculateSetupTimeAsMilliSeconds(false, TSetupTimeType.sttAttached, tmpBaseTime);
                                double detachSetupTimeAsMilliSeconds = 0;
                                //Hazırlık süresi işe bağlı değilse, makine üzerinde önceki hazırlık süreleri de göz önüne alınarak kullanılabilir zamanın hazırlık süreleri için de kullanılıp kullanılmadığı kontrolu yapılıyor
                                detachSetupTimeAsMilliSeconds = CalculateSetupTimeAsMilliSeconds(false, TSetupTimeType.sttDetached, tmpBaseTime);

                                if (detachSetupTimeAsMilliSeconds > 0)
                                {
                                    tmpBaseTime = FindNewStarTimeByDetachedSetup(tmpBaseTime, detachSetupTimeAsMilliSeconds, activeJobOperationMachine, ScheduleData.StartDate);
                                    setupTimeAsMilliSeconds += detachSetupTimeAsMilliSeconds;
                                }
                                if (setupTimeAsMilliSeconds > 0)
                                {
                                    isItInScheduledJobFlag = false;
                                    List<AvailableTimeClass> avtTmp = FindIntersectAvailableTimesOfRuntime(setupTimeAsMilliSeconds, 0, ref tmpBaseTime, forFirstTimeFlag, ref isItInScheduledJobFlag, TScheduleInfoType.sitSetupTime);
                                    if (!isItInScheduledJobFlag)
                                    {
                                        globalAvailableTimeItems.AddRange(avtTmp);
                                        if (globalAvailableTimeItems.Count > 0)
                                            tmpBaseTime = globalAvailableTimeItems.Last<AvailableTimeClass>().EndTime;
                                        forFirstTimeFlag = false;

                                    }
                                    else
                                    {
                                        continueLoopFlag = true;
                                        globalAvailableTimeItems.Clear();
                                        forFirstTimeFlag = true;
                                        break;
                                    }
                                }
                                this.SetupTimeAsMilliSecond = setupTimeAsMilliSeconds;
                            }
                            else
                                throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindCandidateJobUsageAndAvailableTimesForBoilerMachine");
                        }
                        for (int i = 0; i < preReqNearestCanjobUsageItemDic.Count; i++)
                        {
                            KeyValuePair<PreRequirementInfo, CandidateUsageClass> tmpCjuKey = preReqNearestCanjobUsageItemDic.ElementAt(i);
                            if (Utils.CompareValue(tmpCjuKey.Value.RemainingQuantity, 0, Utils.cnsCompareEpsilonValue) == 0)
                            {
                                preReqNearestCanjobUsageItemDic.Remove(tmpCjuKey.Key);
                                i--;
                            }
                        }
                        double producibleQuantity = 0;
                        if (candidateUsage)
                        {
                            producibleQuantity = GetProducibleQuantityOfLotValues(activeJobOperation, preReqCandidaJobUsageDic, ref tmpBaseTime, preReqNearestCanjobUsageItemDic);
                        }
                        else
                        {
                            producibleQuantity = ProductionOperationQuantity;
                        }

                        producibleQuantity = Math.Min(tmprProductionOperationQuantity, producibleQuantity);

                        double tmpRunTimeAsMilliSecond = CalculateRunTimeAsMilliSecond(1);
                        if (Utils.CompareValue(tmpRunTimeAsMilliSecond, 0, Utils.cnsCompareMillisecondsEpsilonValue) == 0)
                        {
                            if (Utils.CompareValue(producibleQuantity, 0, Utils.cnsCompareEpsilonValue) == 1)
                            {
                                tmpRunTimeAsMilliSecond = Utils.cnsCompareMillisecondsEpsilonValue + 1;
                            }
                            else
                            {
                                throw new BaseAlgorithmException("İş için planlanması gereken " + tmprProductionOperationQuantity.ToString() + " adet miktar olduğu halde " + producibleQuantity + " adetlik iş parçacığının işlem süresi 0 olarak hesaplanmıştır", "FindCandidateJobUsageAndAvailableTimesForBoilerMachine");
                            }
                        }
                        isItInScheduledJobFlag = false;
                        List<AvailableTimeClass> tmpAvailableTimeItems = FindIntersectAvailableTimesOfRuntime(tmpRunTimeAsMilliSecond, producibleQuantity, ref tmpBaseTime, forFirstTimeFlag, ref isItInScheduledJobFlag, TScheduleInfoType.sitSchedule);
                        if (!isItInScheduledJobFlag)
                        {
                            if (forFirstTimeFlag)
                                forFirstTimeFlag = false;
                            tmprProductionOperationQuantity -= producibleQuantity;
                            globalAvailableTimeItems.AddRange(tmpAvailableTimeItems);
                            AvailableTimeClass availableTimeForEnd = IntersectAvailableTimeOfMachineAndProdResources(tmpBaseTime, TScheduleInfoType.sitSchedule);
                            if (availableTimeForEnd != null)
                            {
                                tmpBaseTime = availableTimeForEnd.StartTime;
                                foreach (KeyValuePair<PreRequirementInfo, CandidateUsageClass> preReqNearestCanjobUsageItem in preReqNearestCanjobUsageItemDic)
                                {
                                    double preReqCandidaJobTotalQuantity = 0;
                                    double tmpWillBeUsedQuantity = HowManyCanProduced(activeJobOperation, preReqNearestCanjobUsageItem.Key, preReqNearestCanjobUsageItem.Value.RemainingQuantity);
                                    if (Utils.CompareValue(tmpWillBeUsedQuantity, 0, Utils.cnsCompareEpsilonValue) == 1)
                                        preReqCandidaJobTotalQuantity = preReqNearestCanjobUsageItem.Value.RemainingQuantity * producibleQuantity / tmpWillBeUsedQuantity;
                                    preReqNearestCanjobUsageItem.Value.UsedQuantity += preReqCandidaJobTotalQuantity;
                                    if (Utils.CompareValue(preReqNearestCanjobUsageItem.Value.RemainingQuantity, 0, Utils.cnsCompareEpsilonValue) == 0)
                                    {
                                        if (preReqCandidaJobUsageDic.Keys.Contains(preReqNearestCanjobUsageItem.Key))
                                            preReqCandidaJobUsageDic[preReqNearestCanjobUsageItem.Key].Remove(preReqNearestCanjobUsageItem.Value);
                                        preReqNearestCanjobUsageItem.Value.Used = true;
                                        UsedCandidateJobList.Add(preReqNearestCanjobUsageItem.Value);
                                    }
                                    CandidateUsageClass cjuTmp = preReqNearestCanjobUsageItem.Value;
                                    for (int i = 0; i < tmpAvailableTimeItems.Count; i++)
                                    {
                                        AvailableTimeClass avtItem = tmpAvailableTimeItems.ElementAt<AvailableTimeClass>(i);
                                        if (i == 0)
                                        {
                                            switch (cjuTmp.CandidateType)
                                            {
                                                case TCandidateType.ctJob:
                                                    BaseUtility.AddCandidateJobUsageToList(cjuTmp.CandidateJob, cjuTmp.CandidateJobOperation, cjuTmp.MachineCode, cjuTmp.UsingProcessorCount, cjuTmp.StartDate, cjuTmp.EndDate, preReqCandidaJobTotalQuantity, avtItem.usedCandidates);
                                                    break;
                                                case TCandidateType.ctInventoryOnHand:
                                                    BaseUtility.AddCandidateJobUsageToList(cjuTmp.UsedProduct, cjuTmp.StartDate, cjuTmp.EndDate, preReqCandidaJobTotalQuantity, avtItem.usedCandidates, cjuTmp.ReservedInventoryUsage);
                                                    break;
                                                case TCandidateType.ctDocument:
                                                    BaseUtility.AddCandidateJobUsageToList(cjuTmp.CandidateDocument, cjuTmp.StartDate, cjuTmp.EndDate, preReqCandidaJobTotalQuantity, avtItem.usedCandidates);
                                                    break;
                                            }
                                            avtItem.mainAvtItem = avtItem;
                                        }
                                        else
                                            avtItem.mainAvtItem = tmpAvailableTimeItems.ElementAt<AvailableTimeClass>(0);
                                    }
                                }
                            }
                            else
                                throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindCandidateJobUsageAndAvailableTimesForBoilerMachine");
                        }
                        else
                        {
                            tmprProductionOperationQuantity = ProductionOperationQuantity;
                            ResetCandidateJobUsageAndClearAvailableTimeItems(globalAvailableTimeItems, UsedCandidateJobList, preReqNearestCanjobUsageItemDic, ref forFirstTimeFlag, preReqCandidaJobUsageDic, preReqCandidaJobUsageDic_);
                        }
                    }
                    setupTimeForNextJob = 0;
                    oldSetupTimeForNextJob = 0;
                    if (!continueLoopFlag)
                    {
                        if (globalAvailableTimeItems.Count > 0)
                        {
                            IOperation tmpOperationAfter = activeJobOperationMachine.OperationAfterTime(globalAvailableTimeItems.Last<AvailableTimeClass>().EndTime);
                            if (tmpOperationAfter != null)
                            {
                                oldSetupTimeForNextJob = Utils.ConvertTimeToMilliSecond(tmpOperationAfter.SetupTimeAsSecond, TTimeUnit.tuSecond);
                                setupTimeForNextJob = CalculateSetupTimeAsMilliSeconds(true, TSetupTimeType.sttAttached, globalAvailableTimeItems.Last<AvailableTimeClass>().EndTime);
                                if (setupTimeForNextJob > oldSetupTimeForNextJob)
                                {
                                    continueLoopFlag = true;
                                    ResetCandidateJobUsageAndClearAvailableTimeItems(globalAvailableTimeItems, UsedCandidateJobList, preReqNearestCanjobUsageItemDic, ref forFirstTimeFlag, preReqCandidaJobUsageDic, preReqCandidaJobUsageDic_);
                                }
                            }
                            nextOperationOnMachine = tmpOperationAfter;
                        }
                    }
                } while (continueLoopFlag);
                this.setupTimeForNextOperationAsMilliSecond = setupTimeForNextJob;
                this.oldSetupTimeForNextOperationAsMilliSecond = oldSetupTimeForNextJob;
                foreach (CandidateUsageClass tmpCjuItem in UsedCandidateJobList)
                {
                    tmpCjuItem.Used = false;
                    tmpCjuItem.UsedQuantity = 0;
                }
                foreach (KeyValuePair<PreRequirementInfo, CandidateUsageClass> tmpCjuItem in preReqNearestCanjobUsageItemDic)
                {
                    CandidateUsageClass cjuItem = tmpCjuItem.Value;
                    if (cjuItem.Used == false && Utils.CompareValue(cjuItem.UsedQuantity, 0, Utils.cnsCompareEpsilonValue) == 1)
                    {
                        cjuItem.Used = false;
                        cjuItem.UsedQuantity = 0;
                    }
                }
                //boilere yerlesirken kendine is parcalarini planlama dongusu sokulan operasyonun operasyoninin planlanmasi sirasinda yerlestirilen ilk is parcasi yok edilir
                jobScheduleInfoList = Operation.ScheduleInfoList;
                for (int i = jobScheduleInfoList.JobScheduleInfoCount - 1; i >= 0; i--)
                {
                    IJobScheduleInfo tmpJsi = jobScheduleInfoList.GetScheduleInfo(i);
                    if (tmpJsi.MachineCode == activeJobOperationMachine.Code)
                    {
                        Operation.ScheduleInfoList.RemoveScheduleInfoAt(i);
                    }
                }
                return globalAvailableTimeItems;
            }
            catch (Exception ex)
            {
                if (candidateUsage)
                    throw new BaseAlgorithmException("Operasyonun makineye yerleştirilmesi ve hangi aday ön ihtiyaçları kullanacağının bulunması işleminde hata", "FindCandidateJobUsageAndAvailableTimesForBoilerMachine", ex);
                else
                    throw new BaseAlgorithmException("Operasyonun makineye yerleştirilmesi işleminde hata", "FindCandidateJobUsageAndAvailableTimesForBoilerMachine", ex);
            }
        }

        /// <summary>
        /// For each prerequirement walks the ready lots from the end of the list backwards, using
        /// whole lots until the chunk is covered and only part of the last one. Example: need 50
        /// with lots supplying 30 and 40 uses the first whole and half of the second.
        /// </summary>
        private void FindUsedCandidateJobUsages(ScheduleDataModel.IOperation activeJobOperation, Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqNearestCanjobUsageItemListDic,
            double ProducibleQuantity, List<CandidateUsageClass> UsedCandidateJobList, List<AvailableTimeClass> AvailableTimeItemsTmp)
        {
            try
            {
                foreach (KeyValuePair<PreRequirementInfo, List<CandidateUsageClass>> preReqNearestCanjobUsageItemList in preReqNearestCanjobUsageItemListDic)
                {
                    double preReqCandidaJobTotalQuantity = 0;
                    double tmpWillBeUsedQuantity = 0;
                    List<CandidateUsageClass> CandidateUsageItemList = preReqNearestCanjobUsageItemList.Value;
                    for (int i = CandidateUsageItemList.Count - 1; i >= 0; i--)
                    {
                        tmpWillBeUsedQuantity = 0;
                        CandidateUsageClass tmpCandidateUsageItem = CandidateUsageItemList[i];
                        double producibleFromCandidate = HowManyCanProduced(activeJobOperation, preReqNearestCanjobUsageItemList.Key, tmpCandidateUsageItem.RemainingQuantity);
                        // An exact fit uses the whole lot and stops.
                        if (Utils.CompareValue(preReqCandidaJobTotalQuantity + producibleFromCandidate, ProducibleQuantity, Utils.cnsCompareEpsilonValue) == 0)
                        {
                            tmpWillBeUsedQuantity = tmpCandidateUsageItem.RemainingQuantity;
                            tmpCandidateUsageItem.UsedQuantity += tmpCandidateUsageItem.RemainingQuantity;
                            tmpCandidateUsageItem.Used = true;
                            UsedCandidateJobList.Add(tmpCandidateUsageItem);
                            AddCandidateJobUsageToListAndFindMainAvtItem(AvailableTimeItemsTmp, tmpCandidateUsageItem, tmpWillBeUsedQuantity);
                            break;
                        }
                        else if (Utils.CompareValue(preReqCandidaJobTotalQuantity + producibleFromCandidate, ProducibleQuantity, Utils.cnsCompareEpsilonValue) == 1)
                        {
                            if (Utils.CompareValue(producibleFromCandidate, 0, Utils.cnsCompareEpsilonValue) == 1)
                            {
                                // The overshooting lot is used in proportion to what is still
                                // needed; it is not marked Used, so its rest stays available.
                                tmpWillBeUsedQuantity = (tmpCandidateUsageItem.RemainingQuantity * (ProducibleQuantity - preReqCandidaJobTotalQuantity)) / producibleFromCandidate;
                                tmpCandidateUsageItem.UsedQuantity += tmpWillBeUsedQuantity;
                                AddCandidateJobUsageToListAndFindMainAvtItem(AvailableTimeItemsTmp, tmpCandidateUsageItem, tmpWillBeUsedQuantity);
                            }
                            break;
                        }
                        tmpWillBeUsedQuantity = tmpCandidateUsageItem.RemainingQuantity;
                        preReqCandidaJobTotalQuantity += producibleFromCandidate;
                        tmpCandidateUsageItem.UsedQuantity += tmpCandidateUsageItem.RemainingQuantity;
                        tmpCandidateUsageItem.Used = true;
                        UsedCandidateJobList.Add(tmpCandidateUsageItem);
                        AddCandidateJobUsageToListAndFindMainAvtItem(AvailableTimeItemsTmp, tmpCandidateUsageItem, tmpWillBeUsedQuantity);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Çizelgelenecek operasyon ile ilgili ön ihtiyaçları karşılamak için aday işlerin hangi iş parçacıklarının kullanılacağının belirlenmesi işleminde hata", "FindUsedCandidateJobUsages", ex);
            }
        }

        /// <summary>
        /// Stores the usage on the first window and points later windows to it; an empty window
        /// list records nothing.
        /// </summary>
        private void AddCandidateJobUsageToListAndFindMainAvtItem(List<AvailableTimeClass> AvailableTimeItemsTmp, CandidateUsageClass cjuTmp, double tmpUsedQ)
        {
            for (int i = 0; i < AvailableTimeItemsTmp.Count; i++)
            {
                AvailableTimeClass avtItem = AvailableTimeItemsTmp.ElementAt<AvailableTimeClass>(i);
                if (i == 0)
                {
                    switch (cjuTmp.CandidateType)
                    {
                        case TCandidateType.ctJob:
                            BaseUtility.AddCandidateJobUsageToList(cjuTmp.CandidateJob, cjuTmp.CandidateJobOperation, cjuTmp.MachineCode, cjuTmp.UsingProcessorCount, cjuTmp.StartDate, cjuTmp.EndDate, tmpUsedQ, avtItem.usedCandidates);
                            break;
                        case TCandidateType.ctInventoryOnHand:
                            BaseUtility.AddCandidateJobUsageToList(cjuTmp.UsedProduct, cjuTmp.StartDate, cjuTmp.EndDate, tmpUsedQ, avtItem.usedCandidates, cjuTmp.ReservedInventoryUsage);
                            break;
                        case TCandidateType.ctDocument:
                            BaseUtility.AddCandidateJobUsageToList(cjuTmp.CandidateDocument, cjuTmp.StartDate, cjuTmp.EndDate, tmpUsedQ, avtItem.usedCandidates);
                            break;
                    }
                    avtItem.mainAvtItem = avtItem;
                }
                else
                    avtItem.mainAvtItem = AvailableTimeItemsTmp.ElementAt<AvailableTimeClass>(0);
            }
        }

        /// <summary>
        /// Gathers, for every prerequirement, all unused lots finished by BaseTime, and returns the
        /// smallest quantity any prerequirement can supply. A prerequirement with no finished lot
        /// moves BaseTime forward and restarts the gathering.
        /// </summary>
        private double GetProducibleQuantityOfLotValuesAndPrepareDic(ScheduleDataModel.IOperation activeJobOperation, ScheduleDataModel.IMachine activeJobOperationMachine,
            Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidaJobUsageDic, ref DateTime BaseTime,
             Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqNearestCanjobUsageItemListDic)
        {
            double producibleQuantity;
            try
            {
                preReqNearestCanjobUsageItemListDic.Clear();
                for (int i = 0; i < preReqCandidaJobUsageDic.Count; i++)
                {
                    PreRequirementInfo preReq = preReqCandidaJobUsageDic.Keys.ElementAt<PreRequirementInfo>(i);
                    List<CandidateUsageClass> preReqCandidaJobUsageList = preReqCandidaJobUsageDic.Values.ElementAt<List<CandidateUsageClass>>(i);
                    for (int j = 0; j < preReqCandidaJobUsageList.Count; j++)
                    {
                        CandidateUsageClass tmpCandidateUsageItem = preReqCandidaJobUsageList[j];
                        // A lot counts once it is finished by the time the machine would start.
                        if (tmpCandidateUsageItem.EndDate <= BaseTime)// end time <= machine time
                        {
                            if (tmpCandidateUsageItem.Used == false)
                            {
                                if (preReqNearestCanjobUsageItemListDic.ContainsKey(preReq))
                                {
                                    preReqNearestCanjobUsageItemListDic[preReq].Add(tmpCandidateUsageItem);
                                }
                                else
                                {
                                    List<CandidateUsageClass> tmpPreReqCandidaJobUsageList = new List<CandidateUsageClass>();
                                    tmpPreReqCandidaJobUsageList.Add(tmpCandidateUsageItem);
                                    preReqNearestCanjobUsageItemListDic.Add(preReq, tmpPreReqCandidaJobUsageList);
                                }
                            }
                        }
                        else
                        {
                            // Nothing of this prerequirement is ready yet; the base time moves one
                            // second, then to the next machine window start.
                            if (!preReqNearestCanjobUsageItemListDic.ContainsKey(preReq))
                            {
                                BaseTime = BaseTime.AddSeconds(1);
                                ScheduleDataModel.IAvailableTimeList atl1 = activeJobOperationMachine.AvailableTimes;
                                if (atl1 != null)
                                {
                                    ScheduleDataModel.IAvailableTime tmpAvailableTime = null;
                                    try
                                    {
                                        tmpAvailableTime = atl1.GetNextAvailableTimeAfterTime(BaseTime);
                                    }
                                    catch (Exception ex)
                                    {
                                        throw new BaseAlgorithmException(activeJobOperationMachine.MachineInfo.Code + " makinesi için " + BaseTime.ToString() + " zamanından sonraki uygun zamanın bulunması işleminde hata", "GetProducibleQuantityOfLotValuesAndPrepareDic", ex);
                                    }
                                    if (tmpAvailableTime != null)
                                        BaseTime = tmpAvailableTime.StartTime;
                                }
                                else
                                    throw new BaseAlgorithmException(activeJobOperationMachine.MachineInfo.Code + " makinesinin uygun zamanlar listesinin bulunması işleminde hata", "GetProducibleQuantityOfLotValuesAndPrepareDic");
                                preReqNearestCanjobUsageItemListDic.Clear();
                                // Restarts every prerequirement from the first, since the new time
                                // may make other lots ready.
                                i = -1;
                                break;
                            }
                        }
                    }
                }
                producibleQuantity = 0;
                // The scarcest prerequirement limits the chunk; with no entries the result is 0.
                if (preReqNearestCanjobUsageItemListDic.Count > 0)
                    producibleQuantity = preReqNearestCanjobUsageItemListDic.Min<KeyValuePair<PreRequirementInfo, List<CandidateUsageClass>>>(x => HowManyCanProduced(activeJobOperation, x.Key, x.Value.Sum<CandidateUsageClass>(y => y.RemainingQuantity)));
                return producibleQuantity;
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException(BaseTime.ToString() + " tarihinde çizelgelenebilecek işlerin hangi ön ihtiyaçlardan karşılanacağının bulunması sırasında hata", "GetProducibleQuantityOfLotValuesAndPrepareDic", ex);
            }
        }

        /// <summary>
        /// Keeps one nearest lot per prerequirement across chunks, picking a new one when missing,
        /// and returns the smallest quantity those lots allow; with no prerequirements it returns
        /// the cap of 1e8.
        /// </summary>
        private double GetProducibleQuantityOfLotValues(ScheduleDataModel.IOperation activeJobOperation, Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidaJobUsageDic,
             ref DateTime BaseTime, Dictionary<PreRequirementInfo, CandidateUsageClass> preReqNearestCanjobUsageItemDic)
        {
            try
            {
                double producibleQuantity = 1e+008;
                CandidateUsageClass tmpCandidateUsageItem2 = null;
                foreach (KeyValuePair<PreRequirementInfo, List<CandidateUsageClass>> keyValue in preReqCandidaJobUsageDic)
                {
                    CandidateUsageClass tmpCandidateUsageItem1;
                    if (preReqNearestCanjobUsageItemDic.ContainsKey(keyValue.Key))
                        tmpCandidateUsageItem1 = preReqNearestCanjobUsageItemDic[keyValue.Key];
                    else
                    {
                        if (keyValue.Value.Count > 0)
                        {
                            // May move BaseTime to the end of a lot that is not yet finished.
                            tmpCandidateUsageItem1 = GetNearestLotValue(keyValue.Value, ref BaseTime);
                            if (tmpCandidateUsageItem1 != null)
                                preReqNearestCanjobUsageItemDic.Add(keyValue.Key, tmpCandidateUsageItem1);
                            else
                                throw new BaseAlgorithmException("İşin '" + keyValue.Key.PreReq.Product.Code + "' önihtiyacını karşılayabileceği bir iş parçacığı bulunamdı", "GetProducibleQuantityOfLotValues");
                        }
                        else
                            throw new BaseAlgorithmException("İşin '" + keyValue.Key.PreReq.Product.Code + "' önihtiyacını karşılayabileceği iş parçacıkları listesi boş olduğundan herhangi bir uygun parça bulunamdı", "GetProducibleQuantityOfLotValues");
                    }
                    double tmpQ = HowManyCanProduced(activeJobOperation, keyValue.Key, tmpCandidateUsageItem1.RemainingQuantity);
                    if (Utils.CompareValue(producibleQuantity, tmpQ, Utils.cnsCompareEpsilonValue) == 1)
                    {
                        producibleQuantity = tmpQ;
                        tmpCandidateUsageItem2 = tmpCandidateUsageItem1;
                    }
                }
                return producibleQuantity;
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("İşin önihtiyaclarını karşılayabileceği en uygun iş parçacıklarının bulunması işleminde hata", "GetProducibleQuantityOfLotValues", ex);
            }
        }

        /// <summary>
        /// Job lots supply UnitPreRequirementQuantity units of output per unit of lot (10 × 2 =
        /// 20); stock and documents supply one for one.
        /// </summary>
        private double HowManyCanProduced(ScheduleDataModel.IOperation activeJobOperation, PreRequirementInfo preReq, double Quantity)
        {
            try
            {
                if (preReq.PreReqType == TPreReqType.prtJob)
                    return Quantity * preReq.PreReq.UnitPreRequirementQuantity;
                return Quantity;
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException(preReq.PreReq.Product.Code + " önihtiyacına ait iş parçacığı ile ne kadarlık bir üretim yapılabileceğinin hesaplanması sırasında hata", "HowManyCanProduced", ex);
            }
        }

        /// <summary>
        /// From the list sorted by end date, picks the latest unused lot already finished at
        /// BaseTime. If none is finished, it picks the next one and moves BaseTime to its end.
        /// Example: ends 08:00, 09:00, 11:00 at base 10:00 give the 09:00 lot; at base 07:00 the
        /// 08:00 lot, with BaseTime set to 08:00.
        /// </summary>
        private static CandidateUsageClass GetNearestLotValue(List<CandidateUsageClass> list, ref DateTime BaseTime)
        {
            CandidateUsageClass candidateUsageItem = null;
            bool forIntermediateParts = false;
            int binarySearchIndex = 0;
            binarySearchIndex = BinarySearch(list, BaseTime);
            for (int i = binarySearchIndex; i < list.Count; i++)
            {
                CandidateUsageClass tmpCandidateUsageItem = list[i];
                if (tmpCandidateUsageItem.Used == false)
                {
                    if (tmpCandidateUsageItem.EndDate <= BaseTime)// end time <= machine time
                    {
                        candidateUsageItem = tmpCandidateUsageItem;
                        forIntermediateParts = true;
                    }
                    else
                    {
                        // A later lot is only taken when no finished one was found first; either
                        // way the forward scan stops here.
                        if (forIntermediateParts == false)
                        {
                            candidateUsageItem = tmpCandidateUsageItem;
                            BaseTime = candidateUsageItem.EndDate;
                        }
                        break;
                    }
                }
            }
            if (candidateUsageItem == null)
            {
                // Nothing usable ahead of the search index, so the scan repeats towards the start
                // of the list.
                for (int i = binarySearchIndex; i >= 0; i--)
                {
                    CandidateUsageClass tmpCandidateUsageItem = list[i];
                    if (tmpCandidateUsageItem.Used == false)
                    {
                        if (tmpCandidateUsageItem.EndDate <= BaseTime)// end time <= machine time
                        {
                            candidateUsageItem = tmpCandidateUsageItem;
                            forIntermediateParts = true;
                        }
                        else
                        {
                            if (forIntermediateParts == false)
                            {
                                candidateUsageItem = tmpCandidateUsageItem;
                                BaseTime = candidateUsageItem.EndDate;
                            }
                            break;
                        }
                    }
                }
            }
            return candidateUsageItem;
        }

        /// <summary>
        /// Returns the index of a lot ending exactly at BaseTime, otherwise the last index ending
        /// before it, with a floor of 0; an empty list or a null entry gives 0. Example: ends
        /// 08:00, 09:00, 11:00 with base 10:00 give 1.
        /// </summary>
        private static int BinarySearch(List<CandidateUsageClass> list, DateTime BaseTime)
        {
            int left, right, middle, result = 0;
            DateTime endTime;
            CandidateUsageClass cju = null;
            result = 0;
            if (list.Count > 0)
            {
                left = -1;
                right = list.Count;
                while (left < right - 1)
                {
                    middle = (left + right) / 2;
                    if (middle > -1 && middle < list.Count)
                    {
                        cju = list[middle];
                        if (cju != null)
                        {
                            endTime = cju.EndDate;
                            if (BaseTime < endTime)
                                right = middle;
                            else if (BaseTime == endTime)
                            {
                                return middle;
                            }
                            else
                                left = middle;
                        }
                        else
                        {
                            result = 0;
                            break;
                        }
                        result = Math.Max(0, left);
                    }
                    else
                        result = 0;
                }
            }
            return result;
        }

        /// <summary>
        /// Updates the neighbours of a placement just removed: machine candidate lists,
        /// can-produce-together bounds, boiler batches, the machine's next free time, resource
        /// start bounds of other placements, and finally this placement's own prerequirement state.
        /// </summary>
        public void AfterUnSchedule(List<BaseMachine> MachineList)
        {
            try
            {
                if (this.Operation.IsScheduled)
                {
                    // The placement returns to the machine's candidate pool only while its
                    // operation still counts as scheduled.
                    this.AvailableMachine.OperationProdResourceMachineInfos.Add(this);
                }
                this.AvailableMachine.ScheduledOperationProdResourceMachineInfos.Remove(this);
                RestoreUpdatedminStartTimeForCanProducibleTogether();
                this.AvailableMachine.RemoveBoilerStartEndDatesList(this);
                // The machine is next free from the start of the first window after the freed
                // start.
                this.AvailableMachine.availableTime = this.AvailableMachine.AvailableTimeList.GetNextAvailableTimeAfterTime(ScheduledStartTime).StartTime;
                foreach (ProdResourceClass tmpProdResItem in this.ProdResourceItems)
                {
                    double availableQuantity = tmpProdResItem.ProdResource.HowManyAvailableBetween(ScheduledStartTime, CompletionTime);
                    // If the resources are free again in the freed span, every placement on any
                    // machine that needs them gets a new resource start bound at the next
                    // single-unit window.
                    if (availableQuantity >= tmpProdResItem.RequiredProdResourceCount)
                    {
                        ScheduleDataModel.IAvailableTimeList atl1 = tmpProdResItem.ProdResource.AvailableTimesForQuantity(1);
                        ScheduleDataModel.IAvailableTime at1 = atl1.GetNextAvailableTimeAfterTime(ScheduledStartTime);
                        string prodResCode = tmpProdResItem.ProdResourceCode;
                        foreach (BaseMachine tmpMachine in MachineList)
                        {
                            List<BaseOperationProdResourceMachineInfo> prIIList = tmpMachine.OperationProdResourceMachineInfos
                            .Where(x => x.ProdResourceItems.Exists(pr => pr.ProdResourceCode == prodResCode)).ToList();
                            foreach (BaseOperationProdResourceMachineInfo oprmi in prIIList)
                            {
                                oprmi.MinStartTimeForProdResourcesAvailablity.UpdateValue(at1.StartTime, true);
                            }
                        }
                    }
                }
                // Re-runs the prerequirement check in control mode with the after-unschedule flag,
                // so bounds can be lowered as well as raised.
                CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes(true, true);
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException(MachineItem.Machine.MachineInfo.Code + " makinesine yerleştirilmiş olan " + Job.ProductionOrder.Number + " numaralı işemrinin " + OperationItem.OperationItem.Code + " kodlu operasyonun makineden kaldırılması sonucu etkilediği makine, kaynak, ön ihtiyaçlar ile ilgili güncelleme işlemleri sırasında hata", "AfterUnSchedule", ex);
            }
        }

        /// <summary>
        /// Writes back the values saved before this placement changed them.
        /// </summary>
        private void RestoreUpdatedminStartTimeForCanProducibleTogether()
        {
            foreach (BaseOperationProdResourceMachineInfo tmpOpmri in UpdatedCanProducibleTogetherOprmiDic.Keys)
            {
                tmpOpmri.MinStartTimeForCanProducibleTogether.UpdateValue(UpdatedCanProducibleTogetherOprmiDic[tmpOpmri], true);
            }
        }

        /// <summary>
        /// Only the first saved value per placement is kept, so restoring returns it to its state
        /// before any change.
        /// </summary>
        internal void AddToUpdatedCanProducibleTogetherOprmiDic(BaseOperationProdResourceMachineInfo tmpOprmi, DateTime oldMinStarTimeForCanProducibleTogether)
        {
            if (!UpdatedCanProducibleTogetherOprmiDic.ContainsKey(tmpOprmi))
                UpdatedCanProducibleTogetherOprmiDic.Add(tmpOprmi, oldMinStarTimeForCanProducibleTogether);
        }

        internal void ClearCanProducibleTogetherOprmiDic()
        {
            UpdatedCanProducibleTogetherOprmiDic.Clear();
        }

        /// <summary>
        /// Checks that lifetime-limited resources can cover this quantity; employees and resources
        /// without lifetime always pass. Example: 0.2 per unit over 500 units needs 100, which
        /// fails against 80 left. A code that matches no attached resource passes.
        /// </summary>
        public bool CheckProdResourcesRemainingLifetimeEnoughToSchedule(string specifiedPrcCode = "")
        {
            if (specifiedPrcCode == "")
            {
                foreach (ProdResourceClass tmpPrcItem in ProdResourceItems)
                {
                    if (tmpPrcItem.ProdResource.ProductionResourceInfo.ProdResourceType != TProdResourceType.prtEmployee && tmpPrcItem.ProdResource.ProductionResourceInfo.HasLifetime)
                    {
                        double prcConsumption = tmpPrcItem.LifetimeConsumption * ProductionOperationQuantity;
                        if (tmpPrcItem.ProdResource.RemainingLifetime() < prcConsumption)
                            return false;
                    }
                }
            }
            else
            {
                ProdResourceClass tmpPrcItem = ProdResourceItems.FirstOrDefault<ProdResourceClass>(x => x.ProdResourceCode == specifiedPrcCode);
                if (tmpPrcItem != null && tmpPrcItem.ProdResource.ProductionResourceInfo.ProdResourceType != TProdResourceType.prtEmployee && tmpPrcItem.ProdResource.ProductionResourceInfo.HasLifetime)
                {
                    double prcConsumption = tmpPrcItem.LifetimeConsumption * ProductionOperationQuantity;
                    if (tmpPrcItem.ProdResource.RemainingLifetime() < prcConsumption)
                        return false;
                }
            }
            return true;
        }
    }
}
