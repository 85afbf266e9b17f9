/*
 * Declares the concrete machine type for the algorithm; all behaviour is inherited from
 * BaseMachineClass.
 */
namespace Algorithm
{
    using Dorlevel.Schedule;
    using ScheduleDataModel;

    public class MachineClass : BaseMachineClass
    {
        public MachineClass(IMachine pMachine, int pPriority) : base(pMachine, pPriority)
        {
        }
    }
}
