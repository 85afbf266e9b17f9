// Stand-in for the ERP host's schedule data model: the interfaces and enums of the namespace
// ScheduleDataModel, with only the members the scheduler calls. The real ones come from the host.
using System;

namespace ScheduleDataModel
{
    public enum TMachineType { mtSingleProcessor, mtMultipleProcessor, mtSubcontractor, mtOven, mtContinuousOven, mtAssemblyLine, mtBoiler, mtManuelAssembly }
    public enum TScheduleInfoType { sitSchedule, sitSetupTime }
    public enum TSetupTimeType { sttAttached, sttDetached }
    public enum TTimeUnit { tuSecond, tuMinute, tuHour, tuDay }
    public enum TProdResourceType { prtEmployee, prtTool, prtMold, prtOther }
    public enum TValueType { vtComboBox, vtCheckBox }

    public interface IScheduleData
    {
        DateTime StartDate { get; }
        DateTime EndDate { get; }
        IJobList JobList { get; }
        double CalculateSetUpTime(ISetupTimeParams setupTimeParams);
        double CalculateSetUpTimeForNextOperation(ISetupTimeParams setupTimeParams);
    }

    public interface IJobList { int JobCount { get; } IJob GetJob(int index); }

    public interface IScheduleOptionList
    {
        IScheduleOption GetScheduleOptionByName(string name);
        void AddScheduleOption(string name, string title, TValueType valueType);
    }
    public interface IScheduleOption { IScheduleOptionValueList ScheduleOptionValueList { get; } }
    public interface IScheduleOptionValueList
    {
        int ScheduleOptionValueCount { get; }
        IScheduleOptionValue GetScheduleOptionValue(int index);
        void AddScheduleOptionValue(string code, string title, string value);
    }
    public interface IScheduleOptionValue { string Value { get; } }

    public interface IMachineInfo { string Code { get; } }
    public interface IMachine
    {
        string Code { get; }
        string Description { get; }
        IMachineInfo MachineInfo { get; }
        TMachineType Type { get; }
        bool InfinityCapacity { get; }
        double ProcessorCount { get; set; }
        int MaxProdResourceCount { get; }
        double MinOccupancyRate { get; }
        bool WorkDifferentProductOnBoiler { get; }
        double ProductionQuantity { get; }
        int ProductionQuantityUnit { get; }
        double QuantityToNextOperation { get; }
        int QuantityToNextOperationUnit { get; }
        double RunTime { get; }
        TTimeUnit RunTimeUnit { get; }
        IWorkCenter WorkCenter { get; }
        string WorkCenterCode { get; }
        IAvailableTimeList AvailableTimes { get; }
        IProdResourceSetList ProdResourceSetList { get; }
        IProdResourceSetList ProdResourceSetListMergedWithOperation();
        IOperation OperationAfterTime(DateTime time);
        IOperation OperationBeforeTime(DateTime time);
        ISubcontractorLogisticList GetDepatureSubcontractorLogisticList();
        ISubcontractorLogisticList GetArrivalSubcontractorLogisticList();
    }
    public interface IMachineList { int MachineCount { get; } IMachine GetMachine(int index); }
    public interface IWorkCenter { string Code { get; } bool FlowShopWorkCenter { get; } int FlowShopStartMachineCode { get; } }

    public interface IAvailableTime { DateTime StartTime { get; } DateTime EndTime { get; } double Count { get; } }
    public interface IAvailableTimeList
    {
        IAvailableTime GetNextAvailableTimeAfterTime(DateTime time);
        IAvailableTime GetNextAvailableTimeAfterTimeOnClean(DateTime time);
        IAvailableTime GetPrevAvailableTimeBeforeTime(DateTime time);
        IAvailableTime GetNextAvailableTime();
    }

    public interface ISubcontractorLogistic { int DayOfWeek { get; } DateTime Time { get; } int WeekIndex { get; } ISubcontractorLogisticList ReverseSubcontractorLogisticList { get; } }
    public interface ISubcontractorLogisticList { int SubcontractorLogisticCount { get; } ISubcontractorLogistic GetSubcontractorLogistic(int index); }

    public interface IJob
    {
        IProductionOrder ProductionOrder { get; }
        IProduct Product { get; }
        IOperationList OperationList { get; }
        IPreRequirementList PreRequirementList { get; }
        IConsumingJobList ConsumingJobList { get; }
        IUsedCandidateJobList UsedCandidateJobList { get; }
        IUsedInventoryOnhandList UsedInventoryOnhandList { get; }
        IUsedCandidateDocumentList UsedCandidateDocumentList { get; }
        IParentsPreRequirementList ParentsPreRequirementList { get; }
    }
    public interface IOperationList { int OperationCount { get; } IOperation GetOperation(int index); }
    public interface IProductionOrder
    {
        string Number { get; }
        DateTime Clc_DeliveryDate { get; set; }
        DateTime ReleaseDate { get; }
        int Priority { get; }
        int OrderPriority { get; }
        int PlanPriority { get; }
        int OrderNo { get; }
        int OrderControl { get; }
        string ItemCode { get; }
        string ConfigCode { get; }
    }
    public interface IOperation
    {
        string Code { get; }
        bool IsScheduled { get; set; }
        DateTime DueDate { get; set; }
        DateTime CompletionTime { get; }
        double OperationQuantity { get; }
        double SetupTimeAsSecond { get; }
        bool IsFixed { get; }
        string FixMachineCode { get; }
        DateTime FixStartTime { get; }
        IMachineList MachineList { get; }
        IProdResourceSetList ProdResourceSetList { get; }
        IJobScheduleInfoList ScheduleInfoList { get; }
        IJobScheduleInfoList GetMachineBasedScheduleInfoList(string machineCode);
        IOperation GetNextOperation();
        ISetupTimeParams NewSetupTimeParams(string machineCode, DateTime time);
        ISetupTimeParams NewSetupTimeParamsWithProdResource(string machineCode, DateTime time, string prodResourceCode);
        bool CanProducedTogether(int index, string operationCode, int otherIndex, string productCode, string configCode);
        IUsedCandidateOperationList UsedCandidateOperationList { get; }
        IConsumingOperationList ConsumingOperationList { get; }
    }
    public interface ISetupTimeParams { TSetupTimeType SetupTimeType { get; set; } void AddProdResource(string prodResourceCode); }

    public interface IJobScheduleInfoList
    {
        int JobScheduleInfoCount { get; }
        IJobScheduleInfo GetScheduleInfo(int index);
        void RemoveScheduleInfoAt(int index);
        IJobScheduleInfo NewJobScheduleInfo();
    }
    public interface IJobScheduleInfo
    {
        string MachineCode { get; set; }
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
        DateTime StartDateForAvailability { get; set; }
        DateTime EndDateForAvailability { get; set; }
        bool UseForAvailability { get; set; }
        double OperationQuantity { get; set; }
        double UsingProcessorCount { get; set; }
        bool ContinuedJobScheduleInfo { get; set; }
        TScheduleInfoType ScheduleInfoType { get; set; }
        IProdResourceUsageList ProdResourceUsageList { get; }
        void AddProductionResourceUsage(string prodResourceCode, double count, int setNo, double lifetimeUse);
        void Save();
    }
    public interface IProdResourceUsageList { int ProdResourceUsageCount { get; } IProdResourceUsage GetProdResourceUsage(int index); }
    public interface IProdResourceUsage { IProdResource ProdResource { get; } }

    public interface IUsedCandidateJobList
    {
        void AddUsedCandidateJob(string orderNumber, DateTime start, DateTime end, double quantity, string candidateMachineCode, string machineCode, string candidateOperationCode, string operationCode);
        void RemoveUsedCandidateJob(string orderNumber, DateTime start, DateTime end, double quantity, string candidateMachineCode, string machineCode, string candidateOperationCode, string operationCode);
    }
    public interface IConsumingJobList
    {
        void AddConsumingJob(string orderNumber, DateTime start, DateTime end, double quantity, string candidateMachineCode, string machineCode, string candidateOperationCode, string operationCode);
        void RemoveConsumingJob(string orderNumber, DateTime start, DateTime end, double quantity, string candidateMachineCode, string machineCode, string candidateOperationCode, string operationCode);
    }
    public interface IUsedCandidateOperationList
    {
        void AddUsedCandidateOperation(string orderNumber, DateTime start, DateTime end, double quantity, string candidateMachineCode, string machineCode, string candidateOperationCode, string operationCode);
        void RemoveUsedCandidateOperation(string orderNumber, DateTime start, DateTime end, double quantity, string candidateMachineCode, string machineCode, string candidateOperationCode, string operationCode);
    }
    public interface IConsumingOperationList
    {
        void AddConsumingOperation(string orderNumber, DateTime start, DateTime end, double quantity, string candidateMachineCode, string machineCode, string candidateOperationCode, string operationCode);
        void RemoveConsumingOperation(string orderNumber, DateTime start, DateTime end, double quantity, string candidateMachineCode, string machineCode, string candidateOperationCode, string operationCode);
    }
    public interface IUsedInventoryOnhandList
    {
        void AddUsedInventoryOnhand(string productCode, string configCode, double quantity, string machineCode, string operationCode);
        void RemoveUsedInventoryOnhand(string productCode, string configCode, double quantity, string machineCode, string operationCode);
    }
    public interface IUsedCandidateDocumentList
    {
        void AddUsedCandidateDocument(int documentType, string docNumber, int docCont, double quantity, string machineCode, string operationCode);
        void RemoveUsedCandidateDocument(int documentType, string docNumber, int docCont, double quantity, string machineCode, string operationCode);
    }

    public interface IProduct { string Code { get; } string ConfigCode { get; } IInventoryOnhandInfo InventoryOnhandInfo { get; } double UnitConversionFactor(int unit); }
    public interface IProductList { int ProductCount { get; } IProduct GetProduct(int index); }
    public interface IInventoryOnhandInfo
    {
        double RemainingQuantity { get; }
        void DecreaseRemainingQuantitiy(double quantity, bool reserved, int orderNo, int orderControl);
        void IncreaseRemainingQuantitiy(double quantity, bool reserved, int orderNo, int orderControl);
    }
    public interface ICandidateDocument { IDocument Document { get; } }
    public interface IDocument
    {
        int DocumentType { get; }
        string DocNumber { get; }
        int DocCont { get; }
        DateTime DueDate { get; }
        double DocumentQuantity { get; set; }
        IParentsPreRequirementList ParentsPreRequirementList { get; }
    }
    public interface IPreRequirement
    {
        IProduct Product { get; }
        double UnitPreRequirementQuantity { get; }
        IPreRequirementList PreRequirementList { get; }
        int CandidateDocumentCount { get; }
        ICandidateDocument GetCandidateDocument(int index);
    }
    public interface IPreRequirementList { IJob Job { get; } int PreRequirementCount { get; } IPreRequirement GetPreRequirement(int index); }
    public interface IParentsPreRequirementList { int ParentsPreRequirementCount { get; } IPreRequirement GetParentsPreRequirement(int index); }

    public interface IProdResource
    {
        IProductionResourceInfo ProductionResourceInfo { get; }
        IAvailableTimeList AvailableTimesForQuantity(double count);
        double HowManyAvailableBetween(DateTime start, DateTime end);
        double RemainingLifetime();
        int MaintenancePlanCount { get; }
        DateTime AddMaintenancePlan(DateTime start);
    }
    public interface IProductionResourceInfo
    {
        string Code { get; }
        string Name { get; }
        int AvailableProductionResourceCount { get; }
        DateTime ExpirationDate { get; }
        bool HasLifetime { get; }
        bool Maintainable { get; }
        int MaxMaintenanceCount { get; }
        TProdResourceType ProdResourceType { get; }
        IProdResourceProductSetList ProdResourceProductSetList { get; }
    }
    public interface IProdResourceSetList { int ProdResourceSetCount { get; } IProdResourceSet GetProdResourceSet(int index); }
    public interface IProdResourceSet { int SetPriorityNumber { get; } int SetNo { get; } IProdResourcePairList ProdResourcePairList { get; } }
    public interface IProdResourcePairList { int ProdResourcePairCount { get; } IProdResourcePair GetProdResourcePair(int index); }
    public interface IProdResourcePair { double RequiredProdResourceCount { get; } double LifetimeConsumption { get; } IProdResourceList ProdResourceList { get; } }
    public interface IProdResourceList { int ProdResourceCount { get; } IProdResource GetProdResource(int index); }
    public interface IProdResourceProductSetList { int ProdResourceProductSetCount { get; } IProdResourceProductSet GetProdResourceProductSet(int index); }
    public interface IProdResourceProductSet { IProdResourceProductPairList ProdResourceProductPairList { get; } }
    public interface IProdResourceProductPairList { int ProdResourceProductPairCount { get; } IProdResourceProductPair GetProdResourceProductPair(int index); }
    public interface IProdResourceProductPair { IProductList ProductList { get; } }
}
