/*
 * Describes one prerequisite in one of two forms: a prerequisite object tagged prtJob, or an
 * operation with its job tagged prtOperation. The fields of the other form stay null.
 */
using ScheduleDataModel;

namespace Dorlevel.Schedule
{
    public class PreRequirementInfo
    {
        public IPreRequirement PreReq;
        public IOperation Operation;
        public IJob Job;
        public TPreReqType PreReqType;
        public PreRequirementInfo(IPreRequirement pPreReq)
        {
            PreReq = pPreReq;
            PreReqType = TPreReqType.prtJob;
        }
        public PreRequirementInfo(IOperation pOperation, IJob pJob)
        {
            Operation = pOperation;
            Job = pJob;
            PreReqType = TPreReqType.prtOperation;
        }
    }
}
