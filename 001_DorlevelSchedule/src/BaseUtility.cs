/*
 * Builds the working data for a finite-capacity scheduling pass and keeps it up to date as
 * operations get scheduled. Static fields hold the run's settings, and ErrorList collects per-item
 * warnings. PrepareMachineList turns jobs into per-machine lists of operation-machine-resource
 * entries (oprmis) and gives each operation a due date. PrepareProdResourceList then indexes those
 * entries by resource code in Utils.prodResourceOprmiListHash, which every resource lifetime,
 * quantity and expiration helper here casts from. FindFirstAvailableMachine picks the earliest
 * machine with ready work, using a dictionary of passive machines and their next useful times.
 * AfterSchedule then spreads the effects of a scheduled operation to machines, prerequisites and
 * resources; the remaining members merge time slices and compute subcontractor logistic dates.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using ScheduleDataModel;

namespace Dorlevel.Schedule
{
    /// <summary>
    /// Mixes static helpers, which share process-wide state, with instance methods. The instance
    /// methods expose protected virtual hooks (YeniMachineOlustur,
    /// OrderListAndSelectFirstAvailableMachineCode, DoIt,
    /// FindCandidateJobUsageAndAvailableTimesAndPrepareProperties) so a derived scheduler can
    /// change how machines are made, how one is chosen and how candidate lists are filtered. Every
    /// static field is shared by all instances and callers, so settings written for one run stay in
    /// force for the next until they are overwritten.
    /// </summary>
    public class BaseUtility
    {

        public static bool IsemrindenOncelikOkunsun;
        public static bool SiparistenOncelikOkunsun;
        public static bool PlanKayitlarindanOncelikOkunsun;
        public static bool CheckMetarialRequirementPlan;
        /// <summary>
        /// Read by AfterSchedule: when true, a lifetime-limited resource that has run out is sent
        /// to maintenance if it is maintainable and under its maintenance count limit. Otherwise
        /// its unscheduled users are dropped.
        /// </summary>
        public static bool PlanMaintenanceOfOutOfLifetimeOfProdResource;

        /// <summary>
        /// Read and temporarily switched off by CacheSetuptimeControl;
        /// ResetSetuptimeControlFromCache writes the saved value back.
        /// </summary>
        public static bool SetuptimeControl;
        /// <summary>
        /// Holds the SetuptimeControl value saved by CacheSetuptimeControl. It holds one value
        /// only, so the save and restore calls must not nest.
        /// </summary>
        static bool tmpSetupTimeControl;

        /// <summary>
        /// Gates PrepareProdResourceList. When false, the resource hash is not filled by this
        /// class, and the resource helpers that cast entries out of it have nothing from this class
        /// to work on.
        /// </summary>
        public static bool ProdResourceControl;
        /// <summary>
        /// Read by canLotSizeControl and canLotSizeControlAuto. Only lvAuto lets
        /// GetQuantityToNextOperationAsQuUnit1 use its built-in quantity tiers.
        /// </summary>
        public static ELotValuePolicy LotValuePolicy;
        public static EProdResourcePolicy ProdResourcePolicy;
        public static EJobSplittingPolicy JobSplittingPolicy;
        public static bool InventoryOnhandControl;

        public static bool CheckPreReqQuantiy;

        /// <summary>
        /// Milliseconds in one second, for converting second-based durations to the millisecond
        /// values used throughout the scheduler.
        /// </summary>
        public static double MSecsPerSec = 1000;

        public static int floatingPointDecimal = 8;
        
        //Kayıt Noktası Aranacak Aralık
        public static int RangeDayCount = 365;
        //Sınır Tarih Aranacak Aralık
        public static int EndlessLoopDayRange = 30;

        public static double TimeToleranceAsMilliSeconds;

        public List<TAlgorithmSortType> AlgorithmSortTypeList;

        /// <summary>
        /// Backing field for ErrorList. It is created on first access and never cleared here, so
        /// warnings pile up across every call in the process until some caller empties the list.
        /// </summary>
        static List<BaseAlgorithmWarnings> fErrorList;
        /// <summary>
        /// Never returns null. The first read creates the list, and later reads return the same
        /// instance, so every method here appends to one shared list.
        /// </summary>
        public static List<BaseAlgorithmWarnings> ErrorList
        {
            get
            {
                if (fErrorList != null) return fErrorList;
                else
                {
                    fErrorList = new List<BaseAlgorithmWarnings>();
                    return fErrorList;
                }
            }
        }

        /// <summary>
        /// Records a usage that draws from a product, for example stock. This is the only overload
        /// that sets ReservedInventoryUsage; the others leave it at whatever CandidateUsageClass
        /// sets by default.
        /// </summary>
        public static void AddCandidateJobUsageToList(IProduct prod, DateTime startTimeOfPreq, DateTime endTimeOfPreq, double RequirementQuantity, List<CandidateUsageClass> candidateJobUsageList, bool pReservedInventoryUsage)
        {
            CandidateUsageClass candidateUsage = new CandidateUsageClass(prod);
            candidateUsage.StartDate = startTimeOfPreq;
            candidateUsage.EndDate = endTimeOfPreq;
            candidateUsage.Quantity = RequirementQuantity;
            candidateUsage.ReservedInventoryUsage = pReservedInventoryUsage;
            candidateJobUsageList.Add(candidateUsage);
        }

        /// <summary>
        /// Records a usage that draws from another job's operation on a named machine, including
        /// how many processors it occupies. The time window and quantity are stamped after
        /// construction, in the same way as the other overloads.
        /// </summary>
        public static void AddCandidateJobUsageToList(IJob pCandidateJob, IOperation JobOperation, string MachineCode, double pUsingProcessorCount, DateTime startTimeOfPreq, DateTime endTimeOfPreq, double RequirementQuantity, List<CandidateUsageClass> candidateJobUsageList)
        {
            CandidateUsageClass candidateUsage = new CandidateUsageClass(pCandidateJob, JobOperation, MachineCode, pUsingProcessorCount);
            candidateUsage.StartDate = startTimeOfPreq;
            candidateUsage.EndDate = endTimeOfPreq;
            candidateUsage.Quantity = RequirementQuantity;
            candidateJobUsageList.Add(candidateUsage);
        }

        /// <summary>
        /// Records a usage that draws from a candidate document. Apart from the constructor
        /// argument, it follows the same steps as the other two overloads: build, set start, end
        /// and quantity, then append to the caller's list.
        /// </summary>
        public static void AddCandidateJobUsageToList(ICandidateDocument iCandidateDocument, DateTime startTimeOfPreq, DateTime endTimeOfPreq, double RequirementQuantity, List<CandidateUsageClass> candidateJobUsageList)
        {
            CandidateUsageClass candidateUsage = new CandidateUsageClass(iCandidateDocument);
            candidateUsage.StartDate = startTimeOfPreq;
            candidateUsage.EndDate = endTimeOfPreq;
            candidateUsage.Quantity = RequirementQuantity;
            candidateJobUsageList.Add(candidateUsage);
        }

        /// <summary>
        /// Forwards to Utils.GetLotValueList, which returns when the operation's output becomes
        /// usable downstream. Any failure is rethrown as a BaseAlgorithmException naming the
        /// production order number and operation code, so upstream handlers can report which job
        /// failed.
        /// </summary>
        public static List<CandidateUsageClass> GetLotValueListUtility(IScheduleData ScheduleData, IJob activeJob, IOperation activeJobOperation, IProduct activeProduct, bool forPrevOpr, string productionOrderNumber)
        {
            try
            {
                return Utils.GetLotValueList(ScheduleData, activeJob, activeJobOperation, activeProduct, forPrevOpr, productionOrderNumber);
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException(activeJob.ProductionOrder.Number + " numaralı işemrinin " + activeJobOperation.Code + " kodlu operasyonunun birsonraki operasyona geçiş anlarının bulunması işleminde hata", "GetLotValueListUtility", e);
            }
        }

        /// <summary>
        /// Merges time slices in place, in the list the caller passes in; the rule depends on the
        /// machine type. Subcontractor and default machines compare only neighbouring entries, so
        /// two slices merge only if they sit next to each other in the list. Oven and boiler
        /// machines search the whole list for exact duplicates. Any exception is rethrown wrapped.
        /// </summary>
        public static void ReArrangeAvailableTimes(IMachine machine, List<AvailableTimeClass> bestAvailableTimeItems)
        {
            try
            {
                switch (machine.Type)
                {
                    case TMachineType.mtSubcontractor:
                        // A subcontractor with infinite capacity keeps its slices exactly as
                        // given. No merging is done for it.
                        if (machine.InfinityCapacity) break;
                        // Starts at 1 so that each slice is compared with the one before it. For a
                        // merge, both slices must have the same type and must touch (first end
                        // equals second start). The first slice's availability end must also equal
                        // its end, and the second slice's availability start must equal its start.
                        for (int i = 1; i < bestAvailableTimeItems.Count; i++)
                        {
                            AvailableTimeClass atc = bestAvailableTimeItems.ElementAt(i - 1);
                            AvailableTimeClass atcTmp = bestAvailableTimeItems.ElementAt(i);
                            if ((atc.ScheduleInfoType == atcTmp.ScheduleInfoType) &&
                            (DateTime.Compare(atc.EndTime, atcTmp.StartTime) == 0) &&
                            (DateTime.Compare(atc.EndDateForAvailability, atc.EndTime) == 0) &&
                           (DateTime.Compare(atcTmp.StartDateForAvailability, atcTmp.StartTime) == 0)
                           )
                            {
                                // Both slices used for availability, 08:00–10:00 and 10:00–12:00:
                                // the first becomes 08:00–12:00, and its availability end moves to
                                // the second slice's availability end.
                                if (atc.UseForAvailability)
                                {
                                    if (atcTmp.UseForAvailability)
                                    {
                                        atc.EndTime = atcTmp.EndTime;
                                        atc.EndDateForAvailability = atcTmp.EndDateForAvailability;
                                    }
                                    else
                                    {
                                        // Only the first slice counts for availability. Its
                                        // availability end is saved before EndTime is moved and
                                        // written back afterwards, so the merged slice stays
                                        // available only up to the first slice's old end, for
                                        // example 10:00, while covering until 12:00.
                                        DateTime dt = atc.EndDateForAvailability;
                                        atc.EndTime = atcTmp.EndTime;
                                        atc.EndDateForAvailability = dt;
                                    }
                                }
                                else
                                {
                                    // Only the second slice counts for availability. The merged
                                    // slice takes over the second slice's availability window and
                                    // becomes usable for availability, while keeping its own start
                                    // time.
                                    if (atcTmp.UseForAvailability)
                                    {
                                        atc.StartDateForAvailability = atcTmp.StartDateForAvailability;
                                        atc.UseForAvailability = true;
                                        atc.EndTime = atcTmp.EndTime;
                                        atc.EndDateForAvailability = atcTmp.EndDateForAvailability;
                                    }
                                }
                                // Quantities add up, and the absorbed slice's candidate usages are
                                // appended. Without them, the merged slice would lose track of
                                // which supplies it consumes.
                                atc.Quantity += atcTmp.Quantity;
                                bestAvailableTimeItems.RemoveAt(i);
                                // Stepping back one index makes the merged slice get compared with
                                // the new next slice. A run of three touching slices, for example
                                // 8–9, 9–10 and 10–11, therefore collapses into one slice, 8–11,
                                // in a single pass.
                                i--;
                                atc.usedCandidates.AddRange(atcTmp.usedCandidates);
                            }
                        }
                        break;

                    case ScheduleDataModel.TMachineType.mtOven:
                        // Duplicates must share the continued schedule info and type and have
                        // identical start and end times. Any such duplicate at an earlier position
                        // would already have absorbed this entry, so every match lies after index
                        // i, and removing matches does not shift the current index.
                        for (int i = 0; i < bestAvailableTimeItems.Count; i++)
                        {
                            AvailableTimeClass avtTmp = bestAvailableTimeItems.ElementAt(i);
                            List<AvailableTimeClass> repeatedItems =
                                bestAvailableTimeItems.Where(avt => avt != avtTmp && avt.ContinuedJobScheduleInfo == avtTmp.ContinuedJobScheduleInfo && avt.ScheduleInfoType == avtTmp.ScheduleInfoType && DateTime.Compare(avt.StartTime, avtTmp.StartTime) == 0 && DateTime.Compare(avt.EndTime, avtTmp.EndTime) == 0).ToList();

                            foreach (AvailableTimeClass itemToRemove in repeatedItems)
                            {
                                // Start and end are equal by the match condition, so copying
                                // EndTime changes nothing. Only the summed quantity matters: two
                                // identical oven batches of 40 and 60 become one entry of 100.
                                avtTmp.Quantity += itemToRemove.Quantity;
                                avtTmp.EndTime = itemToRemove.EndTime;
                                bestAvailableTimeItems.Remove(itemToRemove);
                            }
                        }
                        break;

                    case ScheduleDataModel.TMachineType.mtBoiler:
                        // The boiler branch uses the same duplicate-merging rule as the oven
                        // branch. Identical slices for the same continued job and type fold into
                        // the first one with their quantities added.
                        for (int i = 0; i < bestAvailableTimeItems.Count; i++)
                        {
                            AvailableTimeClass avtTmp = bestAvailableTimeItems.ElementAt(i);
                            List<AvailableTimeClass> repeatedItems =
                                bestAvailableTimeItems.Where(avt => avt != avtTmp && avt.ContinuedJobScheduleInfo == avtTmp.ContinuedJobScheduleInfo && avt.ScheduleInfoType == avtTmp.ScheduleInfoType && DateTime.Compare(avt.StartTime, avtTmp.StartTime) == 0 && DateTime.Compare(avt.EndTime, avtTmp.EndTime) == 0).ToList();

                            foreach (AvailableTimeClass itemToRemove in repeatedItems)
                            {
                                avtTmp.Quantity += itemToRemove.Quantity;
                                avtTmp.EndTime = itemToRemove.EndTime;
                                bestAvailableTimeItems.Remove(itemToRemove);
                            }
                        }
                        break;

                    default:
                        // For every other machine type, neighbours merge whenever their type
                        // matches and the first ends exactly where the second starts. Availability
                        // fields are not checked or adjusted here, unlike in the subcontractor
                        // branch.
                        for (int i = 1; i < bestAvailableTimeItems.Count; i++)
                        {
                            AvailableTimeClass atc = bestAvailableTimeItems.ElementAt(i - 1);
                            AvailableTimeClass atcTmp = bestAvailableTimeItems.ElementAt(i);
                            if ((atc.ScheduleInfoType == atcTmp.ScheduleInfoType) &&
                            (DateTime.Compare(atc.EndTime, atcTmp.StartTime) == 0))
                            {
                                atc.Quantity += atcTmp.Quantity;
                                atc.EndTime = atcTmp.EndTime;
                                bestAvailableTimeItems.RemoveAt(i);
                                // Stepping back keeps comparing the merged slice with its new
                                // neighbour, so any chain of touching same-type slices ends up as
                                // one entry with their summed quantity.
                                i--;
                                atc.usedCandidates.AddRange(atcTmp.usedCandidates);
                            }
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException("Yanyana planlanan iş parçacıklarının birleştirilmesi işleminde hata", "ReArrangeAvailableTimes", e);
            }
        }

        /// <summary>
        /// True for lvEnable or lvAuto, meaning the lot-size policy is on in either form; lvDisable
        /// and any other value give false.
        /// </summary>
        public static bool canLotSizeControl()
        {
            return LotValuePolicy == ELotValuePolicy.lvEnable || LotValuePolicy == ELotValuePolicy.lvAuto;
        }

        public static bool canLotSizeControlAuto()
        {
            return LotValuePolicy == ELotValuePolicy.lvAuto;
        }

        /// <summary>
        /// Matches the name without regard to case. Enum.Parse throws ArgumentException for an
        /// unknown name or when T is not an enum type, and this method does not catch it.
        /// </summary>
        public static T ParseEnum<T>(string value)
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }

        /// <summary>
        /// Maps each policy value to its display title. Any value not listed gets an empty string
        /// rather than an exception.
        /// </summary>
        public static string prepareLotValuePolicyTypeEnumTitle(ELotValuePolicy enumVal)
        {
            switch (enumVal)
            {
                case ELotValuePolicy.lvDisable:
                    return "Dikkate alınmasın";
                case ELotValuePolicy.lvEnable:
                    return "Dikkate alınsın";
                case ELotValuePolicy.lvAuto:
                    return "Dikkate alınsın ve miktar otomatik hesaplansın";
                default: return "";
            }
        }

        /// <summary>
        /// Display titles for the job-splitting policy; unlisted values give an empty string.
        /// </summary>
        public static string prepareJobSplittingPolicyTypeEnumTitle(EJobSplittingPolicy enumVal)
        {
            switch (enumVal)
            {
                case EJobSplittingPolicy.jsDisable:
                    return "İşemirlerini bölme";
                case EJobSplittingPolicy.jsSplittingAuto:
                    return "Otomatik dağıt";
                case EJobSplittingPolicy.jsSplittingToAllAlternative:
                    return "Tamamına dağıt";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Display titles for the production-resource policy, covering its four named members; any
        /// other value gives an empty string.
        /// </summary>
        public static string prepareProdResourcePolicyTypeEnumTitle(EProdResourcePolicy enumVal)
        {
            switch (enumVal)
            {
                case EProdResourcePolicy.H:
                    return "Kaynaklar dikkate alınmasın";
                case EProdResourcePolicy.E:
                    return "Operasyon-Kaynak eşleşmesi";
                case EProdResourcePolicy.prpMachineProdResourcePairs:
                    return "Makine-Kaynak eşleşmesi";
                case EProdResourcePolicy.prpMergedPairs:
                    return "Tüm eşleşmeler dikkate alınsın";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Automatic lot sizing applies only when the global policy is lvAuto and the machine's
        /// QuantityToNextOperation equals -1. Any other machine value means the configured quantity
        /// is used.
        /// </summary>
        public static bool GetAutoLotSizeCalculate(IMachine machine)
        {
            return canLotSizeControlAuto() && machine.QuantityToNextOperation == -1;
        }

        /// <summary>
        /// Returns how much of an operation must finish before it can pass on to the next
        /// operation, in the product's first unit.
        /// </summary>
        public static double GetQuantityToNextOperationAsQuUnit1(IJob activeJob, IOperation activeJobOperation, IMachine activeJobOperationMachine)
        {
            bool autoLotSizeCalculate = GetAutoLotSizeCalculate(activeJobOperationMachine);
            // With automatic sizing, the operation quantity picks a tier: 7 gives 1, 50 gives 10,
            // 250 and 5000 both give 100, 50000 gives 500, and anything from 100000 up gives 1000.
            // Every inner if has its own else, so the final else belongs to the outer test and
            // converts the machine's configured quantity and unit through
            // Utils.ConvertQuUnitToQuUnit1.
            if (autoLotSizeCalculate)
                if (activeJobOperation.OperationQuantity < 10) return 1;
                else if (activeJobOperation.OperationQuantity < 100) return 10;
                else if (activeJobOperation.OperationQuantity < 1000) return 100;
                else if (activeJobOperation.OperationQuantity < 10000) return 100;
                else if (activeJobOperation.OperationQuantity < 100000) return 500;
                else return 1000;
            else return Utils.ConvertQuUnitToQuUnit1(activeJob.Product, activeJobOperationMachine.QuantityToNextOperation, activeJobOperationMachine.QuantityToNextOperationUnit);
        }

        /// <summary>
        /// Saves the current SetuptimeControl and switches it off until
        /// ResetSetuptimeControlFromCache. Calling this twice without a reset would save false and
        /// lose the original setting.
        /// </summary>
        public static void CacheSetuptimeControl()
        {
            tmpSetupTimeControl = BaseUtility.SetuptimeControl;
            BaseUtility.SetuptimeControl = false;
        }

        /// <summary>
        /// Restores SetuptimeControl from the value saved by the last CacheSetuptimeControl. Called
        /// without a prior save, it writes the field's default, false.
        /// </summary>
        public static void ResetSetuptimeControlFromCache()
        {
            BaseUtility.SetuptimeControl = tmpSetupTimeControl;
        }

        /// <summary>
        /// Reads only the first value of the named option. Exactly "E" gives true and exactly "H"
        /// gives false, compared case-sensitively. A missing option, an empty or null value list, a
        /// null first value or any other text returns Default.
        /// </summary>
        public static bool GetOptionValueAsBoolean(IScheduleOptionList ScheduleOptionList, string OptionName, bool Default)
        {
            IScheduleOption option = ScheduleOptionList.GetScheduleOptionByName(OptionName);
            if (option != null)
            {
                IScheduleOptionValueList scheduleOptionValueList = option.ScheduleOptionValueList;
                if (scheduleOptionValueList != null && scheduleOptionValueList.ScheduleOptionValueCount > 0)
                {
                    IScheduleOptionValue scheduleOptionValue = option.ScheduleOptionValueList.GetScheduleOptionValue(0);
                    if (scheduleOptionValue != null)
                    {
                        if (scheduleOptionValue.Value == "E") return true;
                        else if (scheduleOptionValue.Value == "H") return false;
                        else return Default;
                    }
                    else
                        return Default;
                }
                else
                    return Default;
            }
            else
                return Default;
        }

        /// <summary>
        /// Returns the raw first value of the named option. Default is used only when the option,
        /// its value list or its first value is missing; an empty string is passed back as it is.
        /// </summary>
        public static string GetOptionValueAsString(IScheduleOptionList ScheduleOptionList, string OptionName, string Default)
        {
            IScheduleOption option = ScheduleOptionList.GetScheduleOptionByName(OptionName);
            if (option != null)
            {
                IScheduleOptionValueList scheduleOptionValueList = option.ScheduleOptionValueList;
                if (scheduleOptionValueList != null && scheduleOptionValueList.ScheduleOptionValueCount > 0)
                {
                    IScheduleOptionValue scheduleOptionValue = option.ScheduleOptionValueList.GetScheduleOptionValue(0);
                    if (scheduleOptionValue != null)
                        return scheduleOptionValue.Value;
                    else
                        return Default;
                }
                else
                    return Default;
            }
            else
                return Default;
        }

        /// <summary>
        /// Runs the prerequisite check separately over each machine's own oprmi list. Warnings
        /// raised for one machine remove entries only from that machine's list and from the
        /// machines that own them.
        /// </summary>
        public static void isPreRequirementDoneControl(List<BaseMachine> MachineList, bool controlAgain=false)
        {
            foreach (BaseMachine machine in MachineList)
            {
                isPreRequirementDoneControl(machine.OperationProdResourceMachineInfos, controlAgain);
            }
        }

        /// <summary>
        /// Decides for each oprmi whether its prerequisites are met, and sets its earliest start
        /// for prerequisites. Entries for the same operation on different machines share one
        /// result: the first is computed, and the rest copy it from OprmisSoFar. A
        /// BaseAlgorithmWarning removes the offending operation and restarts the whole pass; any
        /// other exception aborts.
        /// </summary>
        public static void isPreRequirementDoneControl(List<BaseOperationProdResourceMachineInfo> OperationProdResourceMachineInfos, bool controlAgain = false)
        {
            bool completed = false;
            while (!completed)
            {
                try
                {
                    List<BaseOperationProdResourceMachineInfo> OprmisSoFar = new List<BaseOperationProdResourceMachineInfo>();
                    foreach (BaseOperationProdResourceMachineInfo oprmi in OperationProdResourceMachineInfos)
                    {
                        // Entries already marked done are skipped unless controlAgain is set.
                        // AfterSchedule sets it when a consumed item has changed, which forces
                        // finished checks to be redone.
                        if (!oprmi.isPreRequirementDone || controlAgain)
                        {
                            // Looks for an entry for the same operation that was already computed
                            // in this pass. If one exists, this entry copies its result instead of
                            // repeating the costly prerequisite search.
                            BaseOperationProdResourceMachineInfo oprmiTmp = OprmisSoFar.FirstOrDefault(x => x.OperationItem == oprmi.OperationItem);
                            if (oprmiTmp != null)
                            {
                                oprmi.isPreRequirementDone = oprmiTmp.isPreRequirementDone;
                                oprmi.MinStartTimeForPreRequirements.UpdateValue(oprmiTmp.MinStartTime, false);
                            }
                            else
                            {
                                // Only the first entry of each operation runs the full check. It
                                // is then cached so later siblings in this pass can reuse its
                                // result.
                                oprmi.CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes(true, false);
                                OprmisSoFar.Add(oprmi);
                            }
                        }
                    }
                    // Reached only when the loop ends without a warning. A warning skips this
                    // line, so the while loop starts a fresh pass with an empty cache, and entries
                    // already marked done are not rechecked unless controlAgain is set.
                    completed = true;
                }
                catch (BaseAlgorithmWarnings e)
                {
                    // Removes every entry of the failing production order and operation from its
                    // machine's fixed and normal lists and from the list being checked. The
                    // removal happens after the foreach has been left, so no enumeration is
                    // disturbed, and removing an absent entry does nothing.
                    List<BaseOperationProdResourceMachineInfo> OperationsToRemove = OperationProdResourceMachineInfos.Where(x => x.Job.ProductionOrder.Number == e.ProdOrdeNumber && x.Operation.Code == e.OperationCode).ToList();
                    foreach (BaseOperationProdResourceMachineInfo oprmi in OperationsToRemove)
                    {
                        oprmi.AvailableMachine.FixOperationProdResourceMachineInfos.Remove(oprmi);
                        oprmi.AvailableMachine.OperationProdResourceMachineInfos.Remove(oprmi);
                        OperationProdResourceMachineInfos.Remove(oprmi);
                    }
                    BaseUtility.ErrorList.Add(e);
                }
                catch (Exception e)
                {
                    throw new BaseAlgorithmException("İşlerin ön ihtiyaçlarının karşılanıp karşılanmadığının kontrolu ve en erken başlayabileceği zamanın belirlenmesi işleminde hata", "isPreRequirementDoneControl", e);
                }
            }
        }

        /// <summary>
        /// Builds the machine list the scheduler works on and fills InlineMachineDic for flow-shop
        /// work centers. It then gives every unscheduled operation an OperationalDueDate derived
        /// from the job's delivery date. Failures are handled at three levels. A machine failure
        /// drops that machine's entries for the operation, and an operation failure drops the
        /// operation's entries from all machines. A job failure drops the job's entries and removes
        /// the job from JobList; each of these adds a warning. Only an unexpected error outside
        /// these levels aborts the whole call.
        /// </summary>
        public List<BaseMachine> PrepareMachineList(IScheduleData ScheduleData, Dictionary<string, Job> JobList, Dictionary<string, List<BaseMachine>> InlineMachineDic)
        {
            List<BaseMachine> MachineList = new List<BaseMachine>();
            List<Job> RemoveJobs = new List<Job>();

            try
            {
                // Walks JobList by index. Failed jobs are gathered in RemoveJobs and removed only
                // after the loop, so the dictionary is not changed while it is being walked.
                for (int i = 0; i < JobList.Values.Count; i++)
                {
                    Job job = JobList.Values.ElementAt(i);
                    if (job != null)
                    {
                        try
                        {
                            List<Operation> operationList = job.OperationList;
                            Operation operation = null;

                            double processTimesOfOperations = 0;
                            double processTimesOfOperationsAlternateMachines = 0;

                            // Starts from the day of the schedule start date. Already scheduled
                            // operations can raise this floor to their completion time, so the due
                            // dates of the remaining operations are spread from the later of the
                            // two.
                            DateTime minStartDateofScheduledOperations = ScheduleData.StartDate;
                            DateTime minStartDateofScheduledOperationsDate = minStartDateofScheduledOperations.Date;

                            for (int j = 0; j < operationList.Count; j++)
                            {
                                operation = operationList[j];
                                if (operation != null)
                                {
                                    try
                                    {
                                        // Only unscheduled operations get machine entries. A
                                        // scheduled operation contributes its completion time to
                                        // the floor instead.
                                        if (!operation.OperationItem.IsScheduled)
                                        {
                                            IMachineList macList = operation.OperationItem.MachineList;
                                            if (macList != null)
                                            {
                                                for (int k = 0; k < macList.MachineCount; k++)
                                                {
                                                    IMachine machine = macList.GetMachine(k);
                                                    if (machine != null)
                                                    {
                                                        try
                                                        {
                                                            bool inputNotMissingForFixed = false;
                                                            // A fixed operation accepts only its FixMachineCode.
                                                            // Every other machine in its list is skipped, so no
                                                            // entry is created for those machines.
                                                            if (operation.isFixed)
                                                            {
                                                                if (machine.Code == operation.FixMachineCode)
                                                                {
                                                                    inputNotMissingForFixed = true;
                                                                }
                                                                else
                                                                    inputNotMissingForFixed = false;
                                                            }
                                                            else inputNotMissingForFixed = true;

                                                            if (inputNotMissingForFixed)
                                                            {
                                                                IWorkCenter wrkCtr = machine.WorkCenter;
                                                                if (wrkCtr != null)
                                                                {
                                                                    // Flow-shop work centers are not handled as plain
                                                                    // machines. The first machine of the center goes
                                                                    // into MachineList and gets an empty
                                                                    // InlineMachineDic entry under its own code. Other
                                                                    // machines are handled according to the center's
                                                                    // FlowShopStartMachineCode.
                                                                    if (wrkCtr.FlowShopWorkCenter)
                                                                    {
                                                                        if (Utils.IsFirstMachineOfWorkCenter(machine, wrkCtr))
                                                                        {
                                                                            CreateOrFindMachineAndPrepareOprmiList(ScheduleData, MachineList, machine, job, operation);
                                                                            // If a later machine's FlowShopStartMachineCode, as
                                                                            // a string, equals this machine's code, that
                                                                            // machine's BaseMachine is added to the list stored
                                                                            // here, which links the follower machines to this
                                                                            // first machine.
                                                                            if (!InlineMachineDic.ContainsKey(machine.Code)) InlineMachineDic.Add(machine.Code, new List<BaseMachine>());
                                                                        }
                                                                        else
                                                                        {
                                                                            // With a start code of zero, the machine is
                                                                            // scheduled from MachineList, and the work center's
                                                                            // "I##" entry lists it. Entries of other codes are
                                                                            // kept, and any entry with the same code is
                                                                            // replaced, so each code appears once and the newest
                                                                            // entry comes last.
                                                                            if (wrkCtr.FlowShopStartMachineCode == 0)
                                                                            {
                                                                                CreateOrFindMachineAndPrepareOprmiList(ScheduleData, MachineList, machine, job, operation);
                                                                                if (InlineMachineDic.ContainsKey("I##" + wrkCtr.Code))
                                                                                {
                                                                                    List<BaseMachine> mch1 = MachineList.Where(x => x.code == machine.Code).ToList();
                                                                                    List<BaseMachine> mch2 = InlineMachineDic["I##" + wrkCtr.Code].Where(x => x.code != machine.Code).ToList();
                                                                                    mch2.AddRange(mch1);
                                                                                    InlineMachineDic["I##" + wrkCtr.Code] = mch2;
                                                                                }
                                                                                else
                                                                                {
                                                                                    List<BaseMachine> mch = MachineList.Where(x => x.code == machine.Code).ToList();
                                                                                    InlineMachineDic.Add("I##" + wrkCtr.Code, mch);
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                // With a nonzero start code, the BaseMachine is
                                                                                // created in the separate list stored under that
                                                                                // code in InlineMachineDic. It is kept out of the
                                                                                // returned MachineList.
                                                                                string startMachineCode = wrkCtr.FlowShopStartMachineCode.ToString();
                                                                                if (InlineMachineDic.ContainsKey(startMachineCode))
                                                                                {
                                                                                    List<BaseMachine> macListTmp = InlineMachineDic[startMachineCode];
                                                                                    CreateOrFindMachineAndPrepareOprmiList(ScheduleData, macListTmp, machine, job, operation);
                                                                                }
                                                                                else
                                                                                {
                                                                                    List<BaseMachine> macListTmp = new List<BaseMachine>();
                                                                                    CreateOrFindMachineAndPrepareOprmiList(ScheduleData, macListTmp, machine, job, operation);
                                                                                    InlineMachineDic.Add(startMachineCode, macListTmp);
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        CreateOrFindMachineAndPrepareOprmiList(ScheduleData, MachineList, machine, job, operation);
                                                                    }
                                                                }
                                                                else
                                                                    throw new BaseAlgorithmException(machine.MachineInfo.Code + " makinesinin istasyon bilgisine erişimde hata", "PrepareMachineList");
                                                            }
                                                        }
                                                        catch (Exception e)
                                                        {
                                                            // Drops only this machine's entries for the
                                                            // operation; other machines of the same operation
                                                            // keep theirs. The warning is logged under the order
                                                            // number and operation code.
                                                            RemoveOprmiItemsFromMachine(MachineList, machine.Code, operation);
                                                            BaseUtility.ErrorList.Add(new BaseAlgorithmWarnings(job.ProductionOrder.Number, operation.OperationItem.Code, job.ProductionOrder.Number + " numaralı işemrinin " + operation.OperationItem.Code + " kodlu operasyonuyla ilgili operasyon-makine-kaynak kartezyenlerinin oluşturulması ve  yapılabileceği makinelerin çizelgeleyebileği işler listesine eklenmesi işleminde hata", "PrepareMachineList", e));
                                                        }
                                                    }
                                                    else
                                                        throw new BaseAlgorithmException("macList.GetMachine(" + k.ToString() + ") nesnesine erişilemiyor", "PrepareMachineList");
                                                }

                                                // The first sibling stands for the operation's run
                                                // time. The total feeds the due-date spread below;
                                                // an operation that got no entries adds nothing.
                                                BaseOperationProdResourceMachineInfo oprmiTmp = operation.siblingOprmiList.FirstOrDefault();
                                                if (oprmiTmp != null)
                                                {
                                                    processTimesOfOperations += oprmiTmp.RunTimeAsMilliSecond;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // The floor rises to the latest completion time of the
                                            // job's scheduled operations. The comparison is
                                            // against a date at midnight, but the stored value
                                            // keeps its time of day.
                                            DateTime operationCompTime = operation.OperationItem.CompletionTime;
                                            if (DateTime.Compare(minStartDateofScheduledOperationsDate, operationCompTime) == -1)
                                            {
                                                minStartDateofScheduledOperationsDate = operationCompTime;
                                            }
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        RemoveOprmiItemsFromOperationOnMachines(MachineList, operation);
                                        BaseUtility.ErrorList.Add(new BaseAlgorithmWarnings(job.ProductionOrder.Number, operation.OperationItem.Code, job.ProductionOrder.Number + " numaralı işemrinin " + operation.OperationItem.Code + " kodlu operasyonuyla ilgili çizelgelenebileceği makinelerin testipi işleminde hata", "PrepareMachineList", e));
                                    }
                                }
                            }

                            // Here operation is the last entry of the job's list. Operations
                            // chained after it but outside this job's list still add their run
                            // time on their first listed machine, so the due dates leave room for
                            // them.
                            if (operation != null)
                            {
                                IOperation tmpOperation = operation.OperationItem.GetNextOperation();
                                while (tmpOperation != null)
                                {
                                    IMachine tmpMachine = tmpOperation.MachineList.GetMachine(0);
                                    if (tmpMachine != null)
                                    {
                                        processTimesOfOperationsAlternateMachines += Utils.GetJobOperationRunTimeForQuantityAsMilliSeconds(job.JobItem, tmpOperation, tmpMachine, job.Product, tmpOperation.OperationQuantity);
                                    }
                                    tmpOperation = tmpOperation.GetNextOperation();
                                }
                                processTimesOfOperations += processTimesOfOperationsAlternateMachines;
                            }

                            DateTime deliveryDate = job.JobItem.ProductionOrder.Clc_DeliveryDate;
                            deliveryDate = deliveryDate.Date;
                            // Time from the floor to the end of the delivery day. Floor Monday
                            // 00:00 and delivery Wednesday give Thursday 00:00 minus Monday 00:00,
                            // which is 72 hours. With 24 hours of run time, finalTime is 48 hours
                            // of slack.
                            double jobTimeAvailable = (deliveryDate.AddDays(1) - minStartDateofScheduledOperationsDate).TotalMilliseconds;
                            double finalTime = jobTimeAvailable - processTimesOfOperations;
                            if (finalTime > 0)
                            {
                                // Forward spread: each operation advances the clock by its run
                                // time plus a share of the slack in proportion to that run time.
                                // With runs of 8 h and 16 h, 24 h in total and 48 h of slack, the
                                // first becomes due Tuesday (8+16 h after Monday 00:00). The
                                // second becomes due Thursday (+16+32 h).
                                DateTime newStartDateTemp = minStartDateofScheduledOperationsDate;

                                //Shifting by process time
                                foreach (Operation op in job.OperationList)
                                {
                                    BaseOperationProdResourceMachineInfo oprmiTmp = op.siblingOprmiList.FirstOrDefault();
                                    if (oprmiTmp != null)
                                    {
                                        // If no run time was counted, the clock does not move, so
                                        // every operation gets the floor day as its due date.
                                        // Operations without siblings get no due date at all.
                                        if (processTimesOfOperations > 0) newStartDateTemp = newStartDateTemp.AddMilliseconds(oprmiTmp.RunTimeAsMilliSecond + (finalTime / processTimesOfOperations) * oprmiTmp.RunTimeAsMilliSecond);
                                        foreach (BaseOperationProdResourceMachineInfo oprmiInner in op.siblingOprmiList)
                                        {
                                            oprmiInner.OperationItem.OperationalDueDate = newStartDateTemp.Date;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Backward spread when there is no slack: the clock starts at the
                                // end of the delivery day minus the run time of the chained
                                // operations. It then walks the job's operations from last to
                                // first, giving each one the current day and moving back by its
                                // run time.
                                deliveryDate = job.ProductionOrder.Clc_DeliveryDate;
                                deliveryDate = deliveryDate.Date;
                                DateTime newStartDateTemp = deliveryDate.AddDays(1);
                                newStartDateTemp = newStartDateTemp.AddMilliseconds(-processTimesOfOperationsAlternateMachines);
                                for (int j = job.OperationList.Count - 1; j >= 0; j--)
                                {
                                    Operation op = job.OperationList.ElementAt(j);
                                    BaseOperationProdResourceMachineInfo oprmiTmp = op.siblingOprmiList.FirstOrDefault();
                                    if (oprmiTmp != null)
                                    {
                                        foreach (BaseOperationProdResourceMachineInfo oprmiInner in op.siblingOprmiList)
                                        {
                                            oprmiInner.OperationItem.OperationalDueDate = newStartDateTemp.Date;
                                        }
                                        // Steps back by this operation's run time and cuts to
                                        // midnight. From Thursday 00:00, a 16 h run gives
                                        // Wednesday 08:00 and then Wednesday, which becomes the
                                        // due day of the operation before it.
                                        deliveryDate = newStartDateTemp.AddMilliseconds(-oprmiTmp.RunTimeAsMilliSecond);
                                        newStartDateTemp = deliveryDate.Date;
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Any error while handling the job removes all of its entries from
                            // every machine, marks the job for removal from JobList and logs one
                            // warning for the whole order.
                            RemoveJobs.Add(job);
                            RemoveOprmiItemsFromJobOnMachines(MachineList, job);
                            BaseUtility.ErrorList.Add(new BaseAlgorithmWarnings(job.ProductionOrder.Number, job.ProductionOrder.Number + " numaralı işemri ve operasyonlarıyla ilgili operasyon-makine-kaynak kartezyenlerinin oluşturulması ve  yapılabileceği makinelerin çizelgeleyebileği işler listesine eklenmesi işleminde hata", "PrepareMachineList", e));
                        }
                    }
                }
                foreach (Job jobItem in RemoveJobs)
                {
                    JobList.Remove(jobItem.GetListKey());
                }
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException("Makine ve bu makineler üzerinde çizelgelenebilecek iş listelerinin oluşturulması işleminde hata", "PrepareMachineList", e);
            }
            return MachineList;
        }

        /// <summary>
        /// Keeps one BaseMachine per machine code within the given list. After adding the entries,
        /// it copies the new ones into operation.siblingOprmiList, which later steps use to find
        /// all alternatives of an operation.
        /// </summary>
        private void CreateOrFindMachineAndPrepareOprmiList(IScheduleData ScheduleData, List<BaseMachine> MachineList, IMachine machine, Job job, Operation operation)
        {
            BaseMachine baseMachine = MachineList.FirstOrDefault(p => p.code == machine.Code);

            if (baseMachine == null)
            {
                // A new machine comes from the overridable factory. Its entry list holds only what
                // was just added, so all of its entries become siblings.
                BaseMachine baseMachineTmp = YeniMachineOlustur(ScheduleData, machine);
                baseMachineTmp.AddOperationProdResourceMachineInfoList(job, operation, machine);
                MachineList.Add(baseMachineTmp);
                operation.siblingOprmiList.AddRange(baseMachineTmp.OperationProdResourceMachineInfos.ToList());
            }
            else
            {
                // An existing machine already holds other operations' entries, so only the entries
                // for this operation are copied into the sibling list.
                baseMachine.AddOperationProdResourceMachineInfoList(job, operation, machine);
                operation.siblingOprmiList.AddRange(baseMachine.OperationProdResourceMachineInfos.Where(x => x.OperationItem == operation).ToList());
            }
        }

        /// <summary>
        /// Removes the job's entries operation by operation from every machine, by calling
        /// RemoveOprmiItemsFromMachine once for each pair of machine and operation.
        /// </summary>
        public static void RemoveOprmiItemsFromJobOnMachines(List<BaseMachine> MachineList, Job job)
        {
            foreach (BaseMachine machineItem in MachineList)
            {
                foreach (Operation op in job.OperationList)
                {
                    RemoveOprmiItemsFromMachine(MachineList, machineItem.code, op);
                }
            }
        }

        /// <summary>
        /// Removes every entry of one operation from every machine in the list.
        /// </summary>
        public static void RemoveOprmiItemsFromOperationOnMachines(List<BaseMachine> MachineList, Operation operation)
        {
            foreach (BaseMachine machineItem in MachineList)
            {
                RemoveOprmiItemsFromMachine(MachineList, machineItem.code, operation);
            }
        }

        /// <summary>
        /// Removes the operation's entries from the machine's normal, fixed and scheduled lists. An
        /// unknown machine code leaves everything unchanged.
        /// </summary>
        public static void RemoveOprmiItemsFromMachine(List<BaseMachine> MachineList, string machineCode, Operation operation)
        {
            BaseMachine baseMachine = MachineList.FirstOrDefault(p => p.code == machineCode);
            if (baseMachine != null)
            {
                List<BaseOperationProdResourceMachineInfo> oprmis = baseMachine.OperationProdResourceMachineInfos.Where(x => x.OperationItem == operation).ToList();
                foreach (BaseOperationProdResourceMachineInfo oprmi in oprmis)
                {
                    baseMachine.OperationProdResourceMachineInfos.Remove(oprmi);
                    baseMachine.FixOperationProdResourceMachineInfos.Remove(oprmi);
                    baseMachine.ScheduledOperationProdResourceMachineInfos.Remove(oprmi);
                }
            }
        }

        /// <summary>
        /// Factory for machine objects, overridable so a derived scheduler can supply its own
        /// BaseMachine subtype.
        /// </summary>
        protected virtual BaseMachine YeniMachineOlustur(IScheduleData ScheduleData, IMachine machine)
        {
            return new BaseMachine(ScheduleData, machine);
        }

        /// <summary>
        /// Returns the machine that can start work soonest and fills
        /// OperationProdResourceMachineInfoList with its ready entries, or with every collected
        /// entry when selectMultiMachine is true. It returns null when no machine has work with met
        /// prerequisites. Machines found without startable work at their current time go into the
        /// passive dictionary with the next time they could start. Later passes release them again
        /// from that dictionary.
        /// </summary>
        public BaseMachine FindFirstAvailableMachine(List<BaseMachine> MachineList, Dictionary<BaseMachine, DateTime> PassiveMachineAndNewAvailabledatetimeDic, ref List<BaseOperationProdResourceMachineInfo> OperationProdResourceMachineInfoList, bool selectMultiMachine = false)
        {
            try
            {
                List<BaseMachine> firstAvailableMachineList = null;
                bool isActiveMachineExist = false;
                do
                {
                    // The output list is rebuilt on every pass, so it never keeps entries from a
                    // pass that found no active machine.
                    OperationProdResourceMachineInfoList.Clear();
                    if (!selectPreReqDoneAndNotInPassiveMachines(MachineList, PassiveMachineAndNewAvailabledatetimeDic, ref firstAvailableMachineList))
                    {
                        break;
                    }

                    // No non-passive machine with ready work exists, so passive machines are
                    // brought back. If passive ones exist, those with ready work and the earliest
                    // next time are released with that time. Otherwise each machine's
                    // availableTime is moved to its earliest ready entry and selection is tried
                    // again.
                    if (firstAvailableMachineList.Count == 0)
                    {
                        if (PassiveMachineAndNewAvailabledatetimeDic.Count > 0)
                        {
                            //Burada PassiveMachineAndNewAvailabledatetimeDic içine girmiş fakat operasyonu başlayacak iş henüz hazır olmayan makinelerden ön ihtiyaçı hazır işleri olanları
                            //listeye al. Hazır zamanlarını daha sonradan hesaplamak üzere(kaynaktan dolayı vs)
                            Dictionary<BaseMachine, DateTime> machinesWithPrereqDone = PassiveMachineAndNewAvailabledatetimeDic.Where(x => x.Key.OperationProdResourceMachineInfos.Exists(y => y.isPreRequirementDone)).ToDictionary(x => x.Key, x => x.Value);
                            // Keeps only the passive machines whose next time is the earliest of
                            // the group, so machines are released one time step at a time.
                            if (machinesWithPrereqDone.Values.Count > 0)
                            {
                                DateTime minAvtOfPassiveMachines = machinesWithPrereqDone.Values.Min(x => x); 
                                machinesWithPrereqDone = machinesWithPrereqDone.Where(x => x.Value == minAvtOfPassiveMachines).ToDictionary(x => x.Key, x => x.Value);
                            }
                            // Released machines leave the dictionary with their new availableTime.
                            // The candidate list stays empty in this pass, so the next loop turn
                            // picks them up through the normal selection.
                            if (machinesWithPrereqDone.Count > 0)
                            {
                                foreach (KeyValuePair<BaseMachine, DateTime> item in machinesWithPrereqDone)
                                {
                                    item.Key.availableTime = item.Value;
                                    PassiveMachineAndNewAvailabledatetimeDic.Remove(item.Key);
                                }
                            }
                            else break;
                        }
                        else
                        {
                            foreach (BaseMachine machine in MachineList)
                            {
                                // Moves each machine's availableTime forward to the earliest start
                                // among its ready entries. This lets machines whose current time
                                // has no startable work be considered at their real next time.
                                if (machine.OperationProdResourceMachineInfos.Exists(x => x.isPreRequirementDone))
                                    machine.availableTime = machine.OperationProdResourceMachineInfos.Where(x => x.isPreRequirementDone).Min(x => x.MinStartTime);
                            }
                            if (!selectPreReqDoneAndNotInPassiveMachines(MachineList, PassiveMachineAndNewAvailabledatetimeDic, ref firstAvailableMachineList))
                            {
                                break;
                            }
                            if (firstAvailableMachineList.Count == 0)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Every machine in the list shares this earliest time, so the first
                        // element stands for all of them.
                        DateTime firstAvailableMachineAvailableTime = firstAvailableMachineList.First().availableTime;
                        Dictionary<BaseMachine, DateTime> machinesWithPrereqDone = null;

                        // A passive machine with ready work and an earlier next time replaces the
                        // current candidates. All passive machines up to the active machines' time
                        // are released and become the only candidates.
                        if (PassiveMachineAndNewAvailabledatetimeDic.Any(m => m.Key.OperationProdResourceMachineInfos.Exists(x => x.isPreRequirementDone) && m.Value < firstAvailableMachineAvailableTime))
                        {
                            machinesWithPrereqDone = PassiveMachineAndNewAvailabledatetimeDic.Where(m => ( m.Key.OperationProdResourceMachineInfos.Exists(x => x.isPreRequirementDone) && m.Value <= firstAvailableMachineAvailableTime)).ToDictionary(x => x.Key, x => x.Value);
                            firstAvailableMachineList.Clear();
                            foreach (KeyValuePair<BaseMachine, DateTime> item in machinesWithPrereqDone)
                            {
                                item.Key.availableTime = item.Value;
                                PassiveMachineAndNewAvailabledatetimeDic.Remove(item.Key);
                            }
                            firstAvailableMachineList.AddRange(machinesWithPrereqDone.Keys);
                        }
                        else
                        {
                            // Otherwise only the passive machines whose next time equals the
                            // active time are released and added, so machines free at the same
                            // moment compete together.
                            machinesWithPrereqDone = PassiveMachineAndNewAvailabledatetimeDic.Where(m => (m.Key.OperationProdResourceMachineInfos.Exists(x => x.isPreRequirementDone) && m.Value == firstAvailableMachineAvailableTime)).ToDictionary(x => x.Key, x => x.Value);
                            if (machinesWithPrereqDone.Count > 0)
                            {
                                foreach (KeyValuePair<BaseMachine, DateTime> item in machinesWithPrereqDone)
                                {
                                    item.Key.availableTime = item.Value;
                                    PassiveMachineAndNewAvailabledatetimeDic.Remove(item.Key);
                                }
                                firstAvailableMachineList.AddRange(machinesWithPrereqDone.Keys);
                            }
                        }
                    }
                    // Every candidate machine has at least one ready entry, because each path that
                    // adds a machine checks for one, so Min always has input here.
                    foreach (BaseMachine firstAvailableMachine in firstAvailableMachineList)
                    {
                        try
                        {
                            DateTime minNextMachineAvailableTime = firstAvailableMachine.OperationProdResourceMachineInfos.Where(x => x.isPreRequirementDone).Min(x => x.MinStartTime);
                            // Keeps the ready entries that could start by the machine's current
                            // time.
                            List<BaseOperationProdResourceMachineInfo> list = firstAvailableMachine.OperationProdResourceMachineInfos.Where(x => x.isPreRequirementDone && x.MinStartTime <= firstAvailableMachine.availableTime).ToList();
                            int listCount = list.Count;
                            if (listCount > 0)
                            {
                                DateTime minDeliveryDate = list.Min(x => x.Job.ProductionOrder.Clc_DeliveryDate);
                                // Narrows the entries to delivery dates within RangeDayCount days
                                // of the earliest one. With the default 365, an entry due day 0
                                // keeps all entries due up to day 365, and later ones wait.
                                list = list.Where(x => x.Job.ProductionOrder.Clc_DeliveryDate <= minDeliveryDate.AddDays(RangeDayCount)).ToList();
                                // Hook for derived schedulers; the base version leaves the list
                                // unchanged.
                                FindCandidateJobUsageAndAvailableTimesAndPrepareProperties(ref list, firstAvailableMachine);
                                listCount = list.Count;
                                if (listCount > 0)
                                {
                                    isActiveMachineExist = true;
                                    OperationProdResourceMachineInfoList.AddRange(list);
                                }
                            }

                            // A machine with no startable entries becomes passive until its
                            // earliest ready start. The check by code keeps it from being added
                            // twice.
                            if (listCount == 0 && !PassiveMachineAndNewAvailabledatetimeDic.Keys.Any(x => x.code == firstAvailableMachine.code))
                            {
                                PassiveMachineAndNewAvailabledatetimeDic.Add(firstAvailableMachine, minNextMachineAvailableTime);
                            }
                        }
                        catch (Exception e)
                        {
                            throw new BaseAlgorithmException(firstAvailableMachine.SampleMachine.MachineInfo.Code + " makinesinin üzerindeki işlere en erken ne zaman başlayabileceğinin belirlenmesinde hata", "FindFirstAvailableMachine", e);
                        }
                    }
                }while (!isActiveMachineExist);

                BaseMachine selectedMachine = null;
                if (OperationProdResourceMachineInfoList.Count > 0)
                {
                    // The ordering hook picks one machine code among all collected entries. Unless
                    // several machines are wanted, the output list is cut down to that machine's
                    // entries.
                    string selectedMachineCode = OrderListAndSelectFirstAvailableMachineCode(OperationProdResourceMachineInfoList);
                    selectedMachine = firstAvailableMachineList.FirstOrDefault(x => x.code == selectedMachineCode);
                    if (!selectMultiMachine) OperationProdResourceMachineInfoList = OperationProdResourceMachineInfoList.Where(x => x.MachineItem.Machine.Code == selectedMachineCode).ToList();
                }
                return selectedMachine;
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException("Bir iş çizelgelemek için en erken uygun olacak makinenin bulunması işleminde hata", "FindFirstAvailableMachine", e);
            }
        }

        /// <summary>
        /// Replaces firstAvailableMachineList with the non-passive machines that have ready work
        /// and share the earliest availableTime. It returns false only when no machine in
        /// MachineList has any ready entry. When every such machine is passive, the list stays
        /// empty, and the passive machines at the earliest passive time get that time as their
        /// availableTime. They remain in the dictionary.
        /// </summary>
        private bool selectPreReqDoneAndNotInPassiveMachines(List<BaseMachine> MachineList, Dictionary<BaseMachine, DateTime> PassiveMachineAndNewAvailabledatetimeDic, ref List<BaseMachine> firstAvailableMachineList)
        {
            firstAvailableMachineList = new List<BaseMachine>();
            List<BaseMachine> activeMachines = MachineList.Where(m => m.OperationProdResourceMachineInfos.Exists(x => x.isPreRequirementDone)).ToList();

            if (activeMachines.Count > 0)
            {
                activeMachines = activeMachines.Where(m => !PassiveMachineAndNewAvailabledatetimeDic.Keys.Any(x => x.code == m.code)).ToList();
                if (activeMachines.Count > 0)
                {
                    DateTime firstAvtOfMachines = activeMachines.Min(x => x.availableTime);
                    firstAvailableMachineList = activeMachines.Where(m => DateTime.Compare(m.availableTime, firstAvtOfMachines) == 0).ToList();
                }
                else
                {
                    if (PassiveMachineAndNewAvailabledatetimeDic.Values.Count > 0)
                    {
                        DateTime firstAvtOfMachines = PassiveMachineAndNewAvailabledatetimeDic.Values.Min(x => x);
                        List<BaseMachine> machinesToChangeAVT = PassiveMachineAndNewAvailabledatetimeDic.Where(x => x.Key.OperationProdResourceMachineInfos.Exists(o => o.isPreRequirementDone) && DateTime.Compare(x.Value, firstAvtOfMachines) == 0).Select(x => x.Key).ToList();
                        foreach (BaseMachine machineItem in machinesToChangeAVT)
                        {
                            machineItem.availableTime = firstAvtOfMachines;
                        }
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Chooses by earliest delivery date and then by shortest setup time, and returns that
        /// entry's machine code. First throws on an empty list; callers here pass a non-empty one.
        /// </summary>
        protected virtual string OrderListAndSelectFirstAvailableMachineCode(List<BaseOperationProdResourceMachineInfo> OperationProdResourceMachineInfoList)
        {
            try
            {
                return OperationProdResourceMachineInfoList.OrderBy(x => x.Job.ProductionOrder.Clc_DeliveryDate).ThenBy(x => x.SetupTimeAsMilliSecond).First().MachineItem.Machine.Code;
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException("Aynı anda uygun olacak makineler arasından verilen kriterlere göre sıralama yapılıp en uygun olanının seçilmesi işleminde hata", "OrderListAndSelectFirstAvailableMachineCode", e);
            }
        }

        /// <summary>
        /// For ovens and boilers, adds up each entry's share of machine capacity and clears the
        /// list if the total stays below MinOccupancyRate. For any other machine type the total
        /// stays 0, so the list is cleared whenever MinOccupancyRate is above 0.
        /// </summary>
        protected virtual void DoIt(ref List<BaseOperationProdResourceMachineInfo> OperationProdResourceMachineInfoList, BaseMachine firstAvailableMachine)
        {
            double usage = 0;
            if (firstAvailableMachine.SampleMachine.Type == TMachineType.mtOven || firstAvailableMachine.SampleMachine.Type == TMachineType.mtBoiler)
            {
                usage = OperationProdResourceMachineInfoList.Sum(x => GetCapacityUsageOnOvenOrBoiler(x.ProductionOperationQuantity, firstAvailableMachine.SampleMachine, x.Job.Product));
            }
            if (usage < firstAvailableMachine.SampleMachine.MinOccupancyRate)
            {
                OperationProdResourceMachineInfoList.Clear();
            }
        }

        /// <summary>
        /// Share of one batch that this quantity fills: 300 units on a machine holding 1200 gives
        /// 0.25. A capacity of zero gives infinity or NaN through double division rather than an
        /// exception.
        /// </summary>
        private static double GetCapacityUsageOnOvenOrBoiler(double pProductionOperationQuantity, IMachine pMachine, IProduct pProduct)
        {
            return pProductionOperationQuantity / Utils.ConvertQuUnitToQuUnit1(pProduct, pMachine.ProductionQuantity, pMachine.ProductionQuantityUnit);
        }

        /// <summary>
        /// Empty in this class, so FindFirstAvailableMachine keeps every entry that passed the
        /// readiness, start-time and delivery-window filters.
        /// </summary>
        protected virtual void FindCandidateJobUsageAndAvailableTimesAndPrepareProperties(ref List<BaseOperationProdResourceMachineInfo> OperationProdResourceMachineInfoList, BaseMachine firstAvailableMachine)
        {
        }

        /// <summary>
        /// After prevOprmi is scheduled, brings the machines of the next operation forward to when
        /// prevOprmi's output becomes usable. That time is the end of the first lot returned by
        /// GetLotValueListUtility. The slot search skips past operations already scheduled on the
        /// machine. Passive machines are always taken out of the dictionary, even when their time
        /// is not changed. Non-passive machines in MachineList only get their availableTime moved.
        /// </summary>
        public static void CheckPassivemachineToActive(BaseOperationProdResourceMachineInfo prevOprmi, IOperation nextOperation, Dictionary<BaseMachine, DateTime> PassiveMachineAndNewAvailabledatetimeDic, List<BaseMachine> MachineList)
        {
            try
            {
                if (nextOperation != null)
                {
                    IMachineList prodOprMacList = nextOperation.MachineList;
                    for (int i = 0; i < prodOprMacList.MachineCount; i++)
                    {
                        IMachine machine = prodOprMacList.GetMachine(i);
                        if (machine != null)
                        {
                            if (PassiveMachineAndNewAvailabledatetimeDic.Any(x => x.Key.code == machine.Code))
                            {
                                Dictionary<BaseMachine, DateTime> machinePair = PassiveMachineAndNewAvailabledatetimeDic.Where(x => x.Key.code == machine.Code).ToDictionary(x => x.Key, x => x.Value);
                                if (machinePair.Count > 0)
                                {
                                    KeyValuePair<BaseMachine, DateTime> keyValuePair = machinePair.First();
                                    List<CandidateUsageClass> candidateJobUsageList = BaseUtility.GetLotValueListUtility(prevOprmi.ScheduleData, prevOprmi.Job.JobItem, prevOprmi.Operation, prevOprmi.Job.Product, false, prevOprmi.Job.ProductionOrder.Number);
                                    if (candidateJobUsageList != null && candidateJobUsageList.Count > 0)
                                    {
                                        DateTime availabilityTimeofPrereq = candidateJobUsageList.First().EndDate;
                                        // Only a machine whose next time lies after the output
                                        // time is moved earlier. If the output comes later, the
                                        // machine's time is left as it was.
                                        if (DateTime.Compare(keyValuePair.Value, availabilityTimeofPrereq) == 1)
                                        {
                                            IAvailableTime nextATD = null;
                                            try
                                            {
                                                nextATD = keyValuePair.Key.AvailableTimeList.GetNextAvailableTimeAfterTime(availabilityTimeofPrereq);
                                            }
                                            catch (Exception e)
                                            {
                                                throw new BaseAlgorithmException(keyValuePair.Key.SampleMachine.MachineInfo.Code + " makinesi için " + availabilityTimeofPrereq.ToString() + " zamanından sonraki uygun zamanın bulunması işleminde hata", "AfterSchedule", e);
                                            }

                                            if (nextATD != null)
                                            {
                                                IOperation opr = keyValuePair.Key.SampleMachine.OperationAfterTime(nextATD.StartTime);
                                                // While an already scheduled operation occupies the
                                                // slot found, jump to the first free slot after that
                                                // operation's last schedule info on this machine.
                                                // The loop stops at a truly free slot or when no
                                                // slot is left.
                                                while (opr != null && nextATD != null)
                                                {
                                                    IJobScheduleInfo iJobScheduleInfo = Utils.GetLastScheduleInfoOnMachine(opr.ScheduleInfoList, keyValuePair.Key.code, false);
                                                    if (iJobScheduleInfo != null)
                                                    {
                                                        nextATD = keyValuePair.Key.AvailableTimeList.GetNextAvailableTimeAfterTime(iJobScheduleInfo.EndDate);
                                                        if (nextATD != null)
                                                            opr = keyValuePair.Key.SampleMachine.OperationAfterTime(nextATD.StartTime);
                                                    }
                                                    else break;
                                                }
                                                // If the search ran out of slots, availableTime
                                                // keeps its old value.
                                                if (nextATD != null) keyValuePair.Key.availableTime = nextATD.StartTime;
                                            }
                                        }
                                    }
                                    // The machine is removed from the passive group even when its
                                    // time was not changed, so the next selection treats it as
                                    // active again.
                                    PassiveMachineAndNewAvailabledatetimeDic.Remove(keyValuePair.Key);
                                }
                            }
                            else
                            {
                                BaseMachine baseMachine = MachineList.FirstOrDefault(x => x.code == machine.Code);
                                if (baseMachine != null)
                                {
                                    // The non-passive branch looks up the output time in the same
                                    // way and moves the machine's availableTime earlier by the
                                    // same slot search. It does not touch the passive dictionary.
                                    List<CandidateUsageClass> candidateJobUsageList = BaseUtility.GetLotValueListUtility(prevOprmi.ScheduleData, prevOprmi.Job.JobItem, prevOprmi.Operation, prevOprmi.Job.Product, false, prevOprmi.Job.ProductionOrder.Number);
                                    if (candidateJobUsageList != null && candidateJobUsageList.Count > 0)
                                    {
                                        DateTime availabilityTimeofPrereq = candidateJobUsageList.First().EndDate;
                                        if (DateTime.Compare(baseMachine.availableTime, availabilityTimeofPrereq) == 1)
                                        {
                                            IAvailableTime nextATD = null;
                                            try
                                            {
                                                nextATD = baseMachine.AvailableTimeList.GetNextAvailableTimeAfterTime(availabilityTimeofPrereq);
                                            }
                                            catch (Exception e)
                                            {
                                                throw new BaseAlgorithmException(baseMachine.SampleMachine.MachineInfo.Code + " makinesi için " + availabilityTimeofPrereq.ToString() + " zamanından sonraki uygun zamanın bulunması işleminde hata", "AfterSchedule", e);
                                            }

                                            if (nextATD != null)
                                            {
                                                IOperation opr = baseMachine.SampleMachine.OperationAfterTime(nextATD.StartTime);
                                                while (opr != null && nextATD != null)
                                                {
                                                    IJobScheduleInfo iJobScheduleInfo = Utils.GetLastScheduleInfoOnMachine(opr.ScheduleInfoList, baseMachine.code, false);
                                                    if (iJobScheduleInfo != null)
                                                    {
                                                        nextATD = baseMachine.AvailableTimeList.GetNextAvailableTimeAfterTime(iJobScheduleInfo.EndDate);
                                                        if (nextATD != null)
                                                            opr = baseMachine.SampleMachine.OperationAfterTime(nextATD.StartTime);
                                                    }
                                                    else break;
                                                }
                                                if (nextATD != null) baseMachine.availableTime = nextATD.StartTime;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException("Uygun zamanı olmasına rağmen üzerinde yapılabilecek işlerin ön ihtiyaçları henüz karşılanmadığı için beklemede olan makinelerin tekrar kontrol edilmesi sırasında hata", "CheckPassivemachineToActive", e);
            }
        }

        /// <summary>
        /// Spreads the effects of scheduling SimultaneouslyProductJobOperationList on
        /// firstAvailableMachine. The steps are boiler dates and machine time, then prerequisites
        /// of the next operation, the parent jobs and the jobs sharing consumed items, then
        /// can-not-produce-together times, and finally resource lifetime, maintenance, remaining
        /// quantity and expiration. Every error is rethrown wrapped, naming the machine and the
        /// first entry when there is one.
        /// </summary>
        public static void AfterSchedule(Dictionary<string, Job> JobList, List<BaseMachine> MachineList, Dictionary<BaseMachine, DateTime> PassiveMachineAndNewAvailabledatetimeDic, BaseMachine firstAvailableMachine, List<BaseOperationProdResourceMachineInfo> SimultaneouslyProductJobOperationList, Hashtable preqProdOrderHt, Hashtable itemProdOrderHt, bool forScheduledandNotFinished)
        {
            try
            {
                foreach (BaseOperationProdResourceMachineInfo oprmi in SimultaneouslyProductJobOperationList)
                {
                    firstAvailableMachine.AddBoilerStartEndDatesList(oprmi);
                }

                // The machine's own availableTime is passed to its update method after the boiler
                // dates are added.
                firstAvailableMachine.UpdateMachineAvailableTimeAfterSchedule(firstAvailableMachine.availableTime);
                foreach (BaseOperationProdResourceMachineInfo oprmi in SimultaneouslyProductJobOperationList)
                {
                    // Prerequisite updates run only for operations that are now fully scheduled.
                    // forScheduledandNotFinished skips them but still runs the resource and
                    // can-not-produce-together steps below.
                    if (oprmi.Operation.IsScheduled && !forScheduledandNotFinished)
                    {
                        // A scheduled operation no longer needs its alternatives, so every sibling
                        // entry is removed from its machine. Passive machines left with no entries
                        // are then dropped from the passive dictionary.
                        foreach (BaseOperationProdResourceMachineInfo oprmiSibling in oprmi.OperationItem.siblingOprmiList)
                        {
                            oprmiSibling.AvailableMachine.OperationProdResourceMachineInfos.Remove(oprmiSibling);
                        }
                        List<BaseMachine> emptyBMs = PassiveMachineAndNewAvailabledatetimeDic.Keys.Where(x => x.OperationProdResourceMachineInfos.Count == 0).ToList();
                        foreach (BaseMachine machineItem in emptyBMs) PassiveMachineAndNewAvailabledatetimeDic.Remove(machineItem);
                        // After a job's last operation, the parent jobs that consume it may become
                        // ready. For any other operation, the next operation in the same job gets
                        // its machines brought forward and its siblings rechecked.
                        if (oprmi.isLastOprOnJobOperationList)
                        {
                            FindParentsAndCheckPreRequriments(JobList, oprmi, PassiveMachineAndNewAvailabledatetimeDic, MachineList);
                        }
                        else
                        {
                            Operation op = oprmi.Job.OperationList.FirstOrDefault(y => y.OperationItem == oprmi.Operation);
                            if (op != null)
                            {
                                int index_currentOpr = oprmi.Job.OperationList.IndexOf(op);
                                if (index_currentOpr > -1)
                                {
                                    if (index_currentOpr + 1 < oprmi.Job.OperationList.Count)
                                    {
                                        Operation opTmp = oprmi.Job.OperationList[index_currentOpr + 1];
                                        CheckPassivemachineToActive(oprmi, opTmp.OperationItem, PassiveMachineAndNewAvailabledatetimeDic, MachineList);
                                        isPreRequirementDoneControl(opTmp.siblingOprmiList);
                                    }
                                }
                            }
                        }
                        // Other jobs drawing from the same supplies are rechecked, because this
                        // operation's consumption may have changed what is left for them.
                        FindParentsOfSameChildsAndCheckPreRequriments(JobList, oprmi);
                        
                        // For each item code this operation used, every entry whose production
                        // order is listed for that item in itemProdOrderHt is rechecked.
                        // controlAgain forces the check even if the entry was already marked done.
                        foreach (string ScheduledItemCode in oprmi.OperationItem.UsedItemCodeAndRefCount.Keys)
                        {
                            foreach (BaseMachine mac in MachineList)
                            {
                                List<BaseOperationProdResourceMachineInfo> oprmis;
                                oprmis = mac.OperationProdResourceMachineInfos.Where(x => itemProdOrderHt.ContainsKey(ScheduledItemCode) && ((Hashtable)itemProdOrderHt[ScheduledItemCode]).ContainsKey(x.Job.ProductionOrder.Number)).ToList();
                                isPreRequirementDoneControl(oprmis, true);
                            }
                        }
                    }
                    // Runs for every entry in the batch, scheduled or not. It pushes back entries
                    // that cannot run alongside it.
                    UpdateCanNotProducedTogetherStartTime(MachineList, oprmi, firstAvailableMachine);
                    foreach (ProdResourceClass prodRes in oprmi.ProdResourceItems)
                    {
                        // Lifetime handling applies only to non-employee resources with a
                        // lifetime. They need attention when no lifetime is left or when no
                        // unscheduled user can be done in full with what remains.
                        if (prodRes.ProdResource.ProductionResourceInfo.ProdResourceType != TProdResourceType.prtEmployee && prodRes.ProdResource.ProductionResourceInfo.HasLifetime)
                        {
                            double currentRemainingLifetime = prodRes.ProdResource.RemainingLifetime();
                            if (currentRemainingLifetime == 0 || !KaynaginKalanOmruyleYuzdeyuzYapilabilecekIsVarmi(prodRes))
                            {
                                //Bakıma girebiliyorsa ve maksimum bakım sayısı dolmamışsa bakıma gönder
                                if (PlanMaintenanceOfOutOfLifetimeOfProdResource && prodRes.ProdResource.ProductionResourceInfo.Maintainable 
                                    && (prodRes.ProdResource.ProductionResourceInfo.MaxMaintenanceCount == 0 || prodRes.ProdResource.ProductionResourceInfo.MaxMaintenanceCount > prodRes.ProdResource.MaintenancePlanCount))
                                {
                                    // A maintenance plan starts at the completion time. Every
                                    // unscheduled user of the resource then gets the plan's end
                                    // time as its earliest resource start. A MaxMaintenanceCount
                                    // of 0 means no limit on the number of plans.
                                    DateTime bitisTarihi = prodRes.ProdResource.AddMaintenancePlan(oprmi.CompletionTime);
                                    UpdateOprmiMinStartTimeForProdResourcesLifetime(prodRes, bitisTarihi);
                                }
                                else
                                    RemoveOutOfLifetimeOprmis(prodRes.ProdResourceCode, MachineList);
                            }
                        }
                        //İlgili kaynağın kalan miktarını bul ve kaynağı kullanan diğer işlerin başlama zamanını güncelle
                        KaynaginKalanMiktariniBulVeUpdateMinStartTime(prodRes, oprmi.StartTime, oprmi.CompletionTime);
                        // Checked after the quantity update, because that update can push resource
                        // start times past the expiration date.
                        if (prodRes.ProdResource.ProductionResourceInfo.ProdResourceType != TProdResourceType.prtEmployee && prodRes.ProdResource.ProductionResourceInfo.HasLifetime)
                        {
                            CheckProductionResourceExpirationDate(prodRes.ProdResourceCode, MachineList);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (SimultaneouslyProductJobOperationList.Count > 0)
                {
                    BaseOperationProdResourceMachineInfo sample = SimultaneouslyProductJobOperationList.First();
                    throw new BaseAlgorithmException(firstAvailableMachine.SampleMachine.MachineInfo.Code + " makinesine çizelgelenen " + sample.Job.ProductionOrder.Number + " numaralı işemrinin " + sample.OperationItem.OperationItem.Code + " kodlu operasyonun çizelgeleme sonucu etkilediği makine, kaynak, ön ihtiyaçlar ile ilgili güncelleme işlemleri sırasında hata", "AfterSchedule", e);
                }
                else
                    throw new BaseAlgorithmException("İşin çizelgelenmesi sonucu etkilediği makine, kaynak, ön ihtiyaçlar ile ilgili güncelleme işlemleri sırasında hata", "AfterSchedule", e);
            }
        }

        /// <summary>
        /// Drops every unscheduled entry that needs the resource, both from the resource's own list
        /// and from every machine. Each dropped entry adds one warning per production order and
        /// operation, unless ErrorList already holds one for that pair.
        /// </summary>
        public static void RemoveOutOfLifetimeOprmis(string pProdResourceCode, List<BaseMachine> MachineList)
        {
            ProdResource prod = (ProdResource)Utils.prodResourceOprmiListHash[pProdResourceCode];
            List<BaseOperationProdResourceMachineInfo> outOfLifetimeOprmis = prod.OperationProdResourceMachineInfos.Where(x => x.ProdResourceItems.Exists(prx => prx.ProdResourceCode == pProdResourceCode) && !x.Operation.IsScheduled).ToList();
            foreach (BaseOperationProdResourceMachineInfo oprmiTmp in outOfLifetimeOprmis)
            {
                prod.OperationProdResourceMachineInfos.Remove(oprmiTmp);
            }
            foreach (BaseMachine machine in MachineList)
            {
                List<BaseOperationProdResourceMachineInfo> macOutOfLifetimeOprmis = machine.OperationProdResourceMachineInfos.Where(x => x.ProdResourceItems.Exists(prx => prx.ProdResourceCode == pProdResourceCode) && !x.Operation.IsScheduled).ToList();
                foreach (BaseOperationProdResourceMachineInfo oprmiTmp in macOutOfLifetimeOprmis)
                {
                    // Reads the resource name for the warning text before the entry is removed
                    // from the machine.
                    string prodResName = oprmiTmp.ProdResourceItems.FirstOrDefault(prx => prx.ProdResourceCode == pProdResourceCode).ProdResource.ProductionResourceInfo.Name;
                    machine.OperationProdResourceMachineInfos.Remove(oprmiTmp);
                    if (!ErrorList.Exists(x => x.ProdOrdeNumber == oprmiTmp.Job.ProductionOrder.Number && x.OperationCode == oprmiTmp.Operation.Code))
                        ErrorList.Add(new BaseAlgorithmWarnings(oprmiTmp.Job.ProductionOrder.Number, oprmiTmp.Operation.Code, prodResName + " kaynağının ömrü yetersiz", "DoExecuteAlgorithm", new BaseAlgorithmException(prodResName + " kaynağının ömrü yetersiz", "DoExecuteAlgorithm")));
                }
            }
        }

        /// <summary>
        /// Drops unscheduled entries whose earliest start, given resource availability, falls after
        /// the resource's expiration date. They are removed from the resource's list and every
        /// machine's list, with one warning per order and operation pair.
        /// </summary>
        public static void CheckProductionResourceExpirationDate(string pProdResourceCode, List<BaseMachine> MachineList)
        {
            ProdResource prod = (ProdResource)Utils.prodResourceOprmiListHash[pProdResourceCode];
            List<BaseOperationProdResourceMachineInfo> expiredOprmis = prod.OperationProdResourceMachineInfos.Where(x => x.ProdResourceItems.Exists(prx => prx.ProdResourceCode == pProdResourceCode) && !x.Operation.IsScheduled && x.MinStartTimeForProdResourcesAvailablity.value > prod.ProductionResourceInfo.ExpirationDate).ToList();
            foreach (BaseOperationProdResourceMachineInfo oprmiTmp in expiredOprmis)
            {
                prod.OperationProdResourceMachineInfos.Remove(oprmiTmp);
            }
            foreach (BaseMachine machine in MachineList)
            {
                List<BaseOperationProdResourceMachineInfo> macExpiredOprmis = machine.OperationProdResourceMachineInfos.Where(x => x.ProdResourceItems.Exists(prx => prx.ProdResourceCode == pProdResourceCode) && !x.Operation.IsScheduled && x.MinStartTimeForProdResourcesAvailablity.value > prod.ProductionResourceInfo.ExpirationDate).ToList();
                foreach (BaseOperationProdResourceMachineInfo oprmiTmp in macExpiredOprmis)
                {
                    string prodResName = oprmiTmp.ProdResourceItems.FirstOrDefault(prx => prx.ProdResourceCode == pProdResourceCode).ProdResource.ProductionResourceInfo.Name;
                    machine.OperationProdResourceMachineInfos.Remove(oprmiTmp);
                    if (!ErrorList.Exists(x => x.ProdOrdeNumber == oprmiTmp.Job.ProductionOrder.Number && x.OperationCode == oprmiTmp.Operation.Code))
                        ErrorList.Add(new BaseAlgorithmWarnings(oprmiTmp.Job.ProductionOrder.Number, oprmiTmp.Operation.Code, prodResName + " kaynağının son kullanma tarihi aşıldı", "DoExecuteAlgorithm", new BaseAlgorithmException(prodResName + " kaynağının son kullanma tarihi aşıldı", "DoExecuteAlgorithm")));
                }
            }
        }

        /// <summary>
        /// Gives every unscheduled user of the resource returnDate as the earliest time the
        /// resource can serve it, which is typically the end of a maintenance plan.
        /// </summary>
        public static void UpdateOprmiMinStartTimeForProdResourcesLifetime(ProdResourceClass prodRes, DateTime returnDate)
        {
            ProdResource prodTmp = (ProdResource)Utils.prodResourceOprmiListHash[prodRes.ProdResourceCode];
            foreach (BaseOperationProdResourceMachineInfo oprmi in prodTmp.OperationProdResourceMachineInfos)
            {
                if (!oprmi.Operation.IsScheduled)
                {
                    oprmi.MinStartTimeForProdResourcesAvailablity.UpdateValue(returnDate, false);
                }
            }
        }

        /// <summary>
        /// Returns true when any unscheduled user can be done in full on the remaining lifetime. It
        /// also returns true when there is no unscheduled user at all. It returns false only when
        /// unscheduled users exist and none of them fits.
        /// </summary>
        private static bool KaynaginKalanOmruyleYuzdeyuzYapilabilecekIsVarmi(ProdResourceClass prodRes)
        {
            bool result = true;
            ProdResource prodTmp = (ProdResource)Utils.prodResourceOprmiListHash[prodRes.ProdResourceCode];
            foreach(BaseOperationProdResourceMachineInfo oprmi in prodTmp.OperationProdResourceMachineInfos)
            {
                if (!oprmi.Operation.IsScheduled)
                {
                    result = false;
                    if (oprmi.CheckProdResourcesRemainingLifetimeEnoughToSchedule(prodRes.ProdResourceCode)) return true;
                }
            }
            return result;
        }

        /// <summary>
        /// After the resource was used between pStartTime and pCompletionTime, every unscheduled
        /// user needing more units than are free in that window is pushed to the next time enough
        /// units are free. For example, 3 units with 2 in use leave 1. A user needing 2 moves to
        /// the first slot after pStartTime where 2 are free, and a user needing 1 is left alone.
        /// </summary>
        private static void KaynaginKalanMiktariniBulVeUpdateMinStartTime(ProdResourceClass prodRes, DateTime pStartTime, DateTime pCompletionTime)
        {
            try
            {
                ProdResource prodTmp = (ProdResource)Utils.prodResourceOprmiListHash[prodRes.ProdResourceCode];
                double tmp = prodRes.ProdResource.HowManyAvailableBetween(pStartTime, pCompletionTime);
                foreach (BaseOperationProdResourceMachineInfo oprmi in prodTmp.OperationProdResourceMachineInfos)
                {
                    if (!oprmi.Operation.IsScheduled)
                    {
                        foreach (ProdResourceClass prx in oprmi.ProdResourceItems)
                        {
                            if (prodRes.ProdResourceCode == prx.ProdResourceCode && tmp < prx.RequiredProdResourceCount)//Kalan miktarın yetmediği ve kaynağı kullanan diğer operasyonlar üzerinde işlem yapmalıyız
                            {
                                IAvailableTimeList av = prodRes.ProdResource.AvailableTimesForQuantity(prx.RequiredProdResourceCount);
                                if (av != null)
                                {
                                    IAvailableTime tmpTime = null;
                                    try
                                    {
                                        tmpTime = av.GetNextAvailableTimeAfterTime(pStartTime);
                                    }
                                    catch (Exception e)
                                    {
                                        throw new BaseAlgorithmException(prodRes.ProdResource.ProductionResourceInfo.Name + " kaynağı için " + pStartTime.ToString() + " zamanından sonraki uygun zamanın bulunması işleminde hata", "KaynaginKalanMiktariniBulVeUpdateMinStartTime", e);
                                    }
                                    if (tmpTime != null)
                                    {
                                        oprmi.MinStartTimeForProdResourcesAvailablity.UpdateValue(tmpTime.StartTime, false);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException(prodRes.ProdResource.ProductionResourceInfo.Name + " kaynağı için kalan kaynak miktarının bulunması ve bu kaynakla yapılabilecek diğer işlerin başlayabileceği zamanın yeniden hesaplanması işleminde hata", "KaynaginKalanMiktariniBulVeUpdateMinStartTime", e);
            }
        }

        /// <summary>
        /// Rechecks the parents of every job and document this operation draws from, so other
        /// consumers of the same supply see the changed balance. Keys missing from JobList are
        /// skipped.
        /// </summary>
        public static void FindParentsOfSameChildsAndCheckPreRequriments(Dictionary<string, Job> JobList, BaseOperationProdResourceMachineInfo oprmi)
        {
            foreach (string keyStr in oprmi.OperationItem.UsedProdOrderKeyAndRefCount.Keys)
            {
                Job usedJobTmp = null;
                JobList.TryGetValue(keyStr, out usedJobTmp);
                if (usedJobTmp != null)
                {
                    IParentsPreRequirementList iParentsPreReqList = usedJobTmp.JobItem.ParentsPreRequirementList;
                    FindParentsOverParentsPreReq(JobList, iParentsPreReqList);
                }
            }

            foreach (UsedDocumentRef refItem in oprmi.OperationItem.UsedDocumentKeyAndRefCount.Values)
            {
                IParentsPreRequirementList iParentsPreReqList = refItem.Document.ParentsPreRequirementList;
                FindParentsOverParentsPreReq(JobList, iParentsPreReqList);
            }
        }

        /// <summary>
        /// For each parent prerequisite, finds the job that owns it in JobList. If that job's first
        /// operation is unscheduled and has machine entries, the check runs on the first entry, and
        /// its result and earliest start are copied to all siblings. Only first operations are
        /// rechecked.
        /// </summary>
        private static void FindParentsOverParentsPreReq(Dictionary<string, Job> JobList, IParentsPreRequirementList pprl)
        {
            for (int i = 0, max = pprl.ParentsPreRequirementCount; i < max; i++)
            {
                IPreRequirement pr = pprl.GetParentsPreRequirement(i);
                if (pr != null)
                {
                    IPreRequirementList preReqList = pr.PreRequirementList;
                    IJob injob = preReqList.Job;
                    Job jobTmp = null;
                    JobList.TryGetValue(Utils.GetListKey(injob), out jobTmp);
                    if (jobTmp != null)
                    {
                        if (jobTmp.OperationList.Count > 0)
                        {
                            Operation firstOpr = jobTmp.OperationList.ElementAt(0);
                            if (!firstOpr.OperationItem.IsScheduled && firstOpr.siblingOprmiList.Count > 0)
                            {
                                BaseOperationProdResourceMachineInfo oprmi = firstOpr.siblingOprmiList.ElementAt(0);
                                oprmi.CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes(true, false);
                                foreach (BaseOperationProdResourceMachineInfo oprmiInner in firstOpr.siblingOprmiList)
                                {
                                    oprmiInner.isPreRequirementDone = oprmi.isPreRequirementDone;
                                    oprmiInner.MinStartTimeForPreRequirements.UpdateValue(oprmi.MinStartTime, false);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rechecks the jobs that list this entry's job as a prerequisite, in the same way as
        /// FindParentsOverParentsPreReq. When a parent's first operation becomes ready, its
        /// machines are also brought forward to this entry's output time through
        /// CheckPassivemachineToActive.
        /// </summary>
        public static void FindParentsAndCheckPreRequriments(Dictionary<string, Job> JobList, BaseOperationProdResourceMachineInfo oprmi, Dictionary<BaseMachine, DateTime> PassiveMachineAndNewAvailabledatetimeDic, List<BaseMachine> MachineList)
        {
            IParentsPreRequirementList iParentsPreReqList = oprmi.Job.JobItem.ParentsPreRequirementList;
            for (int i = 0, max = iParentsPreReqList.ParentsPreRequirementCount; i < max; i++)
            {
                IPreRequirement pr = iParentsPreReqList.GetParentsPreRequirement(i);
                if (pr != null)
                {
                    IPreRequirementList preReqList = pr.PreRequirementList;
                    IJob injob = preReqList.Job;
                    Job jobTmp = null;
                    JobList.TryGetValue(Utils.GetListKey(injob), out jobTmp);
                    if (jobTmp != null)
                    {
                        if (jobTmp.OperationList.Count > 0)
                        {
                            Operation firstOpr = jobTmp.OperationList.ElementAt(0);
                            if (!firstOpr.OperationItem.IsScheduled && firstOpr.siblingOprmiList.Count > 0)
                            {
                                BaseOperationProdResourceMachineInfo preReqoprmi = firstOpr.siblingOprmiList.ElementAt(0);
                                preReqoprmi.CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes(true, false);
                                foreach (BaseOperationProdResourceMachineInfo oprmiInner in firstOpr.siblingOprmiList)
                                {
                                    oprmiInner.isPreRequirementDone = preReqoprmi.isPreRequirementDone;
                                    oprmiInner.MinStartTimeForPreRequirements.UpdateValue(preReqoprmi.MinStartTime, false);
                                }
                                if (preReqoprmi.isPreRequirementDone)
                                {
                                    CheckPassivemachineToActive(oprmi, firstOpr.OperationItem, PassiveMachineAndNewAvailabledatetimeDic, MachineList);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the entry's record and then compares it with every entry on every machine that
        /// would start before it completes. Where the two cannot be produced together, the other
        /// entry's previous start is recorded and its start is pushed to the completion time.
        /// Machine codes are parsed with int.Parse, so a non-numeric code throws a FormatException,
        /// which AfterSchedule wraps.
        /// </summary>
        private static void UpdateCanNotProducedTogetherStartTime(List<BaseMachine> MachineList, BaseOperationProdResourceMachineInfo oprmi, BaseMachine firstAvailableMachine)
        {
            oprmi.ClearCanProducibleTogetherOprmiDic();
            foreach (BaseMachine machine in MachineList)
            {
                foreach (BaseOperationProdResourceMachineInfo oprmiInner in machine.OperationProdResourceMachineInfos)
                {
                    if (DateTime.Compare(oprmi.CompletionTime, oprmiInner.MinStartTime) == 1)
                    {
                        int x = int.Parse(oprmi.MachineItem.Machine.Code);
                        int y = int.Parse(oprmiInner.MachineItem.Machine.Code);
                        bool canProduceTogether = oprmi.Operation.CanProducedTogether(x, oprmiInner.Operation.Code, y, oprmiInner.Job.Product.Code, oprmiInner.Job.Product.ConfigCode);
                        if (!canProduceTogether)
                        {
                            oprmi.AddToUpdatedCanProducibleTogetherOprmiDic(oprmiInner, oprmiInner.MinStartTimeForCanProducibleTogether.value);
                            oprmiInner.MinStartTimeForCanProducibleTogether.UpdateValue(oprmi.CompletionTime, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// First computes each entry's earliest start from its resources. Then, for every
        /// non-employee resource with a lifetime, it removes entries that would start after the
        /// expiration date. The hash must already be filled by PrepareProdResourceList.
        /// </summary>
        public static void findFirstMinStartTimesOverProdResourceItems(List<BaseMachine> MachineList)
        {
            try
            {
                foreach (BaseMachine machine in MachineList)
                {
                    foreach (BaseOperationProdResourceMachineInfo oprmi in machine.OperationProdResourceMachineInfos)
                    {
                        oprmi.findFirstMinStartTimeOverProdResourceItems();
                    }
                }

                foreach (ProdResource pr in Utils.prodResourceOprmiListHash.Values)
                {
                    if (pr.ProductionResourceInfo.ProdResourceType != TProdResourceType.prtEmployee && pr.ProductionResourceInfo.HasLifetime)
                    {
                        CheckProductionResourceExpirationDate(pr.ProdResourceCode, MachineList);
                    }
                }
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException("Bir işin kullanılacak kaynağından dolayı başlayabileceği en erken zamanı hesaplama işleminde hata", "findFirstMinStartTimesOverProdResourceItems", e);
            }
        }

        /// <summary>
        /// For each oven or boiler, finds the earliest time by which ready entries fill the minimum
        /// share. Entries are sorted by earliest start, and ready entries' usage is added until it
        /// reaches MinOccupancyRate or the list ends. All entries with a start up to that point
        /// then get that entry's start as their earliest start.
        /// </summary>
        public static void findFirstMinStartTimesOverMinOccupancyRate(List<BaseMachine> MachineList)
        {
            try
            {
                foreach (BaseMachine machine in MachineList)
                {
                    if (machine.SampleMachine.Type == TMachineType.mtOven || machine.SampleMachine.Type == TMachineType.mtBoiler)
                    {
                        List<BaseOperationProdResourceMachineInfo> sortedOprmis = machine.OperationProdResourceMachineInfos.OrderBy(x => x.MinStartTime).ToList();
                        double usage = 0;
                        for (int i = 0; i < sortedOprmis.Count; i++)
                        {
                            BaseOperationProdResourceMachineInfo oprmi = sortedOprmis.ElementAt(i);
                            if (oprmi.isPreRequirementDone)
                            {
                                usage += GetCapacityUsageOnOvenOrBoiler(oprmi.ProductionOperationQuantity, machine.SampleMachine, oprmi.Job.Product);
                                // With a rate of 0.6 and ready entries of 0.25 at t1, 0.25 at t2
                                // and 0.2 at t3, the total reaches 0.7 at t3. Every entry starting
                                // by t3 then cannot start before t3, so the batch waits until it
                                // is full enough.
                                if (i == sortedOprmis.Count - 1 || usage >= machine.SampleMachine.MinOccupancyRate)
                                {
                                    List<BaseOperationProdResourceMachineInfo> fullOprmisList = sortedOprmis.Where(x => x.MinStartTime <= oprmi.MinStartTime).ToList();
                                    foreach (BaseOperationProdResourceMachineInfo usedOprmi in fullOprmisList)
                                    {
                                        usedOprmi.MinStartTimeForOvenOrBoilerMinOccupancyRate.UpdateValue(oprmi.MinStartTime, false);
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException("Bir işin kullanılacak kaynağından dolayı başlayabileceği en erken zamanı hesaplama işleminde hata", "findFirstMinStartTimesOverProdResourceItems", e);
            }
        }

        /// <summary>
        /// Indexes every entry by the resource codes it needs, creating one ProdResource per code
        /// from the first entry's resource info. The lifetime, quantity and expiration helpers read
        /// their lists from this hash. Nothing happens when ProdResourceControl is off.
        /// </summary>
        public static void PrepareProdResourceList(Dictionary<string, Job> JobList)
        {
            try
            {
                if (ProdResourceControl)
                {
                    foreach (Job job in JobList.Values)
                    {
                        foreach (Operation operation in job.OperationList)
                        {
                            foreach (BaseOperationProdResourceMachineInfo oprmi in operation.siblingOprmiList)
                            {
                                foreach (ProdResourceClass prodRes in oprmi.ProdResourceItems)
                                {
                                    if (Utils.prodResourceOprmiListHash.Contains(prodRes.ProdResourceCode))
                                    {
                                        ((ProdResource)Utils.prodResourceOprmiListHash[prodRes.ProdResourceCode]).OperationProdResourceMachineInfos.Add(oprmi);
                                    }
                                    else
                                    {
                                        ProdResource prod = new ProdResource(prodRes.ProdResource.ProductionResourceInfo);
                                        prod.OperationProdResourceMachineInfos.Add(oprmi);
                                        Utils.prodResourceOprmiListHash.Add(prodRes.ProdResourceCode, prod);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException("Kaynaklar listesini oluşturma işleminde hata", "PrepareProdResourceList", e);
            }
        }

        /// <summary>
        /// Returns true when the window from startDate to endDate overlaps scheduled work on the
        /// machine or lacks enough resource units. In that case BaseTime is set to the time to
        /// retry from. The operation after startDate is checked first, then the operation before
        /// endDate, and resources last. A missing resource slot raises an exception rather than
        /// returning false.
        /// </summary>
        public static bool IsItInScheduledJob(IMachine Machine, List<ProdResourceClass> ProdResourceItems, DateTime startDate, DateTime endDate, ref DateTime BaseTime)
        {
            try
            {
                bool result = false;
                IOperation beforeOp = null;
                IOperation afterOp = null;
                afterOp = Machine.OperationAfterTime(startDate);
                if (afterOp != null)
                {
                    IJobScheduleInfo iJobSchInfo = Utils.GetFirstScheduleInfoOnMachine(afterOp.ScheduleInfoList, Machine.Code, true);
                    // Overlap when the next scheduled operation's first availability start lies
                    // within the window. BaseTime becomes the end of that operation's last
                    // availability on this machine, or its completion time when no schedule info
                    // is found.
                    if (iJobSchInfo != null && iJobSchInfo.StartDateForAvailability <= endDate)
                    {
                        result = true;
                        iJobSchInfo = Utils.GetLastScheduleInfoOnMachine(afterOp.ScheduleInfoList, Machine.Code, true);
                        if (iJobSchInfo != null) BaseTime = iJobSchInfo.EndDateForAvailability;
                        else BaseTime = afterOp.CompletionTime;
                        return result;
                    }
                }

                beforeOp = Machine.OperationBeforeTime(endDate);
                if (beforeOp != null)
                {
                    // Overlap when the previous scheduled operation's last availability ends after
                    // startDate. BaseTime is moved to that end.
                    IJobScheduleInfo iJobSchInfo = Utils.GetLastScheduleInfoOnMachine(beforeOp.ScheduleInfoList, Machine.Code, true);
                    if (iJobSchInfo.EndDateForAvailability > startDate)
                    {
                        result = true;
                        BaseTime = iJobSchInfo.EndDateForAvailability;
                        return result;
                    }
                }

                if (ProdResourceItems != null)
                {
                    foreach (ProdResourceClass prx in ProdResourceItems)
                    {
                        double prxCountAvailable = prx.ProdResource.HowManyAvailableBetween(startDate, endDate);
                        if (prxCountAvailable < prx.RequiredProdResourceCount)//Bu operasyonda kalan miktarın yetmediği ve kaynağı kullanan diğer operasyonlar üzerinde işlem yapmalıyız
                        {
                            IAvailableTimeList av = prx.ProdResource.AvailableTimesForQuantity(prx.RequiredProdResourceCount);
                            if (av != null)
                            {
                                IAvailableTime tmp = av.GetNextAvailableTimeAfterTime(startDate);
                                if (tmp != null)
                                {
                                    // Moves through the resource's free slots until one reaches
                                    // endDate. BaseTime becomes that slot's start, and with
                                    // several short resources it comes from the last one checked.
                                    // Running out of slots throws.
                                    while (DateTime.Compare(tmp.EndTime, endDate) == -1)
                                    {
                                        DateTime prevEndTime = tmp.EndTime;
                                        tmp = av.GetNextAvailableTimeAfterTime(tmp.EndTime);
                                        if (tmp == null) throw new BaseAlgorithmException(prx.ProdResource.ProductionResourceInfo.Name + " kaynağı için " + prevEndTime.ToString() + " tarihinden sonraki uygunluk zamanının bulunması işleminde hata", "IsItInScheduledJob");
                                    }
                                    result = true;
                                    BaseTime = tmp.StartTime;
                                }
                                else throw new BaseAlgorithmException(prx.ProdResource.ProductionResourceInfo.Name + " kaynağı için " + startDate.ToString() + " tarihinden sonraki uygunluk zamanının bulunması işleminde hata", "IsItInScheduledJob");
                            }
                            else throw new BaseAlgorithmException(prx.ProdResource.ProductionResourceInfo.Name + " kaynağının uygunluk zamanlarının oluşturulması işleminde hata", "IsItInScheduledJob");
                        }
                    }
                }
                return result;
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException(startDate.ToString() + " ile " + endDate.ToString() + " zamanları mevcut çizelgelenmiş bir işin arasında olup olmadığı kontrolu sırasında hata", "AnyScheduledJobBeetwenDatetimes", e);
            }
        }


        /// <summary>
        /// Lighter variant of IsItInScheduledJob. It reports work only when the operation after
        /// startDate finishes its availability before endDate. The resource check uses the first
        /// slot with enough units after startDate, without walking further slots.
        /// </summary>
        public static bool AnyScheduledJobBeetwenDatetimes(IMachine Machine, List<ProdResourceClass> ProdResourceItems, DateTime startDate, DateTime endDate, ref DateTime BaseTime)
        {
            try
            {
                bool result = false;
                IOperation afterOp = Machine.OperationAfterTime(startDate);
                if (afterOp != null)
                {
                    IJobScheduleInfo iJobSchInfo = Utils.GetLastScheduleInfoOnMachine(afterOp.ScheduleInfoList, Machine.Code, true);
                    if (iJobSchInfo != null && iJobSchInfo.EndDateForAvailability < endDate)
                    {
                        result = true;
                        BaseTime = iJobSchInfo.EndDateForAvailability;
                        return result;
                    }
                }

                if (ProdResourceItems != null)
                {
                    foreach (ProdResourceClass prx in ProdResourceItems)
                    {
                        double prxCountAvailable = prx.ProdResource.HowManyAvailableBetween(startDate, endDate);
                        if (prxCountAvailable < prx.RequiredProdResourceCount)//Bu operasyonda kalan miktarın yetmediği ve kaynağı kullanan diğer operasyonlar üzerinde işlem yapmalıyız
                        {
                            IAvailableTimeList av = prx.ProdResource.AvailableTimesForQuantity(prx.RequiredProdResourceCount);
                            if (av != null)
                            {
                                IAvailableTime tmp = av.GetNextAvailableTimeAfterTime(startDate);
                                if (tmp != null)
                                {
                                    result = true;
                                    BaseTime = tmp.StartTime;
                                }
                                else throw new BaseAlgorithmException(prx.ProdResource.ProductionResourceInfo.Name + " kaynağı için " + startDate.ToString() + " tarihinden sonraki uygunluk zamanının bulunması işleminde hata", "AnyScheduledJobBeetwenDatetimes");
                            }
                            else throw new BaseAlgorithmException(prx.ProdResource.ProductionResourceInfo.Name + " kaynağının uygunluk zamanlarının oluşturulması işleminde hata", "AnyScheduledJobBeetwenDatetimes");
                        }
                    }
                }
                return result;
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException(startDate.ToString() + " ile " + endDate.ToString() + " zamanların arasında mevcut çizelgelenmiş bir işin olup olmadığı kontrolu sırasında hata", "AnyScheduledJobBeetwenDatetimes", e);
            }
        }

        /// <summary>
        /// Finds the next departure from the logistic plan after pDate and moves it to the start of
        /// the machine's next available time.
        /// </summary>
        public static DateTime GetNextDepartureDateOfSubContractor(IMachine pMachine, IAvailableTimeList pAvailableTimeList, DateTime pDate)
        {
            try
            {
                return GetNextDateOfSubContractor(pMachine, pAvailableTimeList, pDate, NextDepartureSubContractorLogisticAfterTime(pMachine, pDate));
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException(pDate.ToString() + " zamanından sonraki fasona gönderim tarihinin bulunması sırasında hata", "GetNextDepartureDateOfSubContractor", e);
            }
        }

        /// <summary>
        /// Finds the next arrival from the logistic plan after pDate and moves it to the start of
        /// the machine's next available time.
        /// </summary>
        public static DateTime GetNextArrivalDateOfSubContractor(IMachine pMachine, IAvailableTimeList pAvailableTimeList, DateTime pDate)
        {
            try
            {
                return GetNextDateOfSubContractor(pMachine, pAvailableTimeList, pDate, NextArrivalSubContractorLogisticAfterTime(pMachine, pDate));
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException(pDate.ToString() + " zamanından sonraki ürünlerin fasondan dönüş tarihinin bulunması sırasında hata", "GetNextArrivalDateOfSubContractor", e);
            }
        }

        /// <summary>
        /// Picks the departure entry before pDate; the date itself is then computed by
        /// GetPrevDateOfSubContractor.
        /// </summary>
        public static DateTime GetPrevDepartureDateOfSubContractor(IMachine pMachine, IAvailableTimeList pAvailableTimeList, DateTime pDate)
        {
            try
            {
                return GetPrevDateOfSubContractor(pMachine, pAvailableTimeList, pDate, PrevDepartureSubContractorLogisticBeforeTime(pMachine, pDate));
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException(pDate.ToString() + " zamanından önceki fasona ürün gönderim tarihinin bulunması sırasında hata", "GetPrevDepartureDateOfSubContractor", e);
            }
        }

        /// <summary>
        /// Picks the arrival entry before pDate; the date itself is then computed by
        /// GetPrevDateOfSubContractor.
        /// </summary>
        public static DateTime GetPrevArrivalDateOfSubContractor(IMachine pMachine, IAvailableTimeList pAvailableTimeList, DateTime pDate)
        {
            try
            {
                return GetPrevDateOfSubContractor(pMachine, pAvailableTimeList, pDate, PrevArrivalSubContractorLogisticBeforeTime(pMachine, pDate));
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException(pDate.ToString() + " zamanından önceki ürünlerin fasondan dönüş tarihinin bulunması sırasında hata", "GetPrevArrivalDateOfSubContractor", e);
            }
        }

        /// <summary>
        /// Turns the logistic entry into a date on or after pDate and returns the start of the
        /// first available time after it. If there is none, the logistic date itself is returned.
        /// </summary>
        private static DateTime GetNextDateOfSubContractor(IMachine pMachine, IAvailableTimeList pAvailableTimeList, DateTime pDate, ISubcontractorLogistic nextSubContractorLogistic)
        {
            DateTime result = GetDateFromSubContractorLogisticAfterTime(nextSubContractorLogistic,pDate);
            IAvailableTime iAvailableTime = pAvailableTimeList.GetNextAvailableTimeAfterTime(result);
            if (iAvailableTime != null)
            {
                return iAvailableTime.StartTime;
            }

            return result;
        }

        /// <summary>
        /// Computes the date with GetDateFromSubContractorLogisticAfterTime and moves it to the
        /// next available time, the same as the next-date variant. Only the logistic entry passed
        /// in differs.
        /// </summary>
        private static DateTime GetPrevDateOfSubContractor(IMachine pMachine, IAvailableTimeList pAvailableTimeList, DateTime pDate, ISubcontractorLogistic preSubContractorLogistic)
        {
            DateTime result = GetDateFromSubContractorLogisticAfterTime(preSubContractorLogistic, pDate);
            IAvailableTime iAvailableTime = pAvailableTimeList.GetNextAvailableTimeAfterTime(result);
            if (iAvailableTime != null)
            {
                return iAvailableTime.StartTime;
            }
            return result;
        }

        /// <summary>
        /// Turns a weekday-and-time logistic entry into a concrete date. DayOfWeek is compared with
        /// .NET's DayOfWeek numbering, where Sunday is 0. From Wednesday 14:00, a Friday 09:00
        /// entry gives Friday 09:00, and a Monday 09:00 entry gives next Monday (1+7-3 = 5 days
        /// ahead). WeekIndex adds that many whole weeks. A null entry returns pDate unchanged.
        /// </summary>
        public static DateTime GetDateFromSubContractorLogisticAfterTime(ISubcontractorLogistic nextDepartureSubContractorLogistic, DateTime pDate)
        {
            DateTime result = pDate;
            if (nextDepartureSubContractorLogistic != null)
            {
                // On the same weekday, WeekIndex 0 stays in this week only if the entry's time is
                // not earlier than pDate's time. Any positive WeekIndex stays in this week and
                // relies on the added weeks.
                if (nextDepartureSubContractorLogistic.DayOfWeek > (int)pDate.DayOfWeek || (nextDepartureSubContractorLogistic.DayOfWeek == (int)pDate.DayOfWeek && ((nextDepartureSubContractorLogistic.WeekIndex == 0 && TimeSpan.Compare(nextDepartureSubContractorLogistic.Time.TimeOfDay, pDate.TimeOfDay) > -1) || nextDepartureSubContractorLogistic.WeekIndex > 0)))
                {
                    result = pDate.AddDays(nextDepartureSubContractorLogistic.DayOfWeek - (int)pDate.DayOfWeek);
                    result = result.Date + nextDepartureSubContractorLogistic.Time.TimeOfDay;
                }
                else
                {
                    result = pDate.AddDays(nextDepartureSubContractorLogistic.DayOfWeek + 7 - (int)pDate.DayOfWeek);
                    result = result.Date + nextDepartureSubContractorLogistic.Time.TimeOfDay;
                }
            }
            return nextDepartureSubContractorLogistic == null ? result : result.AddDays(nextDepartureSubContractorLogistic.WeekIndex * 7);
        }

        /// <summary>
        /// Returns the latest occurrence of the entry on or before pDate. An exact match is kept;
        /// otherwise the next occurrence is moved back one week, so from Wednesday 14:00 a Friday
        /// 09:00 entry gives last Friday 09:00.
        /// </summary>
        public static DateTime GetDateFromSubContractorLogisticBeforeTime(ISubcontractorLogistic prevDepartureSubContractorLogistic, DateTime pDate)
        {
            DateTime result = pDate;
            DateTime tmp = GetDateFromSubContractorLogisticAfterTime(prevDepartureSubContractorLogistic, pDate);
            if (DateTime.Compare(tmp, pDate) == 0) result = tmp;
            else result = tmp.AddDays(-7);
            return result;
        }

        /// <summary>
        /// Selects from the machine's departure list the next entry after pDate; a missing list
        /// throws, and the error is wrapped.
        /// </summary>
        public static ISubcontractorLogistic NextDepartureSubContractorLogisticAfterTime(IMachine pMachine, DateTime pDate)
        {
            try
            {
                return NextSubContractorLogisticAfterTime(pMachine, pDate, pMachine.GetDepatureSubcontractorLogisticList());
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException(pDate.ToString() + " zamanından sonrası için fasondan gidiş lojistik planının bulunması sırasında hata", "NextDepartureSubContractorLogisticAfterTime", e);
            }
        }
    
        /// <summary>
        /// Selects from the machine's arrival list the entry before pDate.
        /// </summary>
        public static ISubcontractorLogistic PrevArrivalSubContractorLogisticBeforeTime(IMachine pMachine, DateTime pDate)
        {
            try
            {
                return PrevSubContractorLogistisBeforeTime(pMachine, pDate, pMachine.GetArrivalSubcontractorLogisticList());
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException(pDate.ToString() + " zamanından öncesi için fasondan gidiş lojistik planının bulunması sırasında hata", "PrevArrivalSubContractorLogisticBeforeTime", e);
            }
        }

        /// <summary>
        /// Selects from the machine's arrival list the next entry after pDate.
        /// </summary>
        public static ISubcontractorLogistic NextArrivalSubContractorLogisticAfterTime(IMachine pMachine, DateTime pDate)
        {
            try
            {
                return NextSubContractorLogisticAfterTime(pMachine, pDate, pMachine.GetArrivalSubcontractorLogisticList());
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException(pDate.ToString() + " zamanından sonrası için fasondan dönüş lojistik planının bulunması sırasında hata", "NextArrivalSubContractorLogisticAfterTime", e);
            }
        }

        /// <summary>
        /// Selects from the machine's departure list the entry before pDate.
        /// </summary>
        public static ISubcontractorLogistic PrevDepartureSubContractorLogisticBeforeTime(IMachine pMachine, DateTime pDate)
        {
            try
            {
                return PrevSubContractorLogistisBeforeTime(pMachine, pDate, pMachine.GetDepatureSubcontractorLogisticList());
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException(pDate.ToString() + " zamanından öncesi için fasondan dönüş lojistik planının bulunması sırasında hata", "PrevDepartureSubContractorLogisticBeforeTime", e);
            }
        }

        /// <summary>
        /// Returns the first entry, in list order, that falls later in pDate's week, or on the same
        /// day at or after pDate's time. If none does, it wraps to entry 0, which is the week's
        /// first trip only when the list is sorted by day and time. An empty list returns null.
        /// </summary>
        private static ISubcontractorLogistic NextSubContractorLogisticAfterTime(IMachine pMachine, DateTime pDate, ISubcontractorLogisticList SubcontractorLogisticList)
        {
            try
            {
                if (SubcontractorLogisticList != null)
                {
                    for (int i = 0; i < SubcontractorLogisticList.SubcontractorLogisticCount; i++)
                    {
                        ISubcontractorLogistic slogistic = SubcontractorLogisticList.GetSubcontractorLogistic(i);
                        if (slogistic.DayOfWeek > (int)pDate.DayOfWeek || (slogistic.DayOfWeek == (int)pDate.DayOfWeek && TimeSpan.Compare(slogistic.Time.TimeOfDay, pDate.TimeOfDay) > -1))
                        {
                            return slogistic;
                        }
                        else if (i == SubcontractorLogisticList.SubcontractorLogisticCount - 1)
                        {
                            slogistic = SubcontractorLogisticList.GetSubcontractorLogistic(0);
                            return slogistic;
                        }
                    }
                }
                else throw new BaseAlgorithmException(pMachine.MachineInfo.Code + " makinesi fason lojistik planını bulunamadı", "NextSubContractorLogisticAfterTime");

                return null;
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException(pDate.ToString() + " zamanından sonrası için fason lojistik planının bulunması sırasında hata", "NextSubContractorLogisticAfterTime", e);
            }
        }

        /// <summary>
        /// Finds the first entry, in list order, strictly after pDate and returns the entry before
        /// it; index 0 wraps to the last entry. If no entry lies after pDate, the last entry is
        /// returned. An empty list returns null.
        /// </summary>
        private static ISubcontractorLogistic PrevSubContractorLogistisBeforeTime(IMachine pMachine, DateTime pDate, ISubcontractorLogisticList SubcontractorLogisticList)
        {
            try
            {
                if (SubcontractorLogisticList != null)
                {
                    for (int i = 0; i < SubcontractorLogisticList.SubcontractorLogisticCount; i++)
                    {
                        ISubcontractorLogistic slogistic = SubcontractorLogisticList.GetSubcontractorLogistic(i);
                        if (slogistic.DayOfWeek > (int)pDate.DayOfWeek || (slogistic.DayOfWeek == (int)pDate.DayOfWeek && TimeSpan.Compare(slogistic.Time.TimeOfDay, pDate.TimeOfDay) == 1))
                        {
                            if (i > 0)
                            {
                                slogistic = SubcontractorLogisticList.GetSubcontractorLogistic(i - 1);
                                return slogistic;
                            }
                            else
                            {
                                slogistic = SubcontractorLogisticList.GetSubcontractorLogistic(SubcontractorLogisticList.SubcontractorLogisticCount - 1);
                                return slogistic;
                            }
                        }
                        else if (i == SubcontractorLogisticList.SubcontractorLogisticCount - 1)
                        {
                            return slogistic;
                        }
                    }
                }
                else throw new BaseAlgorithmException(pMachine.MachineInfo.Code + " makinesi fason lojistik planını bulunamadı", "PrevSubContractorLogistisBeforeTime");
                return null;
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException(pDate.ToString() + " zamanından öncesi için fason lojistik planının bulunması sırasında hata", "PrevSubContractorLogistisBeforeTime", e);
            }
        }
    }
}
