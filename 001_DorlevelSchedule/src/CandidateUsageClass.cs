/*
 * Records one candidate source for covering a quantity: a job operation on a machine, on-hand
 * inventory of a product, or a document. Each kind has its own constructor, which sets
 * CandidateType and leaves the other kinds' fields null.
 */
using System;
using System.Linq;
using ScheduleDataModel;

namespace Dorlevel.Schedule
{
    public class CandidateUsageClass
    {
        public IJob CandidateJob;
        public IOperation CandidateJobOperation;
        public IProduct UsedProduct;
        public DateTime StartDate;
        public DateTime EndDate;
        public double Quantity;
        public double UsedQuantity;
        public TCandidateType CandidateType;
        public bool ReservedInventoryUsage;
        public bool Used;
        public String MachineCode { set; get; }
        public double UsingProcessorCount;
        public ICandidateDocument CandidateDocument;
        public double RemainingQuantity
        {
            // Clamped at zero, so over-use never yields a negative remainder; e.g. Quantity 10 and
            // UsedQuantity 12 give 0. No constructor sets Quantity, so it reads 0 until assigned.
            get { return Math.Max(Quantity - UsedQuantity, 0); }
        }
        public CandidateUsageClass(IJob pCandidateJob, IOperation pCandidateJobOperation, String pMachineCode, double pUsingProcessorCount)
        {
            CandidateJobOperation = pCandidateJobOperation;
            CandidateJob = pCandidateJob;
            CandidateType = TCandidateType.ctJob;
            ReservedInventoryUsage = false;
            Used = false;
            UsedQuantity = 0;
            MachineCode = pMachineCode;
            UsingProcessorCount = pUsingProcessorCount;
        }
        /// <summary>
        /// Inventory candidates, like document candidates below, are tied to no machine: empty
        /// machine code and one processor.
        /// </summary>
        public CandidateUsageClass(IProduct pUsedProduct)
        {
            UsedProduct = pUsedProduct;
            CandidateType = TCandidateType.ctInventoryOnHand;
            Used = false;
            UsedQuantity = 0;
            MachineCode = "";
            UsingProcessorCount = 1;
        }
        public CandidateUsageClass(ICandidateDocument CanDocItem)
        {
            CandidateDocument = CanDocItem;
            CandidateType = TCandidateType.ctDocument;
            Used = false;
            UsedQuantity = 0;
            MachineCode = "";
            UsingProcessorCount = 1;
        }
    }
}
