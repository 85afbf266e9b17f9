/*
 * Builds and runs a production scheduling pass over a set of jobs and machines. GetScheduleOptions
 * registers the user-facing options. DoBeforeExecuteAlgorithm reads those options into the Utility
 * instance and the static BaseUtility flags, then builds the job, machine and resource structures
 * from ScheduleData. DoExecuteAlgorithm repeatedly takes the first available machine and schedules
 * a fixed operation, a candidate chosen by the job-splitting policy, or maintenance for worn-out
 * resources, until no unscheduled job remains or an iteration makes no progress.
 * DoAfterExecuteAlgorithm clears the shared lists and static hashes, and both earlier phases call
 * it before rethrowing on failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using Dorlevel.Schedule;
using ScheduleDataModel;

namespace Algorithm
{
    public class AlgorithmImplementation : BaseScheduleAlgorithm<Utility>
    {
        /// <summary>
        /// Registers five sort-criteria combo boxes, a set of "E"/"H" checkboxes and three policy
        /// combo boxes. Only the first sort criterion has no empty "NONE" entry, so one criterion
        /// is always chosen. The option names here must match the names DoBeforeExecuteAlgorithm
        /// reads back, and the checkbox defaults given here should agree with the fallbacks used
        /// there.
        /// </summary>
        protected override void GetScheduleOptions()
        {
            try
            {
                AddComboBoxToScheduleOptionList<TAlgorithmSortType>("SiralamaKriteri", "İşleri Sıralama Kriteri", false);
                AddComboBoxToScheduleOptionList<TAlgorithmSortType>("SiralamaKriteri2", "İşleri Sıralama Kriteri-2", true);
                AddComboBoxToScheduleOptionList<TAlgorithmSortType>("SiralamaKriteri3", "İşleri Sıralama Kriteri-3", true);
                AddComboBoxToScheduleOptionList<TAlgorithmSortType>("SiralamaKriteri4", "İşleri Sıralama Kriteri-4", true);
                AddComboBoxToScheduleOptionList<TAlgorithmSortType>("SiralamaKriteri5", "İşleri Sıralama Kriteri-5", true);
                AddCheckBoxToScheduleOptionList("HazirlikSuresi", "Hazırlık Süresi Dikkate Alınsın", "H");
                AddComboBoxToScheduleOptionList<EProdResourcePolicy>("Kaynaklar", "Kaynak Kullanım Politikası", false);
                AddComboBoxToScheduleOptionList<ELotValuePolicy>("GecisMiktariPolitikasi", "Geciş Miktari Politikası", false);
                AddComboBoxToScheduleOptionList<EJobSplittingPolicy>("IsBolmePolitikasi", "İşemri Bölme Politikası", false);
                AddCheckBoxToScheduleOptionList("StokBakiyeleriDikkateAlinsin", "Stok Bakiyeleri Dikkate Alınsın", "E");
                AddCheckBoxToScheduleOptionList("IsemrindenOncelikOkunsun", "Öncelik İşemrinden Okunsun", "E");
                AddCheckBoxToScheduleOptionList("SiparistenOncelikOkunsun", "Öncelik Siparişten Okunsun", "E");
                AddCheckBoxToScheduleOptionList("PlanKayitlarindanOncelikOkunsun", "Öncelik Plan Kayıtlarından Okunsun", "E");
                AddCheckBoxToScheduleOptionList("MRPTedarikPlaniDikkateAlinsin", "MRP Tedarik Planı Dikkate Alınsın", "E");
                AddCheckBoxToScheduleOptionList("DontCheckPreReqQuantiy", "Ön İhtiyaç Miktar Kontrolü Yapılmasın", "H");
                AddCheckBoxToScheduleOptionList("OmruBitenKaynaginBakimPlaniYapilsin", "Ömrü Biten Kaynakların Bakımı Planlansın", "E");
            }
            catch (Exception ex)
            {
                // Any registration failure is rewrapped once more with this method's name, on top
                // of the wrapper the helper already added.
                throw new BaseAlgorithmException("Algoritma opsiyonlarını hazırlama işleminde hata", "GetScheduleOptions", ex);
            }
        }

        /// <summary>
        /// Adds a combo-box option and fills its values from enum T. When ScheduleOptionList is
        /// null, it throws a BaseAlgorithmException that wraps a NullReferenceException instead of
        /// adding anything.
        /// </summary>
        private void AddComboBoxToScheduleOptionList<T>(string name, string title, bool AddEmpty = false)
        {
            if (ScheduleOptionList != null)
            {
                try
                {
                    ScheduleOptionList.AddScheduleOption(name, title, TValueType.vtComboBox);
                    // The option is fetched back by name after adding it, because
                    // AddScheduleOption returns nothing usable here. If the lookup returns null,
                    // the option stays registered with no values.
                    IScheduleOption ScheduleOption = ScheduleOptionList.GetScheduleOptionByName(name);
                    if (ScheduleOption != null)
                    {
                        AddEnumsToValelist<T>(ScheduleOption.ScheduleOptionValueList, AddEmpty);
                    }
                }
                catch (Exception ex)
                {
                    // The option name is quoted in the message, so a failing option can be found
                    // among the many registered in GetScheduleOptions.
                    throw new ScheduleOptionAddGetException(string.Concat("'", name, "' değeri için AddComboBoxToScheduleOptionList işleminde hata bulunmuştur"), ex);
                }
            }
            else
                throw new BaseAlgorithmException("ScheduleOptionList nesnesine erişilemiyor", "AddComboBoxToScheduleOptionList", new NullReferenceException("ScheduleOptionList"));
        }

        /// <summary>
        /// Adds a checkbox option holding one value, keyed "secim", whose stored value is the given
        /// default ("E" or "H"). DoBeforeExecuteAlgorithm later compares that value against "E" or
        /// "H".
        /// </summary>
        private void AddCheckBoxToScheduleOptionList(string name, string title, string defaultValue)
        {
            try
            {
                ScheduleOptionList.AddScheduleOption(name, title, TValueType.vtCheckBox);
                IScheduleOption ScheduleOption = ScheduleOptionList.GetScheduleOptionByName(name);
                if (ScheduleOption != null)
                {
                    ScheduleOption.ScheduleOptionValueList.AddScheduleOptionValue("secim", "Seçim", defaultValue);
                }

            }
            catch (Exception ex)
            {
                // Any failure in adding or filling the checkbox is rewrapped with only the option
                // name as its message.
                throw new ScheduleOptionAddGetException(name, ex);
            }
        }



        /// <summary>
        /// Fills a value list with one entry per member of enum E, in the order Enum.GetValues
        /// returns them, which is by underlying value.
        /// </summary>
        private void AddEnumsToValelist<E>(IScheduleOptionValueList ScheduleOptionValueList, bool AddEmpty = false)
        {
            if (AddEmpty)
                ScheduleOptionValueList.AddScheduleOptionValue("NONE", "", "NONE");
            List<E> valueList = Enum.GetValues(typeof(E)).Cast<E>().ToList();
            for (int i = 0; i < valueList.Count; i++)
            {
                E item = valueList[i];
                // Key and stored value are both the enum member's name, so BaseUtility.ParseEnum
                // and the sort-type list can turn the selected value back into the enum. Only the
                // displayed title goes through prepareEnumTitle.
                ScheduleOptionValueList.AddScheduleOptionValue(item.ToString(), Utility.prepareEnumTitle(item), item.ToString());
            }
        }



        /// <summary>
        /// Runs before the scheduling loop. It resets the instance collections, reads every option,
        /// then builds jobs, machines and resources from ScheduleData in a fixed order. Option
        /// values are written into static BaseUtility and Utils members, so they affect all code
        /// reading those members for the rest of the run.
        /// </summary>
        protected override void DoBeforeExecuteAlgorithm()
        {
            try
            {
                // Fresh instances are created on every run, so nothing carries over from an
                // earlier execution through these collections.
                utility = new Utility();
                JobList = new Dictionary<string, Job>();
                MachineList = new List<BaseMachine>();
                InlineMachineDic = new Dictionary<string, List<BaseMachine>>();
                PassiveMachineAndNewAvailabledatetimeDic = new Dictionary<BaseMachine, DateTime>();
                preqProdOrderHt = new Hashtable();
                itemProdOrderHt = new Hashtable();
                try
                {
                    // The five criteria are appended in order, so criterion 1 is the primary sort
                    // key for BaseCustomComparer. An unset first criterion falls back to alEDD,
                    // and unset later ones fall back to NONE.
                    utility.AddToAlgorithmSortTypeList(BaseUtility.GetOptionValueAsString(ScheduleOptionList, "SiralamaKriteri", TAlgorithmSortType.alEDD.ToString()));
                    utility.AddToAlgorithmSortTypeList(BaseUtility.GetOptionValueAsString(ScheduleOptionList, "SiralamaKriteri2", TAlgorithmSortType.NONE.ToString()));
                    utility.AddToAlgorithmSortTypeList(BaseUtility.GetOptionValueAsString(ScheduleOptionList, "SiralamaKriteri3", TAlgorithmSortType.NONE.ToString()));
                    utility.AddToAlgorithmSortTypeList(BaseUtility.GetOptionValueAsString(ScheduleOptionList, "SiralamaKriteri4", TAlgorithmSortType.NONE.ToString()));
                    utility.AddToAlgorithmSortTypeList(BaseUtility.GetOptionValueAsString(ScheduleOptionList, "SiralamaKriteri5", TAlgorithmSortType.NONE.ToString()));
                    BaseUtility.IsemrindenOncelikOkunsun = BaseUtility.GetOptionValueAsString(ScheduleOptionList, "IsemrindenOncelikOkunsun", "E") == "E";
                    BaseUtility.SiparistenOncelikOkunsun = BaseUtility.GetOptionValueAsString(ScheduleOptionList, "SiparistenOncelikOkunsun", "E") == "E";
                    BaseUtility.PlanKayitlarindanOncelikOkunsun = BaseUtility.GetOptionValueAsString(ScheduleOptionList, "PlanKayitlarindanOncelikOkunsun", "E") == "E";
                    BaseUtility.CheckMetarialRequirementPlan = BaseUtility.GetOptionValueAsString(ScheduleOptionList, "MRPTedarikPlaniDikkateAlinsin", "E") == "E";
                    BaseUtility.PlanMaintenanceOfOutOfLifetimeOfProdResource = BaseUtility.GetOptionValueAsString(ScheduleOptionList, "OmruBitenKaynaginBakimPlaniYapilsin", "E") == "E";
                    // Setup time is the only "E"-meaning-on checkbox here whose fallback is "H",
                    // so it stays off unless it is selected.
                    BaseUtility.SetuptimeControl = BaseUtility.GetOptionValueAsString(ScheduleOptionList, "HazirlikSuresi", "H") == "E";
                    // The fallback "H" is parsed as EProdResourcePolicy.H, so with no saved
                    // choice, resource control below is off.
                    BaseUtility.ProdResourcePolicy = BaseUtility.ParseEnum<EProdResourcePolicy>(BaseUtility.GetOptionValueAsString(ScheduleOptionList, "Kaynaklar", "H"));
                    // Resource control is on for every policy but H, which disables it.
                    BaseUtility.ProdResourceControl = BaseUtility.ProdResourcePolicy != EProdResourcePolicy.H;
                    BaseUtility.LotValuePolicy = BaseUtility.ParseEnum<ELotValuePolicy>(BaseUtility.GetOptionValueAsString(ScheduleOptionList, "GecisMiktariPolitikasi", ELotValuePolicy.lvDisable.ToString()));
                    BaseUtility.JobSplittingPolicy = BaseUtility.ParseEnum<EJobSplittingPolicy>(BaseUtility.GetOptionValueAsString(ScheduleOptionList, "IsBolmePolitikasi", EJobSplittingPolicy.jsDisable.ToString()));
                    BaseUtility.InventoryOnhandControl = BaseUtility.GetOptionValueAsString(ScheduleOptionList, "StokBakiyeleriDikkateAlinsin", "E") == "E";
                    // This checkbox has an inverted meaning. Its default "H" (unchecked "don't
                    // check") gives CheckPreReqQuantiy = true, and selecting it ("E") turns the
                    // quantity check off.
                    BaseUtility.CheckPreReqQuantiy = BaseUtility.GetOptionValueAsString(ScheduleOptionList, "DontCheckPreReqQuantiy", "H") == "H";
                    // The range is fixed in code at 365 and is not read from any option.
                    BaseUtility.RangeDayCount = 365;    
                    BaseUtility.EndlessLoopDayRange = Utils.GetEndLessLoopDayRange(ScheduleData);
                    // Each log file name carries the process id and a second-resolution timestamp,
                    // so runs from different processes write to separate files in the temp
                    // directory.
                    Utils.SchedulingLogFilePath = System.IO.Path.GetTempPath() + "Cizelgeleme_" + Process.GetCurrentProcess().Id + "_" + DateTime.Now.ToString("dd.MM.yyyy_HH.mm.ss") + ".txt";
                    Utils.SchedulingPreReqLogFilePath = System.IO.Path.GetTempPath() + "Cizelgeleme_OnIhtiyac_" + Process.GetCurrentProcess().Id + "_" + DateTime.Now.ToString("dd.MM.yyyy_HH.mm.ss") + ".txt";

                }
                catch (Exception ex)
                {
                    // Only option-reading failures get this wrapper. The outer catch then wraps it
                    // again as a BaseAlgorithmException.
                    throw new ScheduleOptionAddGetException("Algoritma opsiyonlarının hazırlanması sırasında hata", ex);
                }
                if (ScheduleData != null)
                {
                    // The order matters. The machine list is built from the job list, resources
                    // come from the job list, minimum start times are computed over the machines,
                    // and started-but-unfinished records need both jobs and machines. The two
                    // hashtables are filled here and passed to the later scheduling calls.
                    JobList = Utils.PrepareJobItemList(ScheduleData, preqProdOrderHt, itemProdOrderHt);
                    MachineList = utility.PrepareMachineList(ScheduleData, JobList, InlineMachineDic);
                    BaseUtility.PrepareProdResourceList(JobList);
                    BaseUtility.findFirstMinStartTimesOverProdResourceItems(MachineList);
                    Utils.ScheduleStartedAndNotFinishedUakRecordOperations(ScheduleData, JobList, MachineList);
                }
                else
                    throw new BaseAlgorithmException("ScheduleData nesnesine erişilemiyor", "DoBeforeExecuteAlgorithm", new NullReferenceException("ScheduleData"));
            }
            catch (Exception ex)
            {
                // Cleanup runs before rethrowing so partly built lists are cleared. If cleanup
                // itself throws, its exception propagates in place of this wrapper.
                DoAfterExecuteAlgorithm();
                throw new BaseAlgorithmException("Çizelgeleme algoritması öncesi yapılan işlemlerde hata", "DoBeforeExecuteAlgorithm", ex);
            }
        }

        /// <summary>
        /// Clears the job, machine and passive-machine collections, plus two static hashes in Utils
        /// that would otherwise keep entries across runs.
        /// </summary>
        protected override void DoAfterExecuteAlgorithm()
        {
            try
            {
                JobList.Clear();
                MachineList.Clear();
                PassiveMachineAndNewAvailabledatetimeDic.Clear();
                Utils.oprLotValueHash.Clear();
                Utils.prodResourceOprmiListHash.Clear();

            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Çizelgeleme algoritması çalışması sonrası yapılan işlemlerde hata", "DoAfterExecuteAlgorithm", ex);
            }
        }

        #region Hesaplama
        /// <summary>
        /// The main loop. Each pass takes the first available machine and makes one scheduling
        /// decision. If a pass does nothing, the loop stops, even when unscheduled jobs remain.
        /// </summary>
        protected override void DoExecuteAlgorithm()
        {
            try
            {

                // The prerequisite state of all machines is checked once, before any scheduling
                // decision is made.
                BaseUtility.isPreRequirementDoneControl(MachineList, true);
                while (Utils.ContainsUnScheduledJob(JobList))
                {
                    // A new candidate list is made each pass, and FindFirstAvailableMachine fills
                    // it through the ref parameter.
                    List<BaseOperationProdResourceMachineInfo> candidateOperationProdResourceMachineInfoList = new List<BaseOperationProdResourceMachineInfo>();
                    bool isSchedulingWasDoneAtTheLoop = false;
                    Machine firstAvailableMachine = (Machine)utility.FindFirstAvailableMachine(MachineList, PassiveMachineAndNewAvailabledatetimeDic,ref candidateOperationProdResourceMachineInfoList);
                    if (firstAvailableMachine != null)
                    {
                        // DateTime.Compare < 1 keeps fixed operations whose fixed start is at or
                        // before the machine's available time. For example, a fixed start of 08:00
                        // with the machine free at 08:00 or 09:00 is taken, but not with the
                        // machine free at 07:00. These are scheduled first, with the fixed flag
                        // set to true.
                        List<BaseOperationProdResourceMachineInfo> opList = firstAvailableMachine.FixOperationProdResourceMachineInfos.Where(x => DateTime.Compare(x.OperationItem.fixStartTime, firstAvailableMachine.availableTime) < 1).ToList();
                        if (opList.Count > 0)
                        {
                            isSchedulingWasDoneAtTheLoop = utility.prepareOrderSelectAndScheduleOperationProdResourceMachineInfo(JobList, MachineList, PassiveMachineAndNewAvailabledatetimeDic, firstAvailableMachine, opList, true, preqProdOrderHt, itemProdOrderHt, InlineMachineDic);
                        }

                        if (!isSchedulingWasDoneAtTheLoop)
                        {
                            // Fixed operations are excluded, because they are placed only through
                            // the fixed path above.
                            List<BaseOperationProdResourceMachineInfo> operationProdResourceMachineInfoList = candidateOperationProdResourceMachineInfoList.Where(x => !x.OperationItem.isFixed).ToList();
                            OperationProdResourceMachineInfo selectedOperationProdResourceMachineInfo = null;
                            List<BaseOperationProdResourceMachineInfo> remainingLifetimeNotEnoughScheduleList = new List<BaseOperationProdResourceMachineInfo>();
                            // Candidates whose resources lack the remaining lifetime are moved
                            // into remainingLifetimeNotEnoughScheduleList, which drives the
                            // maintenance branch when no candidate survives.
                            operationProdResourceMachineInfoList = SelectJustProdResourcesRemainingLifetimeEnoughToSchedule(operationProdResourceMachineInfoList, remainingLifetimeNotEnoughScheduleList);
                            if (operationProdResourceMachineInfoList.Count > 0)
                            {
                                switch (BaseUtility.JobSplittingPolicy)
                                {
                                    case EJobSplittingPolicy.jsDisable:
                                        {
                                            isSchedulingWasDoneAtTheLoop = utility.prepareOrderSelectAndScheduleOperationProdResourceMachineInfo(JobList, MachineList, PassiveMachineAndNewAvailabledatetimeDic, firstAvailableMachine, operationProdResourceMachineInfoList, false, preqProdOrderHt, itemProdOrderHt, InlineMachineDic);
                                            break;
                                        }
                                    case EJobSplittingPolicy.jsSplittingAuto:
                                        {
                                            // Candidates are sorted with the configured criteria
                                            // in priority order, and the first one after sorting
                                            // is the one scheduled.
                                            operationProdResourceMachineInfoList.Sort(new BaseCustomComparer(utility.AlgorithmSortTypeList));
                                            selectedOperationProdResourceMachineInfo = (OperationProdResourceMachineInfo)operationProdResourceMachineInfoList.First();
                                            // The last argument is true only when the selected job
                                            // has prerequisite records.
                                            isSchedulingWasDoneAtTheLoop = Utils.SplittingAutoScheduling(JobList, selectedOperationProdResourceMachineInfo, firstAvailableMachine, preqProdOrderHt, itemProdOrderHt, selectedOperationProdResourceMachineInfo.Job.PreRequirementList.Count > 0, MachineList, PassiveMachineAndNewAvailabledatetimeDic);
                                            break;
                                        }
                                    case EJobSplittingPolicy.jsSplittingToAllAlternative:
                                        {
                                            operationProdResourceMachineInfoList.Sort(new BaseCustomComparer(utility.AlgorithmSortTypeList));
                                            selectedOperationProdResourceMachineInfo = (OperationProdResourceMachineInfo)operationProdResourceMachineInfoList.First();
                                            // Prerequisites and properties must be computed before
                                            // TardinessAsHour is read, because PrepareProperties
                                            // sets the values it depends on.
                                            selectedOperationProdResourceMachineInfo.CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes(false, false);
                                            selectedOperationProdResourceMachineInfo.PrepareProperties(false);
                                            if (selectedOperationProdResourceMachineInfo.TardinessAsHour > 0)
                                            {
                                                // A late operation is spread over all its sibling
                                                // alternatives, grouped by machine code. The full
                                                // QuantityToSchedule is passed with an empty
                                                // starting list, and the pass counts as progress.
                                                Dictionary<string, List<BaseOperationProdResourceMachineInfo>> mergedWithOperationListDictByMachine = selectedOperationProdResourceMachineInfo.OperationItem.siblingOprmiList.GroupBy(x => x.MachineItem.Machine.Code)
                                                                                                                                                                                    .ToDictionary(x => x.Key, x => x.ToList());
                                                Utils.SplittingToAllAlternativeScheduling(JobList, mergedWithOperationListDictByMachine, new List<BaseOperationProdResourceMachineInfo>(), selectedOperationProdResourceMachineInfo.OperationItem.QuantityToSchedule, false, preqProdOrderHt, itemProdOrderHt, MachineList, PassiveMachineAndNewAvailabledatetimeDic);
                                                isSchedulingWasDoneAtTheLoop = true;
                                            }
                                            else
                                            {
                                                // An on-time operation stays on this machine,
                                                // together with the operations from this machine's
                                                // list that
                                                // PrepareSimmultaneouslyProductJobOperationList
                                                // selects. AfterSchedule then updates the shared
                                                // job, machine and passive-machine state.
                                                List<BaseOperationProdResourceMachineInfo> operationItemList = selectedOperationProdResourceMachineInfo.PrepareSimmultaneouslyProductJobOperationList(firstAvailableMachine.OperationProdResourceMachineInfos);
                                                firstAvailableMachine.ScheduleOperationProdResourceMachineInfoItem(operationItemList);
                                                BaseUtility.AfterSchedule(JobList, MachineList, PassiveMachineAndNewAvailabledatetimeDic, firstAvailableMachine, operationItemList, preqProdOrderHt, itemProdOrderHt, false);
                                                isSchedulingWasDoneAtTheLoop = true;
                                            }
                                            break;
                                        }
                                }
                            }
                            else
                            {
                                // Reached only when no candidate passed the lifetime filter. With
                                // resource control off, the filter returns the input list
                                // unchanged and this failure list stays empty, so the pass ends
                                // without progress.
                                foreach (var selectedOprmi in remainingLifetimeNotEnoughScheduleList)
                                {
                                    foreach (var prodResourceItem in selectedOprmi.ProdResourceItems)
                                    {
                                        // Only non-employee resources that track a lifetime are
                                        // considered for maintenance or removal.
                                        if (prodResourceItem.ProdResource.ProductionResourceInfo.ProdResourceType != TProdResourceType.prtEmployee && prodResourceItem.ProdResource.ProductionResourceInfo.HasLifetime)
                                        {
                                            double remainingLifetime = prodResourceItem.ProdResource.RemainingLifetime();
                                            // A resource qualifies either when its lifetime is
                                            // fully used up or when what is left is too short for
                                            // this particular operation.
                                            if (remainingLifetime == 0 || !selectedOprmi.CheckProdResourcesRemainingLifetimeEnoughToSchedule(prodResourceItem.ProdResourceCode))
                                            {
                                                // A MaxMaintenanceCount of 0 means no limit.
                                                // Otherwise a plan is added only while fewer plans
                                                // exist than the maximum. For example, with a
                                                // maximum of 3 and 3 plans already made, the
                                                // resource goes to the removal branch instead.
                                                if (BaseUtility.PlanMaintenanceOfOutOfLifetimeOfProdResource && prodResourceItem.ProdResource.ProductionResourceInfo.Maintainable
                                                    && (prodResourceItem.ProdResource.ProductionResourceInfo.MaxMaintenanceCount == 0 || prodResourceItem.ProdResource.ProductionResourceInfo.MaxMaintenanceCount > prodResourceItem.ProdResource.MaintenancePlanCount))
                                                {
                                                    // Maintenance starts at the machine's available
                                                    // time. Operations using this resource then get
                                                    // their minimum start moved to the returned end
                                                    // time.
                                                    DateTime maintenanceEndTime = prodResourceItem.ProdResource.AddMaintenancePlan(firstAvailableMachine.availableTime);
                                                    BaseUtility.UpdateOprmiMinStartTimeForProdResourcesLifetime(prodResourceItem, maintenanceEndTime);
                                                    // A lifetime too short even right after maintenance is never met by
                                                    // planning more, so this candidate is dropped.
                                                    if (!selectedOprmi.CheckProdResourcesRemainingLifetimeEnoughToSchedule(prodResourceItem.ProdResourceCode))
                                                    {
                                                        // The candidate is removed from its own machine's
                                                        // list so later passes do not offer it again. The
                                                        // problem is recorded as a warning, and scheduling
                                                        // continues.
                                                        selectedOprmi.AvailableMachine.OperationProdResourceMachineInfos.Remove(selectedOprmi);
                                                        BaseUtility.ErrorList.Add(new BaseAlgorithmWarnings(selectedOprmi.Job.ProductionOrder.Number, selectedOprmi.Operation.Code, prodResourceItem.ProdResource.ProductionResourceInfo.Name + " kaynağının ömrü yetersiz", "DoExecuteAlgorithm", null));
                                                    }
                                                }
                                                else
                                                {
                                                    // When maintenance cannot be planned, every
                                                    // operation that uses this resource is removed from
                                                    // the machines.
                                                    BaseUtility.RemoveOutOfLifetimeOprmis(prodResourceItem.ProdResourceCode, MachineList);
                                                }
                                            }
                                        }
                                    }
                                    // Each failed candidate marks the pass as progress, so the
                                    // loop runs again with the updated start times and lists.
                                    isSchedulingWasDoneAtTheLoop = true;
                                }
                            }
                        }
                    }
                    // The loop stops when there is no available machine, the splitting policy
                    // matches none of the cases, or no candidate was left to act on. The jobs
                    // still unscheduled at that point stay unscheduled.
                    if (!isSchedulingWasDoneAtTheLoop)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // As in the setup phase, shared collections are cleared before the error is
                // wrapped and rethrown.
                DoAfterExecuteAlgorithm();
                throw new BaseAlgorithmException("Çizelgelme algoritmasının çalışması sırasında hata", "DoExecuteAlgorithm", ex);
            }
        }

        /// <summary>
        /// Splits candidates by whether their resources' remaining lifetime covers the operation.
        /// Passing ones are returned in a new list, and failing ones are appended to the caller's
        /// list. When resource control is off, the input list itself is returned and the failure
        /// list is not touched.
        /// </summary>
        private List<BaseOperationProdResourceMachineInfo> SelectJustProdResourcesRemainingLifetimeEnoughToSchedule(List<BaseOperationProdResourceMachineInfo> operationProdResourceMachineInfoList, List<BaseOperationProdResourceMachineInfo> RemainingLifetimeNotEnoughScheduleList)
        {
            List<BaseOperationProdResourceMachineInfo> selectedOperationProdResourceMachineInfoList = new List<BaseOperationProdResourceMachineInfo>();
            if (BaseUtility.ProdResourceControl)
            {               
                foreach (var operationProdResourceMachineInfo in operationProdResourceMachineInfoList)
                {     
                    if (operationProdResourceMachineInfo.CheckProdResourcesRemainingLifetimeEnoughToSchedule(""))
                        selectedOperationProdResourceMachineInfoList.Add(operationProdResourceMachineInfo);
                    else
                        RemainingLifetimeNotEnoughScheduleList.Add(operationProdResourceMachineInfo);
                }
                
                return selectedOperationProdResourceMachineInfoList;
            }
            else
                return operationProdResourceMachineInfoList;
        }
        #endregion
    }

    /// <summary>
    /// Machine type used by this algorithm. Its factory produces OperationProdResourceMachineInfo,
    /// which is the type DoExecuteAlgorithm casts the selected candidates to.
    /// </summary>
    public class Machine : BaseMachine
    {
        public Machine(IScheduleData PScheduleData, IMachine pMachine) : base(PScheduleData, pMachine) { }

        /// <summary>
        /// Creation hook used by BaseMachine. Returning the concrete
        /// OperationProdResourceMachineInfo is what keeps the casts in DoExecuteAlgorithm valid.
        /// </summary>
        protected override BaseOperationProdResourceMachineInfo YeniOprmiOlustur(Job pJobItem, Operation pOperationItem, BaseMachineClass baseMachineClass, IScheduleData ScheduleData, DateTime StartTime, BaseMachine pAvailableMachine)
        {
            return new OperationProdResourceMachineInfo(pJobItem, pOperationItem, baseMachineClass, ScheduleData, StartTime, pAvailableMachine); 
        }

        /// <summary>
        /// The resource policy decides where resource sets come from. The operation-based policies
        /// and any unknown value use the operation's list, prpMachineProdResourcePairs uses the machine's list, and
        /// the combined policy merges both.
        /// </summary>
        protected override IProdResourceSetList GetProdResourceSetList(IMachine activeJobOperationMachine, IOperation activeJobOperation)
        {
            switch (BaseUtility.ProdResourcePolicy)
            {
                case EProdResourcePolicy.H: return activeJobOperation.ProdResourceSetList;
                case EProdResourcePolicy.E: return activeJobOperation.ProdResourceSetList;
                case EProdResourcePolicy.prpMachineProdResourcePairs: return activeJobOperationMachine.ProdResourceSetList;
                case EProdResourcePolicy.prpMergedPairs: return activeJobOperationMachine.ProdResourceSetListMergedWithOperation();
                default: return activeJobOperation.ProdResourceSetList;
            }
        }
    }
}
