/*
 * One boiler batch interval, with the candidate whose product and run time define it and a count
 * of sharing candidates starting at one.
 */
using System;
using System.Windows.Forms;
using ScheduleDataModel;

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
            Counter = 1;
            Oprmi = pOprmi;
        }
    }
}
