/*
 * Declares the concrete candidate type that pairs a job's operation with a machine. The
 * constructor only forwards the job, operation, machine, schedule data, base time and available
 * machine to BaseOperationProdResourceMachineInfo.
 */
namespace Algorithm
{
    using Dorlevel.Schedule;
    using ScheduleDataModel;
    using System;

    public class OperationProdResourceMachineInfo : BaseOperationProdResourceMachineInfo
    {
        public OperationProdResourceMachineInfo(Job pJobItem, Operation pOperationItem, BaseMachineClass pMachineItem, IScheduleData pScheduleData, DateTime pBaseTime, BaseMachine pAvailableMachine) : base(pJobItem, pOperationItem, pMachineItem, pScheduleData, pBaseTime, pAvailableMachine)
        {
        }
    }
}
