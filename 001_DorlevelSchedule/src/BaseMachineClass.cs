/*
 * Wraps a machine with a priority and fetches its available-time list once, at construction. It
 * then answers two questions from them: how many processors an operation uses on the machine, and
 * how much working time falls between two dates. Failures while reading the list are rethrown as
 * BaseAlgorithmException, with the machine code in the message.
 */
using System;
using ScheduleDataModel;

namespace Dorlevel.Schedule
{
    public class BaseMachineClass
    {
        public int Priority;
        public IMachine Machine;
        public IAvailableTimeList AvailableTimeList;
        public BaseMachineClass(IMachine pMachine, int pPriority)
        {
            Machine = pMachine;
            Priority = pPriority;
            // The list is fetched once here. GetTotalWorkingTimeBetweenDates reads this field
            // rather than Machine, and a null machine leaves it null.
            AvailableTimeList = GetMachineAvailabletimeForQuantity();
        }
        public virtual IAvailableTimeList GetMachineAvailabletimeForQuantity()
        {
            if (Machine != null) //Eğer makine null değilse
            {
                try
                {
                    return Machine.AvailableTimes;
                }
                catch (Exception exc)
                {
                    // Any failure while reading the list is rethrown with the machine code in the
                    // message and the original exception as the inner one.
                    throw new BaseAlgorithmException(Machine.MachineInfo.Code + " makinesinin uygun zaman listesinin oluşturulmasında hata", "IntersectAvailableTimeOfMachineAndProdResources", exc);
                }
            }
            else
                return null;
        }
        public virtual double GetUsingProcessorCount()
        {
            // Only multiple-processor machines report their ProcessorCount; every other machine
            // type counts as one processor.
            if (Machine.Type == TMachineType.mtMultipleProcessor)
                return Machine.ProcessorCount;
            else
                return 1;
        }
        /// <summary>
        /// Bu fonksiyon iki tarih arasındaki çalışma zamanlarını bir makine için döndürür
        /// </summary>
        public double GetTotalWorkingTimeBetweenDates(DateTime pStartTime, DateTime pEndTime)
        {
            try
            {
                double resultValue = 0;
                // Starts from the interval the list returns for pStartTime. That interval is
                // counted from its own StartTime and is not clipped to pStartTime.
                IAvailableTime tmpTime = AvailableTimeList.GetNextAvailableTimeAfterTime(pStartTime);
                if (tmpTime != null)
                {
                    // Whole intervals that end before pEndTime are summed in milliseconds. The
                    // loop stops at the first interval that reaches pEndTime, or when the list
                    // runs out.
                    while (tmpTime.EndTime < pEndTime)
                    {
                        resultValue += (tmpTime.EndTime - tmpTime.StartTime).TotalMilliseconds;
                        tmpTime = AvailableTimeList.GetNextAvailableTimeAfterTime(tmpTime.EndTime);
                        if (tmpTime == null)
                            break;
                    }

                    if (tmpTime != null)
                    {
                        // The interval that crosses pEndTime adds only its part up to pEndTime.
                        // Example: intervals 08:00-12:00 and 13:00-17:00 with pEndTime 15:00 give
                        // 4 h + 2 h = 21,600,000 ms, if the first lookup returns 08:00-12:00.
                        if (tmpTime.StartTime < pEndTime)
                            resultValue += (pEndTime - tmpTime.StartTime).TotalMilliseconds;
                    }
                }
                // Stays 0 when no interval is found for pStartTime.
                return resultValue;
            }
            catch (Exception Exc)
            {
                // Rethrown with the machine code and both dates in the message.
                throw new BaseAlgorithmException(Machine.MachineInfo.Code + " makinesinde " + pStartTime.ToString() + " - " + pEndTime.ToString() + " tarihleri arasındaki toplam çalışma zamanının bulunması sırasında hata", "GetTotalWorkingTimeBetweenDates", Exc);
            }
        }
    }
}
