// Stand-in for the ERP host's schedule data model: a plain in-memory implementation of the
// ScheduleDataModel interfaces (calendars, machines, orders and operations, setup rules,
// production resources, stock, documents and the schedule records Save() keeps).
using System;
using System.Collections.Generic;
using System.Linq;

namespace ScheduleDataModel.InMemory
{
    public class ScheduleOptionValue : IScheduleOptionValue
    {
        public string Code { get; set; }
        public string Title { get; set; }
        public string Value { get; set; }
    }

    public class ScheduleOptionValueList : IScheduleOptionValueList
    {
        public readonly List<ScheduleOptionValue> Items = new List<ScheduleOptionValue>();
        public int ScheduleOptionValueCount { get { return Items.Count; } }
        public IScheduleOptionValue GetScheduleOptionValue(int index) { return Items[index]; }

        /// <summary>
        /// A value whose code is already in the list keeps its place.
        /// </summary>
        public void AddScheduleOptionValue(string code, string title, string value)
        {
            if (!Items.Any(x => x.Code == code))
                Items.Add(new ScheduleOptionValue { Code = code, Title = title, Value = value });
        }
    }

    public class ScheduleOption : IScheduleOption
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public TValueType ValueType { get; set; }
        public ScheduleOptionValueList Values = new ScheduleOptionValueList();
        public IScheduleOptionValueList ScheduleOptionValueList { get { return Values; } }
    }

    /// <summary>
    /// The host's option list. The first value of an option is its current value: published
    /// options start with their default first, and Select puts the user's choice first.
    /// </summary>
    public class ScheduleOptionList : IScheduleOptionList
    {
        public readonly List<ScheduleOption> Options = new List<ScheduleOption>();

        public IScheduleOption GetScheduleOptionByName(string name)
        {
            return Options.FirstOrDefault(x => x.Name == name);
        }

        public void AddScheduleOption(string name, string title, TValueType valueType)
        {
            ScheduleOption option = Options.FirstOrDefault(x => x.Name == name);
            if (option == null)
                Options.Add(new ScheduleOption { Name = name, Title = title, ValueType = valueType });
            else
            {
                option.Title = title;
                option.ValueType = valueType;
            }
        }

        public void Select(string name, string value)
        {
            ScheduleOption option = Options.FirstOrDefault(x => x.Name == name);
            if (option == null)
            {
                option = new ScheduleOption { Name = name, Title = name };
                Options.Add(option);
            }
            List<ScheduleOptionValue> items = option.Values.Items;
            ScheduleOptionValue chosen = items.FirstOrDefault(x => x.Code == value);
            if (chosen == null && option.ValueType == TValueType.vtCheckBox && items.Count > 0)
                items[0].Value = value;
            else
            {
                if (chosen != null) items.Remove(chosen);
                else chosen = new ScheduleOptionValue { Code = value, Title = value, Value = value };
                items.Insert(0, chosen);
            }
        }
    }

    public class AvailableTime : IAvailableTime
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public double Count { get; set; }
        public AvailableTime(DateTime start, DateTime end, double count) { StartTime = start; EndTime = end; Count = count; }
    }

    /// <summary>
    /// Windows in time order. "After time" gives the window holding the time, cut to start there,
    /// or the next one; GetNextAvailableTime continues after the window last given.
    /// </summary>
    public class AvailableTimeList : IAvailableTimeList
    {
        protected List<AvailableTime> windows = new List<AvailableTime>();
        private int cursor = -1;

        public void Add(DateTime start, DateTime end, double count = 100)
        {
            windows.Add(new AvailableTime(start, end, count));
            windows.Sort((a, b) => a.StartTime.CompareTo(b.StartTime));
        }

        protected virtual List<AvailableTime> Windows { get { return windows; } }

        public IAvailableTime GetNextAvailableTimeAfterTime(DateTime time)
        {
            AvailableTime w = Find(time);
            return w == null ? null : new AvailableTime(w.StartTime < time ? time : w.StartTime, w.EndTime, w.Count);
        }

        public IAvailableTime GetNextAvailableTimeAfterTimeOnClean(DateTime time)
        {
            return GetNextAvailableTimeAfterTime(time);
        }

        public IAvailableTime GetPrevAvailableTimeBeforeTime(DateTime time)
        {
            List<AvailableTime> list = Windows;
            for (int i = list.Count - 1; i >= 0; i--)
                if (list[i].StartTime < time)
                {
                    cursor = i;
                    return new AvailableTime(list[i].StartTime, list[i].EndTime > time ? time : list[i].EndTime, list[i].Count);
                }
            return null;
        }

        public IAvailableTime GetNextAvailableTime()
        {
            List<AvailableTime> list = Windows;
            if (cursor + 1 >= list.Count) return null;
            cursor++;
            return list[cursor];
        }

        private AvailableTime Find(DateTime time)
        {
            List<AvailableTime> list = Windows;
            for (int i = 0; i < list.Count; i++)
                if (list[i].EndTime > time)
                {
                    cursor = i;
                    return list[i];
                }
            return null;
        }
    }

    public class WorkCenter : IWorkCenter
    {
        public string Code { get; set; }
        public bool FlowShopWorkCenter { get; set; }
        public int FlowShopStartMachineCode { get; set; }
    }

    public class SubcontractorLogistic : ISubcontractorLogistic
    {
        public int DayOfWeek { get; set; }
        public DateTime Time { get; set; }
        public int WeekIndex { get; set; }
        public SubcontractorLogisticList Reverse = new SubcontractorLogisticList();
        public ISubcontractorLogisticList ReverseSubcontractorLogisticList { get { return Reverse; } }
    }

    public class SubcontractorLogisticList : ISubcontractorLogisticList
    {
        public readonly List<SubcontractorLogistic> Items = new List<SubcontractorLogistic>();
        public int SubcontractorLogisticCount { get { return Items.Count; } }
        public ISubcontractorLogistic GetSubcontractorLogistic(int index) { return Items[index]; }
    }

    /// <summary>
    /// A physical machine: calendar, type, capacity and the schedule records placed on it.
    /// </summary>
    public class Machine
    {
        public string Code;
        public string Description;
        public TMachineType Type;
        public bool InfinityCapacity;
        public double ProcessorCount = 1;
        public int MaxProdResourceCount = 1;
        public double MinOccupancyRate;
        public bool WorkDifferentProductOnBoiler;
        public WorkCenter WorkCenter = new WorkCenter { Code = "" };
        public AvailableTimeList AvailableTimes = new AvailableTimeList();
        public ProdResourceSetList ProdResourceSetList = new ProdResourceSetList();
        public SubcontractorLogisticList Departures = new SubcontractorLogisticList();
        public SubcontractorLogisticList Arrivals = new SubcontractorLogisticList();
        public readonly List<JobScheduleInfo> Records = new List<JobScheduleInfo>();

        private IEnumerable<IGrouping<Operation, JobScheduleInfo>> Blocking()
        {
            return Records.Where(x => x.UseForAvailability).GroupBy(x => x.Owner);
        }

        /// <summary>
        /// The earliest-starting operation on the machine that is not over by the time.
        /// </summary>
        public IOperation OperationAfterTime(DateTime time)
        {
            return Blocking().Where(g => g.Max(x => x.EndDateForAvailability) > time)
                .OrderBy(g => g.Min(x => x.StartDateForAvailability)).Select(g => g.Key).FirstOrDefault();
        }

        /// <summary>
        /// The latest-starting operation on the machine that starts before the time.
        /// </summary>
        public IOperation OperationBeforeTime(DateTime time)
        {
            return Blocking().Where(g => g.Min(x => x.StartDateForAvailability) < time)
                .OrderBy(g => g.Min(x => x.StartDateForAvailability)).Select(g => g.Key).LastOrDefault();
        }
    }

    /// <summary>
    /// A machine as one operation's route alternative: the physical machine with the run time,
    /// quantities and resource pairs of that operation on it.
    /// </summary>
    public class OperationMachine : IMachine, IMachineInfo
    {
        public Machine Physical;
        public Operation Owner;
        public double RunTime { get; set; }
        public TTimeUnit RunTimeUnit { get; set; }
        public double ProductionQuantity { get; set; }
        public int ProductionQuantityUnit { get; set; }
        public double QuantityToNextOperation { get; set; }
        public int QuantityToNextOperationUnit { get; set; }
        public double ProcessorCount { get; set; }

        public OperationMachine(Machine physical, Operation owner)
        {
            Physical = physical;
            Owner = owner;
            RunTimeUnit = TTimeUnit.tuMinute;
            ProductionQuantity = 1;
            ProductionQuantityUnit = 1;
            QuantityToNextOperation = 1;
            QuantityToNextOperationUnit = 1;
            ProcessorCount = physical.ProcessorCount;
        }

        public string Code { get { return Physical.Code; } }
        public string Description { get { return Physical.Description; } }
        public IMachineInfo MachineInfo { get { return this; } }
        public TMachineType Type { get { return Physical.Type; } }
        public bool InfinityCapacity { get { return Physical.InfinityCapacity; } }
        public int MaxProdResourceCount { get { return Physical.MaxProdResourceCount; } }
        public double MinOccupancyRate { get { return Physical.MinOccupancyRate; } }
        public bool WorkDifferentProductOnBoiler { get { return Physical.WorkDifferentProductOnBoiler; } }
        public IWorkCenter WorkCenter { get { return Physical.WorkCenter; } }
        public string WorkCenterCode { get { return Physical.WorkCenter.Code; } }
        public IAvailableTimeList AvailableTimes { get { return Physical.AvailableTimes; } }
        public IProdResourceSetList ProdResourceSetList { get { return Physical.ProdResourceSetList; } }

        public IProdResourceSetList ProdResourceSetListMergedWithOperation()
        {
            ProdResourceSetList merged = new ProdResourceSetList();
            merged.Items.AddRange(Physical.ProdResourceSetList.Items);
            merged.Items.AddRange(Owner.ResourceSets.Items);
            return merged;
        }

        public IOperation OperationAfterTime(DateTime time) { return Physical.OperationAfterTime(time); }
        public IOperation OperationBeforeTime(DateTime time) { return Physical.OperationBeforeTime(time); }
        public ISubcontractorLogisticList GetDepatureSubcontractorLogisticList() { return Physical.Departures; }
        public ISubcontractorLogisticList GetArrivalSubcontractorLogisticList() { return Physical.Arrivals; }
    }

    public class MachineList : IMachineList
    {
        public readonly List<IMachine> Items = new List<IMachine>();
        public int MachineCount { get { return Items.Count; } }
        public IMachine GetMachine(int index) { return Items[index]; }
    }

    public class ProductionOrder : IProductionOrder
    {
        public string Number { get; set; }
        public DateTime Clc_DeliveryDate { get; set; }
        public DateTime ReleaseDate { get; set; }
        public int Priority { get; set; }
        public int OrderPriority { get; set; }
        public int PlanPriority { get; set; }
        public int OrderNo { get; set; }
        public int OrderControl { get; set; }
        public string ItemCode { get; set; }
        public string ConfigCode { get; set; }
    }

    public class InventoryOnhandInfo : IInventoryOnhandInfo
    {
        public double RemainingQuantity { get; set; }
        public double ReservedRemainingQuantity { get; set; }

        public void DecreaseRemainingQuantitiy(double quantity, bool reserved, int orderNo, int orderControl)
        {
            if (reserved) ReservedRemainingQuantity -= quantity;
            else RemainingQuantity -= quantity;
        }

        public void IncreaseRemainingQuantitiy(double quantity, bool reserved, int orderNo, int orderControl)
        {
            if (reserved) ReservedRemainingQuantity += quantity;
            else RemainingQuantity += quantity;
        }
    }

    public class Product : IProduct
    {
        public string Code { get; set; }
        public string ConfigCode { get; set; }
        public InventoryOnhandInfo Inventory = new InventoryOnhandInfo();
        public IInventoryOnhandInfo InventoryOnhandInfo { get { return Inventory; } }
        /// <summary>
        /// Unit number -> how many of unit 1 one of it is; unit 1 and unknown units are 1.
        /// </summary>
        public readonly Dictionary<int, double> UnitFactors = new Dictionary<int, double>();
        public double UnitConversionFactor(int unit)
        {
            double factor;
            return UnitFactors.TryGetValue(unit, out factor) ? factor : 1;
        }
    }

    public class ProductList : IProductList
    {
        public readonly List<IProduct> Items = new List<IProduct>();
        public int ProductCount { get { return Items.Count; } }
        public IProduct GetProduct(int index) { return Items[index]; }
    }

    public class Document : IDocument
    {
        public int DocumentType { get; set; }
        public string DocNumber { get; set; }
        public int DocCont { get; set; }
        public IProduct Product { get; set; }
        public DateTime DueDate { get; set; }
        public double DocumentQuantity { get; set; }
        public ParentsPreRequirementList Parents = new ParentsPreRequirementList();
        public IParentsPreRequirementList ParentsPreRequirementList { get { return Parents; } }
    }

    public class CandidateDocument : ICandidateDocument
    {
        public IDocument Document { get; set; }
    }

    public class PreRequirement : IPreRequirement
    {
        public IProduct Product { get; set; }
        public double UnitPreRequirementQuantity { get; set; }
        public PreRequirementList Owner;
        public IPreRequirementList PreRequirementList { get { return Owner; } }
        public readonly List<ICandidateDocument> CandidateDocuments = new List<ICandidateDocument>();
        public int CandidateDocumentCount { get { return CandidateDocuments.Count; } }
        public ICandidateDocument GetCandidateDocument(int index) { return CandidateDocuments[index]; }
    }

    public class PreRequirementList : IPreRequirementList
    {
        public IJob Job { get; set; }
        public readonly List<PreRequirement> Items = new List<PreRequirement>();
        public int PreRequirementCount { get { return Items.Count; } }
        public IPreRequirement GetPreRequirement(int index) { return Items[index]; }
    }

    public class ParentsPreRequirementList : IParentsPreRequirementList
    {
        public readonly List<IPreRequirement> Items = new List<IPreRequirement>();
        public int ParentsPreRequirementCount { get { return Items.Count; } }
        public IPreRequirement GetParentsPreRequirement(int index) { return Items[index]; }
    }

    /// <summary>
    /// The bookkeeping lists of used and consuming candidates; each entry is kept as a line.
    /// </summary>
    public class UsageRecordList : IUsedCandidateJobList, IConsumingJobList, IUsedCandidateOperationList, IConsumingOperationList, IUsedInventoryOnhandList, IUsedCandidateDocumentList
    {
        public readonly List<string> Records = new List<string>();

        private void Add(params object[] values) { Records.Add(string.Join("|", values)); }
        private void Remove(params object[] values) { Records.Remove(string.Join("|", values)); }

        public void AddUsedCandidateJob(string o, DateTime s, DateTime e, double q, string cm, string m, string co, string op) { Add(o, s, e, q, cm, m, co, op); }
        public void RemoveUsedCandidateJob(string o, DateTime s, DateTime e, double q, string cm, string m, string co, string op) { Remove(o, s, e, q, cm, m, co, op); }
        public void AddConsumingJob(string o, DateTime s, DateTime e, double q, string cm, string m, string co, string op) { Add(o, s, e, q, cm, m, co, op); }
        public void RemoveConsumingJob(string o, DateTime s, DateTime e, double q, string cm, string m, string co, string op) { Remove(o, s, e, q, cm, m, co, op); }
        public void AddUsedCandidateOperation(string o, DateTime s, DateTime e, double q, string cm, string m, string co, string op) { Add(o, s, e, q, cm, m, co, op); }
        public void RemoveUsedCandidateOperation(string o, DateTime s, DateTime e, double q, string cm, string m, string co, string op) { Remove(o, s, e, q, cm, m, co, op); }
        public void AddConsumingOperation(string o, DateTime s, DateTime e, double q, string cm, string m, string co, string op) { Add(o, s, e, q, cm, m, co, op); }
        public void RemoveConsumingOperation(string o, DateTime s, DateTime e, double q, string cm, string m, string co, string op) { Remove(o, s, e, q, cm, m, co, op); }
        public void AddUsedInventoryOnhand(string p, string c, double q, string m, string op) { Add(p, c, q, m, op); }
        public void RemoveUsedInventoryOnhand(string p, string c, double q, string m, string op) { Remove(p, c, q, m, op); }
        public void AddUsedCandidateDocument(int t, string n, int c, double q, string m, string op) { Add(t, n, c, q, m, op); }
        public void RemoveUsedCandidateDocument(int t, string n, int c, double q, string m, string op) { Remove(t, n, c, q, m, op); }
    }

    public class Job : IJob
    {
        public ScheduleData Data;
        public ProductionOrder Order;
        public double Quantity;
        public Product ItemProduct;
        public readonly OperationList Operations = new OperationList();
        public readonly PreRequirementList PreRequirements = new PreRequirementList();
        public readonly ParentsPreRequirementList Parents = new ParentsPreRequirementList();
        public readonly UsageRecordList UsedCandidates = new UsageRecordList();
        public readonly UsageRecordList Consuming = new UsageRecordList();

        public Job() { PreRequirements.Job = this; }

        public IProductionOrder ProductionOrder { get { return Order; } }
        public IProduct Product { get { return ItemProduct; } }
        public IOperationList OperationList { get { return Operations; } }
        public IPreRequirementList PreRequirementList { get { return PreRequirements; } }
        public IConsumingJobList ConsumingJobList { get { return Consuming; } }
        public IUsedCandidateJobList UsedCandidateJobList { get { return UsedCandidates; } }
        public IUsedInventoryOnhandList UsedInventoryOnhandList { get { return UsedCandidates; } }
        public IUsedCandidateDocumentList UsedCandidateDocumentList { get { return UsedCandidates; } }
        public IParentsPreRequirementList ParentsPreRequirementList { get { return Parents; } }
    }

    public class OperationList : IOperationList
    {
        public readonly List<Operation> Items = new List<Operation>();
        public int OperationCount { get { return Items.Count; } }
        public IOperation GetOperation(int index) { return Items[index]; }
    }

    public class SetupTimeParams : ISetupTimeParams
    {
        public TSetupTimeType SetupTimeType { get; set; }
        public Operation Operation;
        public string MachineCode;
        public DateTime Time;
        public readonly List<string> ProdResources = new List<string>();
        public void AddProdResource(string prodResourceCode) { ProdResources.Add(prodResourceCode); }
    }

    public class Operation : IOperation
    {
        public Job Job;
        public string Code { get; set; }
        public bool IsScheduled { get; set; }
        public DateTime DueDate { get; set; }
        public double OperationQuantity { get; set; }
        public bool IsFixed { get; set; }
        public string FixMachineCode { get; set; }
        public DateTime FixStartTime { get; set; }
        /// <summary>
        /// Setup on a machine when no setup rule applies, in seconds.
        /// </summary>
        public double AttachedSetupSeconds;
        public double DetachedSetupSeconds;
        public readonly MachineList Machines = new MachineList();
        public ProdResourceSetList ResourceSets = new ProdResourceSetList();
        public readonly JobScheduleInfoList Infos;
        public readonly UsageRecordList UsedCandidates = new UsageRecordList();
        public readonly UsageRecordList Consuming = new UsageRecordList();
        /// <summary>
        /// "machine|product" pairs this operation can't run beside.
        /// </summary>
        public readonly HashSet<string> NotTogether = new HashSet<string>();

        public Operation() { Infos = new JobScheduleInfoList(this); }

        public IMachineList MachineList { get { return Machines; } }
        public IProdResourceSetList ProdResourceSetList { get { return ResourceSets; } }
        public IJobScheduleInfoList ScheduleInfoList { get { return Infos; } }
        public IUsedCandidateOperationList UsedCandidateOperationList { get { return UsedCandidates; } }
        public IConsumingOperationList ConsumingOperationList { get { return Consuming; } }

        public DateTime CompletionTime
        {
            get { return Infos.Items.Count == 0 ? DateTime.MinValue : Infos.Items.Max(x => x.EndDate); }
        }

        public double SetupTimeAsSecond
        {
            get { return Infos.Items.Where(x => x.ScheduleInfoType == TScheduleInfoType.sitSetupTime).Sum(x => (x.EndDate - x.StartDate).TotalSeconds); }
        }

        public IJobScheduleInfoList GetMachineBasedScheduleInfoList(string machineCode)
        {
            JobScheduleInfoList list = new JobScheduleInfoList(this);
            list.Items.AddRange(Infos.Items.Where(x => x.MachineCode == machineCode));
            return list;
        }

        public IOperation GetNextOperation()
        {
            int i = Job.Operations.Items.IndexOf(this);
            return i + 1 < Job.Operations.Items.Count ? Job.Operations.Items[i + 1] : null;
        }

        public ISetupTimeParams NewSetupTimeParams(string machineCode, DateTime time)
        {
            return new SetupTimeParams { Operation = this, MachineCode = machineCode, Time = time };
        }

        public ISetupTimeParams NewSetupTimeParamsWithProdResource(string machineCode, DateTime time, string prodResourceCode)
        {
            SetupTimeParams p = new SetupTimeParams { Operation = this, MachineCode = machineCode, Time = time };
            p.AddProdResource(prodResourceCode);
            return p;
        }

        public bool CanProducedTogether(int machineCode, string operationCode, int otherMachineCode, string productCode, string configCode)
        {
            return !NotTogether.Contains(otherMachineCode + "|" + productCode);
        }
    }

    public class ProdResourceUsage : IProdResourceUsage
    {
        public IProdResource ProdResource { get; set; }
        public double Count { get; set; }
        public int SetNo;
        public double LifetimeUse;
    }

    public class ProdResourceUsageList : IProdResourceUsageList
    {
        public readonly List<ProdResourceUsage> Items = new List<ProdResourceUsage>();
        public int ProdResourceUsageCount { get { return Items.Count; } }
        public IProdResourceUsage GetProdResourceUsage(int index) { return Items[index]; }
    }

    /// <summary>
    /// A schedule record. Save() enters it in its operation's list and, for its machine and
    /// resources, blocks the time it takes.
    /// </summary>
    public class JobScheduleInfo : IJobScheduleInfo
    {
        public Operation Owner;
        public ScheduleData Data;
        public bool Saved;
        public string MachineCode { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime StartDateForAvailability { get; set; }
        public DateTime EndDateForAvailability { get; set; }
        public bool UseForAvailability { get; set; }
        public double OperationQuantity { get; set; }
        public double UsingProcessorCount { get; set; }
        public bool ContinuedJobScheduleInfo { get; set; }
        public TScheduleInfoType ScheduleInfoType { get; set; }
        public readonly ProdResourceUsageList Usages = new ProdResourceUsageList();
        public IProdResourceUsageList ProdResourceUsageList { get { return Usages; } }

        public void AddProductionResourceUsage(string prodResourceCode, double count, int setNo, double lifetimeUse)
        {
            Usages.Items.Add(new ProdResourceUsage { ProdResource = Data.FindResource(prodResourceCode), Count = count, SetNo = setNo, LifetimeUse = lifetimeUse });
        }

        public void Save()
        {
            if (Saved) return;
            Saved = true;
            if (StartDateForAvailability == default(DateTime)) StartDateForAvailability = StartDate;
            if (EndDateForAvailability == default(DateTime)) EndDateForAvailability = EndDate;
            Owner.Infos.Items.Add(this);
            Machine machine = Data.FindMachine(MachineCode);
            if (machine != null) machine.Records.Add(this);
            foreach (ProdResourceUsage usage in Usages.Items)
                ((ProdResource)usage.ProdResource).Use(this, usage);
        }

        public void Unsave()
        {
            if (!Saved) return;
            Saved = false;
            Machine machine = Data.FindMachine(MachineCode);
            if (machine != null) machine.Records.Remove(this);
            foreach (ProdResourceUsage usage in Usages.Items)
                ((ProdResource)usage.ProdResource).Usages.RemoveAll(x => x.Info == this);
        }
    }

    public class JobScheduleInfoList : IJobScheduleInfoList
    {
        private readonly Operation owner;
        public readonly List<JobScheduleInfo> Items = new List<JobScheduleInfo>();
        public JobScheduleInfoList(Operation pOwner) { owner = pOwner; }
        public int JobScheduleInfoCount { get { return Items.Count; } }
        public IJobScheduleInfo GetScheduleInfo(int index) { return Items[index]; }

        public void RemoveScheduleInfoAt(int index)
        {
            JobScheduleInfo info = Items[index];
            owner.Infos.Items.Remove(info);
            Items.Remove(info);
            info.Unsave();
        }

        public IJobScheduleInfo NewJobScheduleInfo()
        {
            return new JobScheduleInfo { Owner = owner, Data = owner.Job.Data, UseForAvailability = true };
        }
    }

    public class ProductionResourceInfo : IProductionResourceInfo
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public int AvailableProductionResourceCount { get; set; }
        public DateTime ExpirationDate { get; set; }
        public bool HasLifetime { get; set; }
        public bool Maintainable { get; set; }
        public int MaxMaintenanceCount { get; set; }
        public TProdResourceType ProdResourceType { get; set; }
        public ProdResourceProductSetList ProductSets = new ProdResourceProductSetList();
        public IProdResourceProductSetList ProdResourceProductSetList { get { return ProductSets; } }
    }

    /// <summary>
    /// A production resource with a number of units. Units in use by saved records and the whole
    /// resource during a maintenance are not available. Lifetime is used up by the records saved
    /// since the last maintenance.
    /// </summary>
    public class ProdResource : IProdResource
    {
        public class Usage { public JobScheduleInfo Info; public double Count; public double LifetimeUse; public int Epoch; }

        public ProductionResourceInfo Info = new ProductionResourceInfo { ExpirationDate = DateTime.MaxValue };
        public double Lifetime;
        public TimeSpan MaintenanceDuration = TimeSpan.FromHours(1);
        public readonly List<Usage> Usages = new List<Usage>();
        public readonly List<AvailableTime> MaintenancePlans = new List<AvailableTime>();
        public DateTime HorizonStart = DateTime.MinValue;
        public DateTime HorizonEnd = DateTime.MaxValue;

        public IProductionResourceInfo ProductionResourceInfo { get { return Info; } }
        public int MaintenancePlanCount { get { return MaintenancePlans.Count; } }

        internal void Use(JobScheduleInfo info, ProdResourceUsage usage)
        {
            Usages.Add(new Usage { Info = info, Count = usage.Count, LifetimeUse = usage.LifetimeUse, Epoch = MaintenancePlans.Count });
        }

        public double RemainingLifetime()
        {
            return Math.Max(0, Lifetime - Usages.Where(x => x.Epoch == MaintenancePlans.Count).Sum(x => x.LifetimeUse));
        }

        public DateTime AddMaintenancePlan(DateTime start)
        {
            DateTime end = start + MaintenanceDuration;
            MaintenancePlans.Add(new AvailableTime(start, end, 0));
            return end;
        }

        private double FreeAt(DateTime time)
        {
            if (MaintenancePlans.Any(m => m.StartTime <= time && time < m.EndTime)) return 0;
            return Info.AvailableProductionResourceCount - Usages.Where(u => u.Info.StartDate <= time && time < u.Info.EndDate).Sum(u => u.Count);
        }

        private List<DateTime> Points(DateTime from, DateTime to)
        {
            List<DateTime> points = new List<DateTime> { from };
            points.AddRange(Usages.SelectMany(u => new[] { u.Info.StartDate, u.Info.EndDate }));
            points.AddRange(MaintenancePlans.SelectMany(m => new[] { m.StartTime, m.EndTime }));
            return points.Where(p => p >= from && p < to).Distinct().OrderBy(p => p).ToList();
        }

        public double HowManyAvailableBetween(DateTime start, DateTime end)
        {
            List<DateTime> points = Points(start, end > start ? end : start.AddTicks(1));
            return Math.Max(0, points.Min(p => FreeAt(p)));
        }

        public IAvailableTimeList AvailableTimesForQuantity(double count)
        {
            return new ResourceAvailableTimeList(this, count);
        }

        /// <summary>
        /// Windows where at least the count of units is free, worked out from the current usage
        /// at each query.
        /// </summary>
        private class ResourceAvailableTimeList : AvailableTimeList
        {
            private readonly ProdResource resource;
            private readonly double count;
            public ResourceAvailableTimeList(ProdResource pResource, double pCount) { resource = pResource; count = pCount; }

            protected override List<AvailableTime> Windows
            {
                get
                {
                    List<AvailableTime> result = new List<AvailableTime>();
                    List<DateTime> points = resource.Points(resource.HorizonStart, resource.HorizonEnd);
                    points.Add(resource.HorizonEnd);
                    for (int i = 0; i < points.Count - 1; i++)
                    {
                        if (resource.FreeAt(points[i]) < count) continue;
                        if (result.Count > 0 && result.Last().EndTime == points[i]) result.Last().EndTime = points[i + 1];
                        else result.Add(new AvailableTime(points[i], points[i + 1], 100));
                    }
                    return result;
                }
            }
        }
    }

    public class ProdResourceList : IProdResourceList
    {
        public readonly List<IProdResource> Items = new List<IProdResource>();
        public int ProdResourceCount { get { return Items.Count; } }
        public IProdResource GetProdResource(int index) { return Items[index]; }
    }

    public class ProdResourcePair : IProdResourcePair
    {
        public double RequiredProdResourceCount { get; set; }
        public double LifetimeConsumption { get; set; }
        public ProdResourceList Resources = new ProdResourceList();
        public IProdResourceList ProdResourceList { get { return Resources; } }
    }

    public class ProdResourcePairList : IProdResourcePairList
    {
        public readonly List<ProdResourcePair> Items = new List<ProdResourcePair>();
        public int ProdResourcePairCount { get { return Items.Count; } }
        public IProdResourcePair GetProdResourcePair(int index) { return Items[index]; }
    }

    public class ProdResourceSet : IProdResourceSet
    {
        public int SetPriorityNumber { get; set; }
        public int SetNo { get; set; }
        public ProdResourcePairList Pairs = new ProdResourcePairList();
        public IProdResourcePairList ProdResourcePairList { get { return Pairs; } }
    }

    public class ProdResourceSetList : IProdResourceSetList
    {
        public readonly List<ProdResourceSet> Items = new List<ProdResourceSet>();
        public int ProdResourceSetCount { get { return Items.Count; } }
        public IProdResourceSet GetProdResourceSet(int index) { return Items[index]; }
    }

    public class ProdResourceProductPair : IProdResourceProductPair
    {
        public ProductList Products = new ProductList();
        public IProductList ProductList { get { return Products; } }
    }

    public class ProdResourceProductPairList : IProdResourceProductPairList
    {
        public readonly List<ProdResourceProductPair> Items = new List<ProdResourceProductPair>();
        public int ProdResourceProductPairCount { get { return Items.Count; } }
        public IProdResourceProductPair GetProdResourceProductPair(int index) { return Items[index]; }
    }

    public class ProdResourceProductSet : IProdResourceProductSet
    {
        public ProdResourceProductPairList Pairs = new ProdResourceProductPairList();
        public IProdResourceProductPairList ProdResourceProductPairList { get { return Pairs; } }
    }

    public class ProdResourceProductSetList : IProdResourceProductSetList
    {
        public readonly List<ProdResourceProductSet> Items = new List<ProdResourceProductSet>();
        public int ProdResourceProductSetCount { get { return Items.Count; } }
        public IProdResourceProductSet GetProdResourceProductSet(int index) { return Items[index]; }
    }

    public class JobList : IJobList
    {
        public readonly List<Job> Items = new List<Job>();
        public int JobCount { get { return Items.Count; } }
        public IJob GetJob(int index) { return Items[index]; }
    }

    /// <summary>
    /// A setup rule: changing a machine over from one product to another takes this long.
    /// </summary>
    public class SetupRule
    {
        public string MachineCode;
        public string FromProduct;
        public string ToProduct;
        public double Seconds;
    }

    public class ScheduleData : IScheduleData
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public readonly JobList Jobs = new JobList();
        public readonly List<Machine> Machines = new List<Machine>();
        public readonly List<ProdResource> Resources = new List<ProdResource>();
        public readonly List<Product> Products = new List<Product>();
        public readonly List<SetupRule> SetupRules = new List<SetupRule>();

        public IJobList JobList { get { return Jobs; } }

        public Machine FindMachine(string code) { return Machines.FirstOrDefault(x => x.Code == code); }
        public ProdResource FindResource(string code) { return Resources.FirstOrDefault(x => x.Info.Code == code); }

        /// <summary>
        /// Setup before the operation at the time: none after the same product, the rule's time
        /// after another product when there is a rule, else the operation's own setup time.
        /// </summary>
        public double CalculateSetUpTime(ISetupTimeParams setupTimeParams)
        {
            SetupTimeParams p = (SetupTimeParams)setupTimeParams;
            Machine machine = FindMachine(p.MachineCode);
            Operation before = machine == null ? null : machine.OperationBeforeTime(p.Time) as Operation;
            return SetupBetween(p.MachineCode, before == null ? null : before.Job.ItemProduct.Code, p.Operation, p.SetupTimeType);
        }

        /// <summary>
        /// Setup the operation placed first on the machine after the time would need, if this
        /// operation ran just before it.
        /// </summary>
        public double CalculateSetUpTimeForNextOperation(ISetupTimeParams setupTimeParams)
        {
            SetupTimeParams p = (SetupTimeParams)setupTimeParams;
            Machine machine = FindMachine(p.MachineCode);
            Operation after = machine == null ? null : machine.OperationAfterTime(p.Time) as Operation;
            if (after == null) return 0;
            return SetupBetween(p.MachineCode, p.Operation.Job.ItemProduct.Code, after, p.SetupTimeType);
        }

        private double SetupBetween(string machineCode, string fromProduct, Operation to, TSetupTimeType type)
        {
            if (type == TSetupTimeType.sttDetached) return to.DetachedSetupSeconds;
            if (fromProduct == to.Job.ItemProduct.Code) return 0;
            SetupRule rule = SetupRules.FirstOrDefault(x => x.MachineCode == machineCode && x.FromProduct == fromProduct && x.ToProduct == to.Job.ItemProduct.Code);
            return rule != null ? rule.Seconds : to.AttachedSetupSeconds;
        }
    }
}
