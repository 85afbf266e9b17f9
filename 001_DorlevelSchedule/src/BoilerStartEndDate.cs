/*
 * Holds a start and end date paired with one operation/resource/machine entry, with Counter
 * starting at 1 when created.
 */
using System;

namespace Dorlevel.Schedule
{
    public class BoilerStartEndDate
    {
        public DateTime StartDate;
        public DateTime EndDate;
        public BaseOperationProdResourceMachineInfo Oprmi;
        public int Counter;
        public BoilerStartEndDate(DateTime pStartDate, DateTime pEndDate, BaseOperationProdResourceMachineInfo pOprmi)
        {
            StartDate = pStartDate;
            EndDate = pEndDate;
            Oprmi = pOprmi;
            Counter = 1;
        }
    }
}
