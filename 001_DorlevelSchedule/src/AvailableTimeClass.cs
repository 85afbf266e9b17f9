using System;
using System.Collections.Generic;
using ScheduleDataModel;

namespace Dorlevel.Schedule
{
    /// <summary>
    /// One time slice of a placement: a common free window of the machine and the resources, the
    /// quantity made in it and the prerequisite candidates it uses. The availability span, which
    /// blocks the machine, is the slice itself unless set otherwise.
    /// </summary>
    public class AvailableTimeClass
    {
        public DateTime StartTime;
        public DateTime EndTime;
        private DateTime? fStartDateForAvailability;
        private DateTime? fEndDateForAvailability;
        public TScheduleInfoType ScheduleInfoType;
        public double Quantity;
        /// <summary>
        /// The share of the machine's capacity open in this window, in percent.
        /// </summary>
        public double Percentage;
        public double UsingProcessorCount;
        public bool UseForAvailability;
        public bool ContinuedJobScheduleInfo;
        public List<CandidateUsageClass> usedCandidates;
        /// <summary>
        /// The first slice of the lot this slice belongs to; it carries the lot's candidates.
        /// </summary>
        public AvailableTimeClass mainAvtItem;

        public AvailableTimeClass(DateTime pStartTime, DateTime pEndTime, TScheduleInfoType pScheduleInfoType, double pUsingProcessorCount)
        {
            StartTime = pStartTime;
            EndTime = pEndTime;
            ScheduleInfoType = pScheduleInfoType;
            UsingProcessorCount = pUsingProcessorCount;
            Percentage = 100;
            UseForAvailability = true;
            ContinuedJobScheduleInfo = false;
            usedCandidates = new List<CandidateUsageClass>();
        }

        public DateTime StartDateForAvailability
        {
            get { return fStartDateForAvailability ?? StartTime; }
            set { fStartDateForAvailability = value; }
        }

        public DateTime EndDateForAvailability
        {
            get { return fEndDateForAvailability ?? EndTime; }
            set { fEndDateForAvailability = value; }
        }

        public double TotalMilliSeconds
        {
            get { return (EndTime - StartTime).TotalMilliseconds; }
        }

        /// <summary>
        /// Quantity of a slice on a continuous machine. The first part (the fill time,
        /// firstPartTime) yields nothing; remainingFirstPart is what of it is still left
        /// when this slice starts. The rest of the slice yields output at the rate of the second
        /// part, secondPartTime for the whole quantity (one unit less when the first unit comes out
        /// with the first part).
        /// </summary>
        public void SetQuantity2(double secondPartTime, double firstPartTime, double pQuantity, bool forFirstPartOfContinuous, double remainingFirstPart)
        {
            double producingTime = Math.Max(0, TotalMilliSeconds - Math.Max(0, remainingFirstPart));
            double secondPartQuantity = forFirstPartOfContinuous ? pQuantity - 1 : pQuantity;
            Quantity = secondPartTime > 0 ? secondPartQuantity * Math.Min(1, producingTime / secondPartTime) : 0;
            if (forFirstPartOfContinuous && remainingFirstPart > 0 && remainingFirstPart <= TotalMilliSeconds)
                Quantity += 1;
        }
    }
}
