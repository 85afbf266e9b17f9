using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ScheduleDataModel;

namespace Dorlevel.Schedule
{
    /// <summary>
    /// Shared helpers of the scheduler: unit and time conversions, run times, lot values, schedule
    /// records on a machine, the job list, started records, the two job-splitting schedulers and
    /// the run's log files.
    /// </summary>
    public static class Utils
    {
        public const double cnsCompareEpsilonValue = 0.0001;
        public const double cnsCompareMillisecondsEpsilonValue = 1;

        /// <summary>
        /// Resource code -> ProdResource, with the candidates that use that resource.
        /// </summary>
        public static Hashtable prodResourceOprmiListHash = new Hashtable();
        /// <summary>
        /// Order number and operation code -> the lots of that operation not yet consumed.
        /// </summary>
        public static Hashtable oprLotValueHash = new Hashtable();

        public static string SchedulingLogFilePath;
        public static string SchedulingPreReqLogFilePath;

        /// <summary>
        /// -1, 0 or 1 as a is below, within epsilon of, or above b.
        /// </summary>
        public static int CompareValue(double a, double b, double epsilon)
        {
            if (Math.Abs(a - b) <= epsilon) return 0;
            return a < b ? -1 : 1;
        }

        public static string GetListKey(IJob job)
        {
            return job.ProductionOrder.Number;
        }

        public static string GetOprLotValueHashKey(string productionOrderNumber, IOperation operation)
        {
            return productionOrderNumber + "#" + operation.Code;
        }

        public static bool ilkOperasyonmu(BaseOperationProdResourceMachineInfo oprmi)
        {
            return oprmi.isFirstOprOnJobOperationList;
        }

        public static double ConvertQuUnitToQuUnit1(IProduct product, double quantity, int unit)
        {
            return quantity * product.UnitConversionFactor(unit);
        }

        public static double ConvertTimeToMilliSecond(double value, TTimeUnit unit)
        {
            switch (unit)
            {
                case TTimeUnit.tuMinute: return value * 60000;
                case TTimeUnit.tuHour: return value * 3600000;
                case TTimeUnit.tuDay: return value * 86400000;
                default: return value * 1000;
            }
        }

        public static double ConvertTimeTo(double value, TTimeUnit fromUnit, TTimeUnit toUnit)
        {
            return ConvertTimeToMilliSecond(value, fromUnit) / ConvertTimeToMilliSecond(1, toUnit);
        }

        public static bool IsFirstMachineOfWorkCenter(IMachine machine, IWorkCenter workCenter)
        {
            return workCenter.FlowShopStartMachineCode.ToString() == machine.Code;
        }

        /// <summary>
        /// The machine runs RunTime per ProductionQuantity. Ovens and boilers run one full cycle
        /// for a load, and an infinite subcontractor takes its RunTime whatever the quantity. A
        /// continuous machine needs RunTime for the first unit to pass and the cycle for each
        /// further one. Manual assembly divides the time among its workers.
        /// </summary>
        public static double GetJobOperationRunTimeForQuantityAsMilliSeconds(IJob job, IOperation operation, IMachine machine, IProduct product, double quantity)
        {
            double runTime = ConvertTimeToMilliSecond(machine.RunTime, machine.RunTimeUnit);
            if (CompareValue(quantity, 0, cnsCompareEpsilonValue) <= 0) return 0;
            switch (machine.Type)
            {
                case TMachineType.mtOven:
                case TMachineType.mtBoiler:
                    return runTime;
                case TMachineType.mtSubcontractor:
                    if (machine.InfinityCapacity) return runTime;
                    break;
                case TMachineType.mtContinuousOven:
                case TMachineType.mtAssemblyLine:
                    return runTime + GetJobOperationRunTimeOfSecondpartofCountinouosMachineForQuantityAsMilliSeconds(job, operation, machine, quantity - 1);
            }
            double result = runTime * quantity / ConvertQuUnitToQuUnit1(product, machine.ProductionQuantity, machine.ProductionQuantityUnit);
            if (machine.Type == TMachineType.mtManuelAssembly && machine.ProcessorCount > 1)
                result = result / machine.ProcessorCount;
            return result;
        }

        public static double GetJobOperationRunTimeOfSecondpartofCountinouosMachineForQuantityAsMilliSeconds(IJob job, IOperation operation, IMachine machine, double quantity)
        {
            double runTime = ConvertTimeToMilliSecond(machine.RunTime, machine.RunTimeUnit);
            return Math.Max(0, quantity) * runTime / ConvertQuUnitToQuUnit1(job.Product, machine.ProductionQuantity, machine.ProductionQuantityUnit);
        }

        /// <summary>
        /// Spreads the quantity over the slices by their share of the run time.
        /// </summary>
        public static void setAvailableTimesQuantities(List<AvailableTimeClass> avtimeItems, double runTimeAsMilliSecond, double quantity)
        {
            double given = 0;
            for (int i = 0; i < avtimeItems.Count; i++)
            {
                AvailableTimeClass item = avtimeItems[i];
                if (i == avtimeItems.Count - 1)
                    item.Quantity = quantity - given;
                else
                    item.Quantity = runTimeAsMilliSecond > 0 ? quantity * item.TotalMilliSeconds / runTimeAsMilliSecond : 0;
                given += item.Quantity;
            }
        }

        /// <summary>
        /// The prerequisite quantity that makes the quantity: one unit of the prerequisite makes
        /// UnitPreRequirementQuantity units (see HowManyCanProduced).
        /// </summary>
        public static double GetPreRequirementQuantityForQuantity(IPreRequirement preReq, double quantity)
        {
            return quantity / preReq.UnitPreRequirementQuantity;
        }

        /// <summary>
        /// With forAvailability only the records that block the machine count.
        /// </summary>
        public static IJobScheduleInfo GetFirstScheduleInfoOnMachine(IJobScheduleInfoList list, string machineCode, bool forAvailability)
        {
            return ScheduleInfosOnMachine(list, machineCode, forAvailability).OrderBy(x => x.StartDate).FirstOrDefault();
        }

        public static IJobScheduleInfo GetLastScheduleInfoOnMachine(IJobScheduleInfoList list, string machineCode, bool forAvailability)
        {
            return ScheduleInfosOnMachine(list, machineCode, forAvailability).OrderBy(x => x.EndDate).LastOrDefault();
        }

        private static List<IJobScheduleInfo> ScheduleInfosOnMachine(IJobScheduleInfoList list, string machineCode, bool forAvailability)
        {
            List<IJobScheduleInfo> result = new List<IJobScheduleInfo>();
            if (list == null) return result;
            for (int i = 0; i < list.JobScheduleInfoCount; i++)
            {
                IJobScheduleInfo info = list.GetScheduleInfo(i);
                if (info.MachineCode == machineCode && (!forAvailability || info.UseForAvailability))
                    result.Add(info);
            }
            return result;
        }

        /// <summary>
        /// The lots in which a placed operation hands its output on, from its schedule records.
        /// With lot control each record is cut into lots of the machine's transfer quantity, each
        /// ready when its share of the record is done; without it the whole quantity is ready at
        /// the end. Once the operation is fully placed the lots are kept in oprLotValueHash, and
        /// Schedule takes the consumed quantities off there; callers get copies of what is left.
        /// </summary>
        public static List<CandidateUsageClass> GetLotValueList(IScheduleData ScheduleData, IJob activeJob, IOperation activeJobOperation, IProduct activeProduct, bool forPrevOpr, string productionOrderNumber)
        {
            string key = GetOprLotValueHashKey(activeJob.ProductionOrder.Number, activeJobOperation);
            List<CandidateUsageClass> lots = (List<CandidateUsageClass>)oprLotValueHash[key];
            if (lots == null)
            {
                lots = new List<CandidateUsageClass>();
                List<IJobScheduleInfo> infos = new List<IJobScheduleInfo>();
                IJobScheduleInfoList list = activeJobOperation.ScheduleInfoList;
                for (int i = 0; i < list.JobScheduleInfoCount; i++)
                    if (list.GetScheduleInfo(i).ScheduleInfoType == TScheduleInfoType.sitSchedule)
                        infos.Add(list.GetScheduleInfo(i));
                infos = infos.OrderBy(x => x.EndDate).ToList();
                if (!BaseUtility.canLotSizeControl())
                {
                    if (infos.Count > 0)
                        lots.Add(NewLot(activeJob, activeJobOperation, infos.Last(), infos.First().StartDate, infos.Last().EndDate, infos.Sum(x => x.OperationQuantity)));
                }
                else
                {
                    foreach (IJobScheduleInfo info in infos)
                    {
                        double lotSize = Math.Max(1, BaseUtility.GetQuantityToNextOperationAsQuUnit1(activeJob, activeJobOperation, FindMachine(activeJobOperation, info.MachineCode)));
                        double span = (info.EndDate - info.StartDate).TotalMilliseconds;
                        double done = 0;
                        while (CompareValue(done, info.OperationQuantity, cnsCompareEpsilonValue) < 0)
                        {
                            double lot = Math.Min(lotSize, info.OperationQuantity - done);
                            DateTime lotStart = info.StartDate.AddMilliseconds(span * done / info.OperationQuantity);
                            done += lot;
                            lots.Add(NewLot(activeJob, activeJobOperation, info, lotStart, info.StartDate.AddMilliseconds(span * done / info.OperationQuantity), lot));
                        }
                    }
                }
                if (activeJobOperation.IsScheduled)
                    oprLotValueHash[key] = lots;
            }
            return lots.Where(x => CompareValue(x.Quantity, 0, cnsCompareEpsilonValue) == 1)
                .Select(x => NewLot(activeJob, activeJobOperation, x.MachineCode, x.UsingProcessorCount, x.StartDate, x.EndDate, x.Quantity)).ToList();
        }

        private static IMachine FindMachine(IOperation operation, string machineCode)
        {
            for (int i = 0; i < operation.MachineList.MachineCount; i++)
                if (operation.MachineList.GetMachine(i).Code == machineCode)
                    return operation.MachineList.GetMachine(i);
            return operation.MachineList.GetMachine(0);
        }

        private static CandidateUsageClass NewLot(IJob job, IOperation operation, IJobScheduleInfo info, DateTime start, DateTime end, double quantity)
        {
            return NewLot(job, operation, info.MachineCode, info.UsingProcessorCount, start, end, quantity);
        }

        private static CandidateUsageClass NewLot(IJob job, IOperation operation, string machineCode, double usingProcessorCount, DateTime start, DateTime end, double quantity)
        {
            CandidateUsageClass cju = new CandidateUsageClass(job, operation, machineCode, usingProcessorCount);
            cju.StartDate = start;
            cju.EndDate = end;
            cju.Quantity = quantity;
            return cju;
        }

        /// <summary>
        /// The search limit for a common free window is the schedule's horizon, at least 30 days.
        /// </summary>
        public static int GetEndLessLoopDayRange(IScheduleData ScheduleData)
        {
            return Math.Max(30, (int)Math.Ceiling((ScheduleData.EndDate - ScheduleData.StartDate).TotalDays));
        }

        /// <summary>
        /// Wraps every job with an operation still to place. preqProdOrderHt gets, for each order
        /// that makes a prerequisite, the orders that need it; itemProdOrderHt, for each
        /// prerequisite item, the orders that need it.
        /// </summary>
        public static Dictionary<string, Job> PrepareJobItemList(IScheduleData ScheduleData, Hashtable preqProdOrderHt, Hashtable itemProdOrderHt)
        {
            Dictionary<string, Job> jobList = new Dictionary<string, Job>();
            IJobList jobs = ScheduleData.JobList;
            for (int i = 0; i < jobs.JobCount; i++)
            {
                IJob jobItem = jobs.GetJob(i);
                try
                {
                    if (jobItem.OperationList.OperationCount == 0)
                        throw new BaseAlgorithmException(jobItem.ProductionOrder.Number + " numaralı işemrinin operasyonu yok", "PrepareJobItemList");
                    Job job = new Job(jobItem);
                    if (job.OperationList.All(x => x.OperationItem.IsScheduled)) continue;
                    jobList.Add(job.GetListKey(), job);
                }
                catch (Exception e)
                {
                    BaseUtility.ErrorList.Add(new BaseAlgorithmWarnings(jobItem.ProductionOrder.Number, jobItem.ProductionOrder.Number + " numaralı işemrinin çizelgelemeye hazırlanması işleminde hata", "PrepareJobItemList", e));
                }
            }
            foreach (Job job in jobList.Values)
            {
                foreach (PreRequirement pr in job.PreRequirementList)
                {
                    IProduct product = pr.PreRequirementItem.Product;
                    AddToHt(itemProdOrderHt, product.Code, job.ProductionOrder.Number);
                    foreach (Job producer in jobList.Values.Where(x => x.ProductionOrder.ItemCode == product.Code && x.ProductionOrder.ConfigCode == product.ConfigCode))
                        AddToHt(preqProdOrderHt, producer.ProductionOrder.Number, job.ProductionOrder.Number);
                }
            }
            return jobList;
        }

        private static void AddToHt(Hashtable ht, string key, string value)
        {
            if (!ht.ContainsKey(key)) ht.Add(key, new Hashtable());
            ((Hashtable)ht[key])[value] = value;
        }

        public static bool ContainsUnScheduledJob(Dictionary<string, Job> JobList)
        {
            return JobList.Values.Any(j => j.OperationList.Any(o => !o.OperationItem.IsScheduled));
        }

        /// <summary>
        /// Operations already started before the schedule start keep their records; what those
        /// records made counts as placed, and only the rest is scheduled. An operation left with
        /// nothing to make is done and its candidates leave the machines.
        /// </summary>
        public static void ScheduleStartedAndNotFinishedUakRecordOperations(IScheduleData ScheduleData, Dictionary<string, Job> JobList, List<BaseMachine> MachineList)
        {
            foreach (Job job in JobList.Values)
            {
                foreach (Operation operation in job.OperationList.Where(x => !x.OperationItem.IsScheduled))
                {
                    IJobScheduleInfoList list = operation.OperationItem.ScheduleInfoList;
                    double done = 0;
                    for (int i = 0; i < list.JobScheduleInfoCount; i++)
                    {
                        IJobScheduleInfo info = list.GetScheduleInfo(i);
                        if (info.ScheduleInfoType == TScheduleInfoType.sitSchedule && info.StartDate < ScheduleData.StartDate)
                            done += info.OperationQuantity;
                    }
                    if (CompareValue(done, 0, cnsCompareEpsilonValue) <= 0) continue;
                    operation.ScheduledQuantity += done;
                    WriteLog(job.ProductionOrder.Number + " " + operation.OperationItem.Code + " başlamış kayıt miktarı: " + done);
                    if (CompareValue(operation.ScheduledQuantity, operation.QuantityToSchedule, cnsCompareEpsilonValue) >= 0)
                    {
                        operation.OperationItem.IsScheduled = true;
                        foreach (BaseOperationProdResourceMachineInfo oprmi in operation.siblingOprmiList)
                        {
                            oprmi.AvailableMachine.OperationProdResourceMachineInfos.Remove(oprmi);
                            oprmi.AvailableMachine.FixOperationProdResourceMachineInfos.Remove(oprmi);
                        }
                    }
                    else
                        foreach (BaseOperationProdResourceMachineInfo oprmi in operation.siblingOprmiList)
                            oprmi.ProductionOperationQuantity = operation.QuantityToSchedule - operation.ScheduledQuantity;
                }
            }
        }

        /// <summary>
        /// Automatic splitting. An operation that finishes on time on the chosen machine, or whose
        /// job has prerequisites (their lots are booked by one placement), is placed whole there.
        /// A late one is shared with the other machines that can start before it would end, so
        /// that all parts end together.
        /// </summary>
        public static bool SplittingAutoScheduling(Dictionary<string, Job> JobList, BaseOperationProdResourceMachineInfo selectedOprmi, BaseMachine firstAvailableMachine, Hashtable preqProdOrderHt, Hashtable itemProdOrderHt, bool hasPreRequirement, List<BaseMachine> MachineList, Dictionary<BaseMachine, DateTime> PassiveMachineAndNewAvailabledatetimeDic)
        {
            selectedOprmi.CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes(false, false);
            selectedOprmi.PrepareProperties(false);
            if (!selectedOprmi.isPreRequirementDone || selectedOprmi.AvailableTimeItems.Count == 0)
                return false;
            List<BaseOperationProdResourceMachineInfo> parts = new List<BaseOperationProdResourceMachineInfo>() { selectedOprmi };
            if (!hasPreRequirement && selectedOprmi.TardinessAsHour > 0)
                parts.AddRange(OnePerMachine(selectedOprmi.OperationItem.siblingOprmiList, MachineList)
                    .Where(x => x.MachineItem.Machine.Code != selectedOprmi.MachineItem.Machine.Code && x.MinStartTime < selectedOprmi.CompletionTime));
            if (parts.Count == 1)
            {
                List<BaseOperationProdResourceMachineInfo> operationItemList = selectedOprmi.PrepareSimmultaneouslyProductJobOperationList(firstAvailableMachine.OperationProdResourceMachineInfos);
                firstAvailableMachine.ScheduleOperationProdResourceMachineInfoItem(operationItemList);
                BaseUtility.AfterSchedule(JobList, MachineList, PassiveMachineAndNewAvailabledatetimeDic, firstAvailableMachine, operationItemList, preqProdOrderHt, itemProdOrderHt, false);
                return true;
            }
            return ScheduleParts(JobList, parts, selectedOprmi.OperationItem.QuantityToSchedule - selectedOprmi.OperationItem.ScheduledQuantity, false, false, preqProdOrderHt, itemProdOrderHt, MachineList, PassiveMachineAndNewAvailabledatetimeDic, new List<BaseOperationProdResourceMachineInfo>());
        }

        /// <summary>
        /// Shares the quantity among every alternative machine (one candidate each, by machine
        /// code) by their speed; the placed candidates are added to scheduledList.
        /// </summary>
        public static bool SplittingToAllAlternativeScheduling(Dictionary<string, Job> JobList, Dictionary<string, List<BaseOperationProdResourceMachineInfo>> oprmiListDictByMachine, List<BaseOperationProdResourceMachineInfo> scheduledList, double quantity, bool forScheduledandNotFinished, Hashtable preqProdOrderHt, Hashtable itemProdOrderHt, List<BaseMachine> MachineList, Dictionary<BaseMachine, DateTime> PassiveMachineAndNewAvailabledatetimeDic)
        {
            List<BaseOperationProdResourceMachineInfo> parts = OnePerMachine(oprmiListDictByMachine.Values.SelectMany(x => x), MachineList);
            if (parts.Count == 0) return false;
            return ScheduleParts(JobList, parts, quantity, true, forScheduledandNotFinished, preqProdOrderHt, itemProdOrderHt, MachineList, PassiveMachineAndNewAvailabledatetimeDic, scheduledList);
        }

        private static List<BaseOperationProdResourceMachineInfo> OnePerMachine(IEnumerable<BaseOperationProdResourceMachineInfo> oprmis, List<BaseMachine> MachineList)
        {
            return oprmis.Where(x => x.isPreRequirementDone && MachineList.Contains(x.AvailableMachine) && x.AvailableMachine.OperationProdResourceMachineInfos.Contains(x))
                .GroupBy(x => x.MachineItem.Machine.Code).Select(g => g.OrderBy(x => x.MinStartTime).First()).ToList();
        }

        /// <summary>
        /// Each machine i starts at s(i) and makes r(i) units per millisecond. Shared to all, each
        /// gets its speed's share of the quantity. Otherwise the parts end together: the common end
        /// T solves sum r(i) * (T - s(i)) = quantity, and machines that would get nothing are
        /// dropped and T is solved again. The parts are placed one by one, the last taking what is
        /// left.
        /// </summary>
        private static bool ScheduleParts(Dictionary<string, Job> JobList, List<BaseOperationProdResourceMachineInfo> candidates, double quantity, bool toAll, bool forScheduledandNotFinished, Hashtable preqProdOrderHt, Hashtable itemProdOrderHt, List<BaseMachine> MachineList, Dictionary<BaseMachine, DateTime> PassiveMachineAndNewAvailabledatetimeDic, List<BaseOperationProdResourceMachineInfo> scheduledList)
        {
            DateTime origin = candidates.Min(x => x.MinStartTime);
            Dictionary<BaseOperationProdResourceMachineInfo, double> rate = candidates.ToDictionary(x => x, x => quantity / Math.Max(1, x.CalculateRunTimeAsMilliSecond(quantity)));
            List<BaseOperationProdResourceMachineInfo> used = candidates.ToList();
            Dictionary<BaseOperationProdResourceMachineInfo, double> share = used.ToDictionary(x => x, x => quantity * rate[x] / used.Sum(y => rate[y]));
            while (!toAll)
            {
                double t = (quantity + used.Sum(x => rate[x] * (x.MinStartTime - origin).TotalMilliseconds)) / used.Sum(x => rate[x]);
                share = used.ToDictionary(x => x, x => rate[x] * (t - (x.MinStartTime - origin).TotalMilliseconds));
                if (used.Count == 1 || share.Values.All(x => x > 0)) break;
                used = used.Where(x => share[x] > 0).ToList();
            }
            bool placed = false;
            double left = quantity;
            for (int i = 0; i < used.Count && CompareValue(left, 0, cnsCompareEpsilonValue) == 1; i++)
            {
                BaseOperationProdResourceMachineInfo oprmi = used[i];
                oprmi.ProductionOperationQuantity = i == used.Count - 1 ? left : Math.Min(left, Math.Max(1, Math.Round(share[oprmi])));
                oprmi.CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes(false, false);
                oprmi.PrepareProperties(false);
                if (oprmi.AvailableTimeItems.Count == 0) continue;
                List<BaseOperationProdResourceMachineInfo> partList = new List<BaseOperationProdResourceMachineInfo>() { oprmi };
                oprmi.AvailableMachine.ScheduleOperationProdResourceMachineInfoItem(partList);
                BaseUtility.AfterSchedule(JobList, MachineList, PassiveMachineAndNewAvailabledatetimeDic, oprmi.AvailableMachine, partList, preqProdOrderHt, itemProdOrderHt, forScheduledandNotFinished);
                scheduledList.Add(oprmi);
                left -= oprmi.ProductionOperationQuantity;
                placed = true;
                WriteLog(oprmi.Job.ProductionOrder.Number + " " + oprmi.Operation.Code + " " + oprmi.MachineItem.Machine.Code + " bölünmüş parça: " + oprmi.ProductionOperationQuantity + " " + oprmi.StartTime + " - " + oprmi.CompletionTime);
            }
            Operation operation = candidates[0].OperationItem;
            if (!operation.OperationItem.IsScheduled)
                foreach (BaseOperationProdResourceMachineInfo oprmi in operation.siblingOprmiList)
                    oprmi.ProductionOperationQuantity = operation.QuantityToSchedule - operation.ScheduledQuantity;
            return placed;
        }

        private static void WriteLog(string line)
        {
            AppendLine(SchedulingLogFilePath, line);
        }

        public static void WritePreReqLog(string line)
        {
            AppendLine(SchedulingPreReqLogFilePath, line);
        }

        /// <summary>
        /// The log is for reading afterwards; a log that can't be written never stops a run.
        /// </summary>
        private static void AppendLine(string path, string line)
        {
            if (string.IsNullOrEmpty(path)) return;
            try
            {
                File.AppendAllText(path, DateTime.Now.ToString("HH:mm:ss ") + line + Environment.NewLine);
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }
    }
}
