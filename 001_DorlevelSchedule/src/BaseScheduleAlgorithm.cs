using System;
using System.Collections;
using System.Collections.Generic;
using ScheduleDataModel;

namespace Dorlevel.Schedule
{
    /// <summary>
    /// Base of a scheduling algorithm plug-in. The host sets ScheduleData and ScheduleOptionList and
    /// calls ExecuteAlgorithm: the algorithm publishes its options, prepares, schedules into the
    /// data model and cleans up. TUtility is the algorithm's own scheduling rules.
    /// </summary>
    public abstract class BaseScheduleAlgorithm<TUtility> where TUtility : BaseUtility
    {
        public IScheduleData ScheduleData;
        public IScheduleOptionList ScheduleOptionList;

        protected TUtility utility;
        protected Dictionary<string, Job> JobList;
        protected List<BaseMachine> MachineList;
        protected Dictionary<string, List<BaseMachine>> InlineMachineDic;
        protected Dictionary<BaseMachine, DateTime> PassiveMachineAndNewAvailabledatetimeDic;
        protected Hashtable preqProdOrderHt;
        protected Hashtable itemProdOrderHt;

        protected abstract void GetScheduleOptions();
        protected abstract void DoBeforeExecuteAlgorithm();
        protected abstract void DoExecuteAlgorithm();
        protected abstract void DoAfterExecuteAlgorithm();

        /// <summary>
        /// Options already in the host's list keep the values chosen there.
        /// </summary>
        public void ExecuteAlgorithm()
        {
            GetScheduleOptions();
            DoBeforeExecuteAlgorithm();
            DoExecuteAlgorithm();
            DoAfterExecuteAlgorithm();
        }
    }
}
