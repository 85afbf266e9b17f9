/*
 * Builds the scheduling algorithm's option list for the user interface and runs one scheduling
 * pass over jobs and machines. GetScheduleOptions registers combo boxes and check boxes;
 * DoBeforeExecuteAlgorithm reads them back into shared Utility settings and builds the job,
 * machine and resource structures from ScheduleData. DoExecuteAlgorithm then loops, each time
 * taking the first available machine and scheduling fixed operations first, otherwise candidates
 * chosen by the job splitting policy, or handling resources whose lifetime has run out.
 * DoAfterExecuteAlgorithm clears the per-run collections and Utility state, and it is also called
 * from the error paths before an exception is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Dorlevel.Schedule;
using ScheduleDataModel;
using System.Windows.Forms;

namespace BaseAlgorithm
{
    public partial class AlgorithmImplementation : BaseScheduleAlgorithm
    {

        /// <summary>
        /// Registers every option the algorithm reads later in DoBeforeExecuteAlgorithm; the option
        /// names here must match the names read there, or the reader falls back to its default
        /// value. Any failure is wrapped in a BaseAlgorithmException naming this method.
        /// </summary>
        protected override void GetScheduleOptions()
        {
            try
            {
                AddComboBoxToScheduleOptionList<TAlgorithmSortType>("SiralamaKriteri", "İşleri Sıralama Kriteri");
                // Criteria 2 to 5 pass AddEmpty, so their lists start with a "NONE" entry, which
                // is also the fallback DoBeforeExecuteAlgorithm uses for them; the first criterion
                // has no empty entry and falls back to "alEDD".
                AddComboBoxToScheduleOptionList<TAlgorithmSortType>("SiralamaKriteri2", "İşleri Sıralama Kriteri-2", true);
                AddComboBoxToScheduleOptionList<TAlgorithmSortType>("SiralamaKriteri3", "İşleri Sıralama Kriteri-3", true);
                AddComboBoxToScheduleOptionList<TAlgorithmSortType>("SiralamaKriteri4", "İşleri Sıralama Kriteri-4", true);
                AddComboBoxToScheduleOptionList<TAlgorithmSortType>("SiralamaKriteri5", "İşleri Sıralama Kriteri-5", true);
                AddCheckBoxToScheduleOptionList("HazirlikSuresi", "Hazırlık Süresi Dikkate Alınsın", "H");
                AddComboBoxToScheduleOptionList<EProdResourcePolicy>("Kaynaklar", "Kaynak Kullanım Politikası");
                AddComboBoxToScheduleOptionList<ELotValuePolicy>("GecisMiktariPolitikasi", "Geciş Miktari Politikası");
                AddComboBoxToScheduleOptionList<EJobSplittingPolicy>("IsBolmePolitikasi", "İşemri Bölme Politikası");
                AddCheckBoxToScheduleOptionList("StokBakiyeleriDikkateAlinsin", "Stok Bakiyeleri Dikkate Alınsın", "E");
                AddCheckBoxToScheduleOptionList("IsemrindenOncelikOkunsun", "Öncelik İşemrinden Okunsun", "E");
                AddCheckBoxToScheduleOptionList("SiparistenOncelikOkunsun", "Öncelik Siparişten Okunsun", "E");
                AddCheckBoxToScheduleOptionList("PlanKayitlarindanOncelikOkunsun", "Öncelik Plan Kayıtlarından Okunsun", "E");
                AddCheckBoxToScheduleOptionList("MRPTedarikPlaniDikkateAlinsin", "MRP Tedarik Planı Dikkate Alınsın","E");
                AddCheckBoxToScheduleOptionList("DontCheckPreReqQuantiy", "Ön İhtiyaç Miktar Kontrolü Yapılmasın", "H");
                AddCheckBoxToScheduleOptionList("OmruBitenKaynaginBakimPlaniYapilsin", "Ömrü Biten Kaynakların Bakımı Planlansın", "E");
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException("Algoritma opsiyonlarını hazırlama işleminde hata", "GetScheduleOptions", e);
            }
        }

        /// <summary>
        /// Adds an empty-valued combo box option, looks it up again by name to reach its value
        /// list, and fills that list from the members of enum T. A null ScheduleOptionList is
        /// reported as a BaseAlgorithmException whose inner exception is a NullReferenceException;
        /// this is thrown outside the try, so it is not wrapped a second time.
        /// </summary>
        private void AddComboBoxToScheduleOptionList<T>(string name, string title, bool AddEmpty = false)
        {
            if (ScheduleOptionList != null)
            {
                try
                {
                    ScheduleOptionList.AddScheduleOption(name, title, "", TValueType.vtComboBox);
                    IScheduleOption iScheduleOption = ScheduleOptionList.GetScheduleOptionByName(name);
                    if (iScheduleOption != null)
                    {
                        AddEnumsToValelist<T>(iScheduleOption.ScheduleOptionValueList, AddEmpty);
                    }
                }
                catch (Exception e)
                {
                    // Wraps any failure in a ScheduleOptionAddGetException whose message quotes
                    // the option name, so the failing option can be identified.
                    throw new ScheduleOptionAddGetException("'" + name + "' değeri için AddComboBoxToScheduleOptionList işleminde hata bulunmuştur", e);
                }
            }
            else
                throw new BaseAlgorithmException("ScheduleOptionList nesnesine erişilemiyor", "AddComboBoxToScheduleOptionList", new NullReferenceException("ScheduleOptionList"));
        }

        /// <summary>
        /// Adds a check box option with the given default; unlike the combo box helper it does not
        /// check ScheduleOptionList for null, so a null list surfaces as a NullReferenceException
        /// wrapped in ScheduleOptionAddGetException.
        /// </summary>
        private void AddCheckBoxToScheduleOptionList(string name, string title, string defaultValue)
        {
            try
            {
                ScheduleOptionList.AddScheduleOption(name, title, defaultValue, TValueType.vtCheckBox);
            }
            catch (Exception e)
            {
                throw new ScheduleOptionAddGetException(name, e);
            }
        }

        /// <summary>
        /// Each enum member is added with its name as both key and value and a title from
        /// Utility.prepareEnumTitle. For example, an enum with members A and B and AddEmpty set
        /// gives the entries NONE, A and B, in that order.
        /// </summary>
        private void AddEnumsToValelist<E>(IScheduleOptionValueList ScheduleOptionValueList, bool AddEmpty = false)
        {
            if (AddEmpty)
                ScheduleOptionValueList.AddScheduleOptionValue("NONE", "", "NONE");
            var valuesOfT = Enum.GetValues(typeof(E)).Cast<E>().ToList();
            for (int i = 0; i < valuesOfT.Count; i++)
            {
                E item = valuesOfT[i];
                ScheduleOptionValueList.AddScheduleOptionValue(item.ToString(), Utility.prepareEnumTitle(item), item.ToString());
            }
        }

        /// <summary>
        /// Prepares one run. It creates fresh containers, copies the option values into Utility,
        /// then derives jobs, machines and production resources from ScheduleData. If any step
        /// fails, DoAfterExecuteAlgorithm is called before the exception is rethrown, so Utility
        /// state does not carry over into a later run.
        /// </summary>
        protected override void DoBeforeExecuteAlgorithm()
        {
            try
            {
                // New containers are created on each run so that nothing from an earlier run is
                // reused; the two hashtables are filled by PrepareJobItemList and passed on to
                // every scheduling call in DoExecuteAlgorithm.
                JobList = new Dictionary<String, Job>();
                MachineList = new List<Machine>();
                InlineMachineDic = new Dictionary<string, List<Machine>>();
                PassiveMachineAndNewAvailabledatetimeDic = new Dictionary<Machine, DateTime>();
                preqProdOrderHt = new Hashtable();
                itemProdOrderHt = new Hashtable();

                try
                {
                    // AddToAlgorithmSortTypeList appends to a list kept in Utility, so the order
                    // of these five calls sets the priority of the criteria;
                    // DoAfterExecuteAlgorithm clears that list, so criteria do not pile up across
                    // runs.
                    Utility.AddToAlgorithmSortTypeList(Utils.GetOptionValue(ScheduleOptionList, "SiralamaKriteri", "alEDD"));
                    Utility.AddToAlgorithmSortTypeList(Utils.GetOptionValue(ScheduleOptionList, "SiralamaKriteri2", "NONE"));
                    Utility.AddToAlgorithmSortTypeList(Utils.GetOptionValue(ScheduleOptionList, "SiralamaKriteri3", "NONE"));
                    Utility.AddToAlgorithmSortTypeList(Utils.GetOptionValue(ScheduleOptionList, "SiralamaKriteri4", "NONE"));
                    Utility.AddToAlgorithmSortTypeList(Utils.GetOptionValue(ScheduleOptionList, "SiralamaKriteri5", "NONE"));

                    Utility.IsemrindenOncelikOkunsun = Utils.GetOptionValue(ScheduleOptionList, "IsemrindenOncelikOkunsun", true);
                    Utility.SiparistenOncelikOkunsun = Utils.GetOptionValue(ScheduleOptionList, "SiparistenOncelikOkunsun", true);
                    Utility.PlanKayitlarindanOncelikOkunsun = Utils.GetOptionValue(ScheduleOptionList, "PlanKayitlarindanOncelikOkunsun", true);
                    Utility.CheckMetarialRequirementPlan = Utils.GetOptionValue(ScheduleOptionList, "MRPTedarikPlaniDikkateAlinsin", true);
                    Utility.PlanMaintenanceOfOutOfLifetimeOfProdResource = Utils.GetOptionValue(ScheduleOptionList, "OmruBitenKaynaginBakimPlaniYapilsin", true);
                    Utility.SetuptimeControl = Utils.GetOptionValue(ScheduleOptionList, "HazirlikSuresi", true);
                    Utility.ProdResourcePolicy = Utility.ParseEnum<EProdResourcePolicy>(Utils.GetOptionValue(ScheduleOptionList, "Kaynaklar", "H"));
                    // Resource control is switched off only by the prAvoid policy; when it is off,
                    // SelectJustProdResourcesRemainingLifetimeEnoughToSchedule lets every
                    // candidate through.
                    Utility.ProdResourceControl = Utility.ProdResourcePolicy != EProdResourcePolicy.prAvoid;
                    Utility.LotValuePolicy = Utility.ParseEnum<ELotValuePolicy>(Utils.GetOptionValue(ScheduleOptionList, "GecisMiktariPolitikasi", "lvDisable"));
                    Utility.JobSplittingPolicy = Utility.ParseEnum<EJobSplittingPolicy>(Utils.GetOptionValue(ScheduleOptionList, "IsBolmePolitikasi", "jsDisable"));
                    Utility.InventoryOnhandControl = Utils.GetOptionValue(ScheduleOptionList, "StokBakiyeleriDikkateAlinsin", true);
                    // The flag is true only when the "DontCheckPreReqQuantiy" option value equals
                    // "H", which is also the fallback passed here.
                    Utility.CheckPreReqQuantiy = Utils.GetOptionValue(ScheduleOptionList, "DontCheckPreReqQuantiy", "H") == "H";
                    // The day count is fixed here rather than read from an option.
                    Utility.RangeDayCount = 365;
                    Utility.EndlessLoopDayRange = Utils.GetEndLessLoopDayRange(ScheduleData);

                }
                catch (Exception e)
                {
                    // Every option-reading failure is reported under one message, so the inner
                    // exception has to be checked to find which option failed.
                    throw new ScheduleOptionAddGetException("Algoritma opsiyonlarının hazırlanması sırasında hata", e);
                }

                if (ScheduleData != null)
                {
                    // The order matters: the machine list is built from JobList, production
                    // resources are prepared from JobList, minimum start times are computed over
                    // MachineList, and only then are the started but unfinished records applied to
                    // the prepared jobs and machines.
                    JobList = Utility.PrepareJobItemList(ScheduleData, preqProdOrderHt, itemProdOrderHt);
                    MachineList = Utility.PrepareMachineList(ScheduleData, JobList, InlineMachineDic);
                    Utility.PrepareProdResourceList(JobList);
                    Utility.findFirstMinStartTimesOverProdResourceItems(MachineList);
                    Utility.ScheduleStartedAndNotFinishedUakRecordOperations(ScheduleData, JobList, MachineList);
                }
                else
                    throw new BaseAlgorithmException("ScheduleData nesnesine erişilemiyor", "DoBeforeExecuteAlgorithm", new NullReferenceException("ScheduleData"));
            }
            catch (Exception e)
            {
                // Cleans up the collections before wrapping and rethrowing the exception, so a
                // failed preparation leaves no partial state behind.
                DoAfterExecuteAlgorithm();
                throw new BaseAlgorithmException("Çizelgeleme algoritması öncesi yapılan işlemlerde hata", "DoBeforeExecuteAlgorithm", e);
            }
        }

        /// <summary>
        /// Empties the per-run lists and the Utility collections, then publishes Utility.ErrorList
        /// as this algorithm's ErrorList. It is called both after a normal run and from the catch
        /// blocks of the other two phases.
        /// </summary>
        protected override void DoAfterExecuteAlgorithm()
        {
            try
            {
                JobList.Clear();
                MachineList.Clear();
                PassiveMachineAndNewAvailabledatetimeDic.Clear();
                Utility.oprLotValueHash.Clear();
                Utility.AlgorithmSortTypeList.Clear();
                Utility.prodResourceOprmiListHash.Clear();
                ErrorList = Utility.ErrorList;
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException("Çizelgeleme algoritması çalışması sonrası yapılan işlemlerde hata", "DoAfterExecuteAlgorithm", e);
            }
        }

        /// <summary>
        /// Main loop. Each pass takes the first available machine and tries, in order, its fixed
        /// operations, then the non-fixed candidates allowed by resource lifetime using the
        /// splitting policy, then lifetime handling when no candidate remains. A pass that does
        /// nothing stops the loop.
        /// </summary>
        protected override void DoExecuteAlgorithm()
        {
            try
            {
                // Runs the pre-requirement check across all machines once, before the first pass.
                Utility.isPreRequirementDoneControl(MachineList, true);
                while (Utility.ContainsUnScheduledJob(JobList))
                {
                    List<OperationProdResourceMachineInfo> candidateOperationProdResourceMachineInfoList = new List<OperationProdResourceMachineInfo>();

                    bool succeedToScheduleNotBlockOperations = false;

                    // Fills candidateOperationProdResourceMachineInfoList through the ref argument
                    // as well as returning the machine; when the machine is null the pass counts
                    // as failed and the loop ends.
                    Machine firstAvailableMachine = Utility.FindFirstAvailableMachine(MachineList, PassiveMachineAndNewAvailabledatetimeDic, ref candidateOperationProdResourceMachineInfoList);

                    if (firstAvailableMachine != null)
                    {
                        // Keeps the fixed operations whose fixed start time on this machine is at
                        // or before the machine's available time, because Compare below 1 means
                        // earlier or equal. For example, a fixed start of 08:00 with the machine
                        // free at 09:00 is kept, but a fixed start of 10:00 is not.
                        List<OperationProdResourceMachineInfo> fixMachineList = firstAvailableMachine.FixOperationProdResourceMachineInfos.Where(x => DateTime.Compare(x.OperationItem.fixMachineStartTime[firstAvailableMachine.code], firstAvailableMachine.availableTime) < 1).ToList();
                        if (fixMachineList.Count > 0)
                        {
                            succeedToScheduleNotBlockOperations = Utility.prepareOrderSelectAndScheduleOperationProdResourceMachineInfo(JobList, MachineList, PassiveMachineAndNewAvailabledatetimeDic, firstAvailableMachine, fixMachineList, true, preqProdOrderHt, itemProdOrderHt, InlineMachineDic);
                        }

                        if (!succeedToScheduleNotBlockOperations)
                        {
                            // Fixed operations are removed from the general candidates, so they
                            // are scheduled only through the fixed path above, once their fixed
                            // time is reached.
                            candidateOperationProdResourceMachineInfoList = candidateOperationProdResourceMachineInfoList.Where(x => !x.OperationItem.isFixed).ToList();
                            OperationProdResourceMachineInfo selectedCandidateOperationProdResourceMachineInfo = null;
                            List<OperationProdResourceMachineInfo> RemainingLifetimeNotEnoughScheduleList = new List<OperationProdResourceMachineInfo>();

                            // Splits the candidates into those whose resources have enough
                            // lifetime left and those that do not; the second list is filled
                            // through the parameter and used in the else branch below.
                            candidateOperationProdResourceMachineInfoList = SelectJustProdResourcesRemainingLifetimeEnoughToSchedule(candidateOperationProdResourceMachineInfoList, RemainingLifetimeNotEnoughScheduleList);

                            if (candidateOperationProdResourceMachineInfoList.Count > 0)
                            {
                                switch (Utility.JobSplittingPolicy)
                                {
                                    case EJobSplittingPolicy.jsDisable:
                                        succeedToScheduleNotBlockOperations = Utility.prepareOrderSelectAndScheduleOperationProdResourceMachineInfo(JobList, MachineList, PassiveMachineAndNewAvailabledatetimeDic, firstAvailableMachine, candidateOperationProdResourceMachineInfoList, false, preqProdOrderHt, itemProdOrderHt, InlineMachineDic);
                                        break;
                                    case EJobSplittingPolicy.jsSplittingAuto:
                                        // Candidates are sorted with the comparer built from the
                                        // configured sort criteria, and the first one after
                                        // sorting is chosen; the Count check above ensures the
                                        // list is not empty.
                                        candidateOperationProdResourceMachineInfoList.Sort(new BaseCustomComparer(Utility.AlgorithmSortTypeList));
                                        selectedCandidateOperationProdResourceMachineInfo = candidateOperationProdResourceMachineInfoList.First();
                                        // The last boolean tells SplittingAutoScheduling whether
                                        // the chosen job has any pre-requirements.
                                        succeedToScheduleNotBlockOperations = Utility.SplittingAutoScheduling(JobList, selectedCandidateOperationProdResourceMachineInfo, firstAvailableMachine, preqProdOrderHt, itemProdOrderHt, selectedCandidateOperationProdResourceMachineInfo.Job.PreRequirementList.Count > 0, MachineList, PassiveMachineAndNewAvailabledatetimeDic);
                                        break;
                                    case EJobSplittingPolicy.jsSplittingToAllAlternative:
                                        candidateOperationProdResourceMachineInfoList.Sort(new BaseCustomComparer(Utility.AlgorithmSortTypeList));
                                        selectedCandidateOperationProdResourceMachineInfo = candidateOperationProdResourceMachineInfoList.First();
                                        // The pre-requirements and properties are computed before
                                        // TardinessAsHour is read, because the tardiness decides
                                        // which branch follows.
                                        selectedCandidateOperationProdResourceMachineInfo.CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes();
                                        selectedCandidateOperationProdResourceMachineInfo.PrepareProperties();
                                        if (selectedCandidateOperationProdResourceMachineInfo.TardinessAsHour > 0)
                                        {
                                            // A late operation is split over its sibling
                                            // operations grouped by machine code, with the full
                                            // QuantityToSchedule to spread over those
                                            // alternatives.
                                            var SameOperationDic = selectedCandidateOperationProdResourceMachineInfo.OperationItem.siblingOprmiList.GroupBy(x => x.MachineItem.Machine.Code).ToDictionary(x => x.Key, x => x.ToList());
                                            Utility.SplittingToAllAlternativeScheduling(JobList, SameOperationDic, new List<OperationProdResourceMachineInfo>(), selectedCandidateOperationProdResourceMachineInfo.OperationItem.QuantityToSchedule, false, preqProdOrderHt, itemProdOrderHt, MachineList, PassiveMachineAndNewAvailabledatetimeDic);
                                            succeedToScheduleNotBlockOperations = true;
                                        }
                                        else
                                        {
                                            // An operation that is on time is scheduled only on
                                            // the first available machine, together with the
                                            // operations returned by
                                            // PrepareSimmultaneouslyProductJobOperationList, and
                                            // AfterSchedule updates the shared structures
                                            // afterwards.
                                            List<OperationProdResourceMachineInfo> list = selectedCandidateOperationProdResourceMachineInfo.PrepareSimmultaneouslyProductJobOperationList(firstAvailableMachine.OperationProdResourceMachineInfos);
                                            firstAvailableMachine.ScheduleOperationProdResourceMachineInfoItem(list);
                                            Utility.AfterSchedule(JobList, MachineList, PassiveMachineAndNewAvailabledatetimeDic, firstAvailableMachine, list, preqProdOrderHt, itemProdOrderHt);
                                            succeedToScheduleNotBlockOperations = true;
                                        }
                                        break;//case EJobSplittingPolicy.jsSplittingToAllAlternative
                                }
                            }
                            else
                            {
                                // Reached when no candidate has enough resource lifetime. Employee
                                // resources and resources without a lifetime are skipped; the
                                // others are handled when their remaining lifetime is zero or too
                                // short for this operation.
                                foreach (OperationProdResourceMachineInfo item in RemainingLifetimeNotEnoughScheduleList)
                                {
                                    foreach (ProdResourceClass prodResourceItem in item.ProdResourceItems)
                                    {
                                        if (prodResourceItem.ProdResource.ProductionResourceInfo.ProdResourceType != TProdResourceType.prtEmployee && prodResourceItem.ProdResource.ProductionResourceInfo.HasLifetime)
                                        {
                                            double prodResourceRemainingLifetime = prodResourceItem.ProdResource.RemainingLifetime();
                                            if (prodResourceRemainingLifetime == 0 || !item.CheckProdResourcesRemainingLifetimeEnoughToSchedule(prodResourceItem.ProdResourceCode))
                                            {
                                                //operation blocking kaynağı ömrü biten işler temizlenecek ve bakım planı var ise bakım kayıtları eklenecek.
                                                if (Utility.PlanMaintenanceOfOutOfLifetimeOfProdResource && prodResourceItem.ProdResource.ProductionResourceInfo.Maintainable && (prodResourceItem.ProdResource.ProductionResourceInfo.MaxMaintenanceCount == 0 || prodResourceItem.ProdResource.ProductionResourceInfo.MaxMaintenanceCount > prodResourceItem.ProdResource.MaintenancePlanCount))
                                                {
                                                    // The maintenance plan starts at the machine's
                                                    // available time and returns a new minimum start,
                                                    // which is pushed to the operations that use this
                                                    // resource; if the operation still does not fit,
                                                    // only this item's operation is removed.
                                                    DateTime updatedMinStartTimeForOprmi = prodResourceItem.ProdResource.AddMaintenancePlan(firstAvailableMachine.availableTime);
                                                    Utility.UpdateOprmiMinStartTimeForProdResourcesLifetime(prodResourceItem, updatedMinStartTimeForOprmi);
                                                    if (!item.CheckProdResourcesRemainingLifetimeEnoughToSchedule(prodResourceItem.ProdResourceCode))
                                                        Utility.RemoveOutOfLifetimeOprmi(prodResourceItem.ProdResourceCode, MachineList, item);
                                                }
                                                else
                                                {
                                                    // Without maintenance, the removal is called with
                                                    // just the resource code and MachineList, without
                                                    // the item.
                                                    Utility.RemoveOutOfLifetimeOprmis(prodResourceItem.ProdResourceCode, MachineList);
                                                }
                                            }
                                        }
                                    }
                                    // Any lifetime handling counts as progress, so the loop goes
                                    // on; an empty list leaves the flag false.
                                    succeedToScheduleNotBlockOperations = true;
                                }
                            }//else

                        }
                    }
                    // Ends the loop when a pass scheduled nothing, so it cannot loop forever; some
                    // jobs may still be unscheduled when this happens.
                    if (!succeedToScheduleNotBlockOperations)
                    {
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                DoAfterExecuteAlgorithm();
                throw new BaseAlgorithmException("Çizelgelme algoritmasının çalışması sırasında hata", "DoExecuteAlgorithm", e);
            }
        }

        /// <summary>
        /// When resource control is on, each candidate goes either to the returned list or to
        /// RemainingLifetimeNotEnoughScheduleList, according to its own lifetime check. When
        /// control is off, the input list is returned unchanged and the second list stays empty, so
        /// DoExecuteAlgorithm never reaches its lifetime-handling branch.
        /// </summary>
        private List<OperationProdResourceMachineInfo> SelectJustProdResourcesRemainingLifetimeEnoughToSchedule(List<OperationProdResourceMachineInfo> operationProdResourceMachineInfoList, List<OperationProdResourceMachineInfo> RemainingLifetimeNotEnoughScheduleList)
        {
            List<OperationProdResourceMachineInfo> enoughRemainingLifetimeProdResourceOprmiList = new List<OperationProdResourceMachineInfo>();

            if (Utility.ProdResourceControl)
            {
                foreach (OperationProdResourceMachineInfo item in operationProdResourceMachineInfoList)
                {
                    if (item.CheckProdResourcesRemainingLifetimeEnoughToSchedule(""))
                        enoughRemainingLifetimeProdResourceOprmiList.Add(item);
                    else
                        RemainingLifetimeNotEnoughScheduleList.Add(item);
                }

                return enoughRemainingLifetimeProdResourceOprmiList;
            }
            else
                return operationProdResourceMachineInfoList;
        }
    }

}
