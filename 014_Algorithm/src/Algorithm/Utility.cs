/*
 * Schedules operations onto machines using a configurable list of sort criteria. Callers fill the
 * list through AddToAlgorithmSortTypeList before scheduling. The same list feeds
 * BaseCustomComparer both when picking a machine and when picking the job to place on it.
 * prepareOrderSelectAndScheduleOperationProdResourceMachineInfo schedules one candidate and then
 * hands off to ScheduleFlowShopWorkCenterMachines. For flow-shop work centers, that method calls
 * back into the scheduler for the other inline machines, so one placement can cascade along the
 * line. prepareEnumTitle and its helper turn option enums into display titles.
 */
namespace Algorithm
{
    using Dorlevel.Schedule;
    using ScheduleDataModel;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class Utility : BaseUtility
    {
        /// <summary>
        /// The base list starts empty, so with no criteria added the comparer receives an empty
        /// list.
        /// </summary>
        public Utility()
        {
            base.AlgorithmSortTypeList = new List<TAlgorithmSortType>();
        }

        /// <summary>
        /// Appends one criterion parsed from its enum name. Criteria stay in the order they are
        /// added, and that ordered list is what every BaseCustomComparer built here receives.
        /// </summary>
        public void AddToAlgorithmSortTypeList(string psortTypeAsString)
        {
            try
            {
                // "NONE" is skipped and adds nothing. Any other text must parse as a
                // TAlgorithmSortType; a failed parse is rethrown wrapped in
                // ScheduleOptionAddGetException.
                if (psortTypeAsString != "NONE")
                {
                    base.AlgorithmSortTypeList.Add(ParseEnum<TAlgorithmSortType>(psortTypeAsString));
                }
            }
            catch (Exception e)
            {
                throw new ScheduleOptionAddGetException("AddToAlgorithmSortTypeList", e);
            }
        }

        /// <summary>
        /// Fills SetupTimeAsMilliSecond on each candidate, but only when the criteria include
        /// alMINSETUP or alMAXSETUP; otherwise the list is left untouched.
        /// </summary>
        protected override void FindCandidateJobUsageAndAvailableTimesAndPrepareProperties(ref List<BaseOperationProdResourceMachineInfo> OperationProdResourceMachineInfoList, BaseMachine firstAvailableMachine)
        {
            try
            {
                if (base.AlgorithmSortTypeList.Contains(TAlgorithmSortType.alMINSETUP) || base.AlgorithmSortTypeList.Contains(TAlgorithmSortType.alMAXSETUP))
                {
                    foreach (BaseOperationProdResourceMachineInfo item in OperationProdResourceMachineInfoList)
                    {
                        // Finds the first window, from the candidate's MinStartTime, where the
                        // machine and its production resources are both free for setup.
                        AvailableTimeClass setupWindow = item.IntersectAvailableTimeOfMachineAndProdResources(item.MinStartTime, TScheduleInfoType.sitSetupTime);
                        if (setupWindow != null)
                        {
                            // Records the window start as the earliest time the machine is
                            // available for this candidate.
                            item.MinStartTimeForMachineAvailablity.UpdateValue(setupWindow.StartTime, false);
                            double setupTimeAsMilliSeconds = item.CalculateSetupTimeAsMilliSeconds(false, TSetupTimeType.sttAttached, item.MinStartTime);
                            double detachedSetupTimeAsMilliSeconds = item.CalculateSetupTimeAsMilliSeconds(false, TSetupTimeType.sttDetached, item.MinStartTime);
                            // The detached setup time is added only when positive. For example,
                            // attached 600000 ms plus detached 300000 ms gives 900000. Attached
                            // 600000 with detached 0 stays 600000.
                            if (detachedSetupTimeAsMilliSeconds > 0.0)
                            {
                                setupTimeAsMilliSeconds += detachedSetupTimeAsMilliSeconds;
                            }
                            item.SetupTimeAsMilliSecond = setupTimeAsMilliSeconds;
                            // After a successful window the loop moves on, so the throw below is
                            // reached only when no common window exists.
                            continue;
                        }
                        // The exception thrown here is caught by the surrounding catch and wrapped
                        // again in a second BaseAlgorithmException. Processing stops at the first
                        // candidate without a window.
                        throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindIntersectAvailableTimesOfRuntimeForSingleMachine");
                    }
                }
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException("Makine üzerinde çizelgelenebilecek olan işlerin makine ve kaynaklarının uygunluk zamanına göre nasıl yerleşeceği ve yerleştikten sonraki tamamlanma zamanı,  gecikme gibi özelliklerinin bulunması işleminde hata", "FindCandidateJobUsageAndAvailableTimesAndPrepareProperties", e);
            }
        }

        /// <summary>
        /// Returns a display title for an option enum, dispatching on the runtime type. Types other
        /// than the four handled fall back to ToString. A null argument fails every is test and
        /// then throws at ToString.
        /// </summary>
        public static string prepareEnumTitle(object enumVal)
        {
            if (enumVal is TAlgorithmSortType)
            {
                return prepareAlgorithmSortTypeEnumTitle((TAlgorithmSortType) enumVal);
            }
            if (enumVal is ELotValuePolicy)
            {
                return prepareLotValuePolicyTypeEnumTitle((ELotValuePolicy) enumVal);
            }
            if (enumVal is EJobSplittingPolicy)
            {
                return prepareJobSplittingPolicyTypeEnumTitle((EJobSplittingPolicy) enumVal);
            }
            if (enumVal is EProdResourcePolicy)
            {
                return prepareProdResourcePolicyTypeEnumTitle((EProdResourcePolicy) enumVal);
            }
            return enumVal.ToString();
        }

        /// <summary>
        /// Maps each sort criterion to its title. Values not listed in the switch return an empty
        /// string.
        /// </summary>
        private static string prepareAlgorithmSortTypeEnumTitle(TAlgorithmSortType enumVal)
        {
            switch (enumVal)
            {
                case TAlgorithmSortType.alEDD:
                    return "Teslim tarihi (Küçükten büyüğe)";

                case TAlgorithmSortType.alLDD:
                    return "Teslim tarihi (Büyükten küçüğe)";

                case TAlgorithmSortType.alMINSETUP:
                    return "Hazırlık süresi (Küçükten büyüğe)";

                case TAlgorithmSortType.alMAXSETUP:
                    return "Hazırlık süresi (Büyükten küçüğe)";

                case TAlgorithmSortType.alSPT:
                    return "İşlem süresi (Küçükten büyüğe)";

                case TAlgorithmSortType.alLPT:
                    return "İşlem süresi (Büyükten küçüğe)";

                case TAlgorithmSortType.alPRODORPRIASC:
                    return "İşemri önceliği (Küçükten büyüğe)";

                case TAlgorithmSortType.alPRODORPRIDESC:
                    return "İşemri önceliği (Büyükten küçüğe)";

                case TAlgorithmSortType.alREMOPASC:
                    return "Kalan operasyon sayısı (Küçükten büyüğe)";

                case TAlgorithmSortType.alREMOPDESC:
                    return "Kalan operasyon sayısı (Büyükten küçüğe)";
            }
            return "";
        }

        /// <summary>
        /// Factory override the base class calls to build a machine; here it always returns this
        /// assembly's Machine type.
        /// </summary>
        protected override BaseMachine YeniMachineOlustur(IScheduleData ScheduleData, IMachine machine)
        {
            return new Machine(ScheduleData, machine);
        }

        /// <summary>
        /// Ranks the candidates with the configured criteria and returns the code of the machine
        /// owning the top one.
        /// </summary>
        protected override string OrderListAndSelectFirstAvailableMachineCode(List<BaseOperationProdResourceMachineInfo> OperationProdResourceMachineInfoList)
        {
            string code;
            try
            {
                // Sorting a copy keeps the caller's list order unchanged; this differs from the
                // scheduling method, which sorts its list in place.
                List<BaseOperationProdResourceMachineInfo> list = OperationProdResourceMachineInfoList.ToList<BaseOperationProdResourceMachineInfo>();
                list.Sort(new BaseCustomComparer(base.AlgorithmSortTypeList));
                // An empty list makes First throw, and that exception surfaces wrapped in
                // BaseAlgorithmException.
                code = list.First<BaseOperationProdResourceMachineInfo>().MachineItem.Machine.Code;
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException("Aynı anda uygun olacak makineler arasından verilen kriterlere göre sıralama yapılıp en uygun olanının seçilmesi işleminde hata", "OrderListAndSelectFirstAvailableMachineCode", e);
            }
            return code;
        }

        /// <summary>
        /// Picks a candidate for firstAvailableMachine, schedules it, and updates shared state. It
        /// returns true only when a placement was made. If selectedOprmi is given, that candidate
        /// is used as is and the list is not sorted; otherwise the best candidate by the criteria
        /// is taken. Flow-shop cascading calls re-enter this method with selectedOprmi set.
        /// </summary>
        public bool prepareOrderSelectAndScheduleOperationProdResourceMachineInfo(Dictionary<string, Job> JobList, List<BaseMachine> MachineList, Dictionary<BaseMachine, DateTime> PassiveMachineAndNewAvailabledatetimeDic, BaseMachine firstAvailableMachine, List<BaseOperationProdResourceMachineInfo> OperationProdResourceMachineInfoList, bool isFixedJobScheduling, Hashtable preqProdOrderHt, Hashtable itemProdOrderHt, Dictionary<string, List<BaseMachine>> InlineMachineDic, BaseOperationProdResourceMachineInfo selectedOprmi = null)
        {
            bool isSchedulingDone;
            try
            {
                OperationProdResourceMachineInfo item = null;
                if (selectedOprmi == null)
                {
                    // This sort reorders the caller's list in place. The first element must be an
                    // OperationProdResourceMachineInfo, or the cast throws.
                    OperationProdResourceMachineInfoList.Sort(new BaseCustomComparer(base.AlgorithmSortTypeList));
                    item = (OperationProdResourceMachineInfo) OperationProdResourceMachineInfoList.First<BaseOperationProdResourceMachineInfo>();
                }
                else
                {
                    item = (OperationProdResourceMachineInfo) selectedOprmi;
                }
                // Prerequisite checks and property preparation must run before the test below,
                // because they set isPreRequirementDone and AvailableTimeItems.
                item.CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes(false, false);
                item.PrepareProperties(false);
                // With unmet prerequisites or no available time, nothing is scheduled and the
                // method returns false.
                if (item.isPreRequirementDone && (item.AvailableTimeItems.Count > 0))
                {
                    List<BaseOperationProdResourceMachineInfo> collection;
                    // Fixed-job scheduling places only the chosen item. Otherwise the item builds
                    // a group from the machine's candidates, and the whole group is scheduled
                    // together.
                    if (isFixedJobScheduling)
                    {
                        collection = new List<BaseOperationProdResourceMachineInfo>();
                        collection.Add(item);
                    }
                    else
                    {
                        collection = item.PrepareSimmultaneouslyProductJobOperationList(firstAvailableMachine.OperationProdResourceMachineInfos);
                    }
                    firstAvailableMachine.ScheduleOperationProdResourceMachineInfoItem(collection);
                    // AfterSchedule receives the same collection that was just scheduled, so every
                    // item in it is treated as placed.
                    AfterSchedule(JobList, MachineList, PassiveMachineAndNewAvailabledatetimeDic, firstAvailableMachine, collection, preqProdOrderHt, itemProdOrderHt, false);
                    if (isFixedJobScheduling)
                    {
                        // Removing the scheduled item from the machine's fixed list keeps it from
                        // being offered again.
                        firstAvailableMachine.FixOperationProdResourceMachineInfos.Remove(item);
                    }
                    // Runs after the item's own scheduling and AfterSchedule, so any cascaded
                    // placements on inline machines start from the updated state.
                    ScheduleFlowShopWorkCenterMachines(JobList, MachineList, PassiveMachineAndNewAvailabledatetimeDic, firstAvailableMachine, OperationProdResourceMachineInfoList, isFixedJobScheduling, preqProdOrderHt, itemProdOrderHt, item, selectedOprmi, InlineMachineDic);
                    isSchedulingDone = true;
                }
                else
                {
                    isSchedulingDone = false;
                }
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException("En uygun makine olarak seçilen " + firstAvailableMachine.SampleMachine.MachineInfo.Code + " makinesi üzerinde yapılabilecek işlerin sıralanıp, bir işin seçilip, çizelgelenmesi ve gerekli güncelleme işlemlerinin yapılması sırasında hata", "prepareOrderSelectAndScheduleOperationProdResourceMachineInfo", e);
            }
            return isSchedulingDone;
        }

        /// <summary>
        /// Continues scheduling along a flow-shop work center after an item was placed on
        /// firstAvailableMachine. Each follow-up placement calls
        /// prepareOrderSelectAndScheduleOperationProdResourceMachineInfo with a selected candidate.
        /// That call comes back here, so the cascade moves machine by machine until no further
        /// candidate qualifies.
        /// </summary>
        private void ScheduleFlowShopWorkCenterMachines(Dictionary<string, Job> JobList, List<BaseMachine> MachineList, Dictionary<BaseMachine, DateTime> PassiveMachineAndNewAvailabledatetimeDic, BaseMachine firstAvailableMachine, List<BaseOperationProdResourceMachineInfo> OperationProdResourceMachineInfoList, bool isFixedJobScheduling, Hashtable preqProdOrderHt, Hashtable itemProdOrderHt, OperationProdResourceMachineInfo OperationProdResourceMachineInfoItem, BaseOperationProdResourceMachineInfo selectedOprmi, Dictionary<string, List<BaseMachine>> InlineMachineDic)
        {
            try
            {
                IWorkCenter workCenter = firstAvailableMachine.SampleMachine.WorkCenter;
                // Proceeds only for flow-shop work centers. Without a selected candidate, the
                // machine must be the first of its work center or the start machine code must be
                // zero. With a selected candidate, as in every recursive call, the work center
                // check alone decides.
                if (workCenter.FlowShopWorkCenter && ((((selectedOprmi == null) && Utils.IsFirstMachineOfWorkCenter(firstAvailableMachine.SampleMachine, workCenter)) || (workCenter.FlowShopStartMachineCode == 0)) || (selectedOprmi != null)))
                {
                    string scheduledPONumber = OperationProdResourceMachineInfoItem.Job.ProductionOrder.Number;
                    // The scheduled item either finishes its job's operation list or has a next
                    // operation; the two branches below handle those cases.
                    if (OperationProdResourceMachineInfoItem.isLastOprOnJobOperationList)
                    {
                        List<BaseMachine> inlineMachines = null;
                        // Inline machines are looked up by the start machine code when it is
                        // positive, otherwise by the work center code with the "I##" prefix. A
                        // missing key throws and is wrapped below.
                        if (workCenter.FlowShopStartMachineCode > 0)
                        {
                            inlineMachines = InlineMachineDic[workCenter.FlowShopStartMachineCode.ToString()];
                        }
                        else
                        {
                            inlineMachines = InlineMachineDic["I##" + workCenter.Code];
                        }
                        foreach (BaseMachine machine in inlineMachines)
                        {
                            if (machine.code != firstAvailableMachine.code)
                            {
                                // Selects candidates on the other machine whose production order
                                // number appears in the inner table that preqProdOrderHt stores
                                // under the just-scheduled order. If the scheduled order has no
                                // entry, nothing is selected.
                                List<BaseOperationProdResourceMachineInfo> source = machine.OperationProdResourceMachineInfos.Where<BaseOperationProdResourceMachineInfo>(delegate (BaseOperationProdResourceMachineInfo x) {
                                    return preqProdOrderHt.ContainsKey(scheduledPONumber) && ((Hashtable) preqProdOrderHt[scheduledPONumber]).ContainsKey(x.Job.ProductionOrder.Number);
                                }).ToList<BaseOperationProdResourceMachineInfo>();
                                if (source.Count > 0)
                                {
                                    // Only the first matching candidate is considered. If its
                                    // prerequisites are not yet marked done, the matches are
                                    // re-checked before testing again.
                                    OperationProdResourceMachineInfoItem = (OperationProdResourceMachineInfo) source.First<BaseOperationProdResourceMachineInfo>();
                                    if (!OperationProdResourceMachineInfoItem.isPreRequirementDone)
                                    {
                                        isPreRequirementDoneControl(source, false);
                                    }
                                    if (OperationProdResourceMachineInfoItem.isPreRequirementDone)
                                    {
                                        prepareOrderSelectAndScheduleOperationProdResourceMachineInfo(JobList, MachineList, PassiveMachineAndNewAvailabledatetimeDic, machine, OperationProdResourceMachineInfoList, isFixedJobScheduling, preqProdOrderHt, itemProdOrderHt, InlineMachineDic, OperationProdResourceMachineInfoItem);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Locates the scheduled operation in its job's operation list in order to
                        // find the following operation.
                        Operation currentOperation = OperationProdResourceMachineInfoItem.Job.OperationList.FirstOrDefault<Operation>(delegate (Operation y) {
                            return y.OperationItem == OperationProdResourceMachineInfoItem.Operation;
                        });
                        if (currentOperation != null)
                        {
                            int currentIndex = OperationProdResourceMachineInfoItem.Job.OperationList.IndexOf(currentOperation);
                            // Guards against the operation being absent or last, in which case
                            // there is no next operation to cascade.
                            if ((currentIndex > -1) && ((currentIndex + 1) < OperationProdResourceMachineInfoItem.Job.OperationList.Count))
                            {
                                Operation nextOperation = OperationProdResourceMachineInfoItem.Job.OperationList[currentIndex + 1];
                                List<BaseMachine> inlineMachines = null;
                                if (workCenter.FlowShopStartMachineCode > 0)
                                {
                                    inlineMachines = InlineMachineDic[workCenter.FlowShopStartMachineCode.ToString()];
                                }
                                else
                                {
                                    inlineMachines = InlineMachineDic["I##" + workCenter.Code];
                                }
                                foreach (BaseMachine inlineMachine in inlineMachines)
                                {
                                    // Only other machines whose own work center code matches this
                                    // work center are considered.
                                    if ((inlineMachine.code != firstAvailableMachine.code) && (string.Compare(inlineMachine.SampleMachine.WorkCenterCode, workCenter.Code) == 0))
                                    {
                                        // A candidate qualifies when its OperationItem equals the
                                        // next operation, and only the first qualifying one per
                                        // machine is scheduled.
                                        List<BaseOperationProdResourceMachineInfo> nextOperationCandidates = inlineMachine.OperationProdResourceMachineInfos.Where<BaseOperationProdResourceMachineInfo>(x => x.OperationItem == nextOperation).ToList<BaseOperationProdResourceMachineInfo>();
                                        if (nextOperationCandidates.Count > 0)
                                        {
                                            OperationProdResourceMachineInfoItem = (OperationProdResourceMachineInfo) nextOperationCandidates.First<BaseOperationProdResourceMachineInfo>();
                                            // Unlike the last-operation branch, this call is made
                                            // without a prerequisite check here; the called method
                                            // performs its own check and returns false when it is
                                            // unmet.
                                            prepareOrderSelectAndScheduleOperationProdResourceMachineInfo(JobList, MachineList, PassiveMachineAndNewAvailabledatetimeDic, inlineMachine, OperationProdResourceMachineInfoList, isFixedJobScheduling, preqProdOrderHt, itemProdOrderHt, InlineMachineDic, OperationProdResourceMachineInfoItem);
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
                throw new BaseAlgorithmException("Akış tipli istasyon olup olmadığının kontrolu ve akış tipli ise istasyonda yapılabilecek diğer işlerin çizelgelenmesi sırasında hata", "ScheduleFlowShopWorkCenterMachines", e);
            }
        }
    }
}
