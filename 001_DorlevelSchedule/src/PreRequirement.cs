/*
 * Decides whether a job's prerequisite material can be covered and collects the sources that cover
 * it. CheckPreRequirementDone adds three kinds of candidate sources to the caller's list and
 * compares their total with the need for the asked quantity. It then sets IsPreRequirementDone,
 * and it may also cut the caller's quantity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ScheduleDataModel;

namespace Dorlevel.Schedule
{
    /// <summary>
    /// A material the job's first operation needs, and the search for what covers it: the last
    /// operation of other orders making that product, free stock on hand and candidate documents.
    /// </summary>
    public class PreRequirement
    {
        public IPreRequirement PreRequirementItem;
        public Job OwnerJob;
        public double UsedFreeInventoryOnhandQuantity;
        public bool IsPreRequirementDone;

        public PreRequirement(IPreRequirement pPreRequirementItem, Job pOwnerJob)
        {
            PreRequirementItem = pPreRequirementItem;
            OwnerJob = pOwnerJob;
            UsedFreeInventoryOnhandQuantity = 0;
            IsPreRequirementDone = false;
        }

        /// <summary>
        /// Fills candidateList with the sources found, earliest first. With the quantity check on
        /// (BaseUtility.CheckPreReqQuantiy) the sources must cover the whole need for Quantity;
        /// without it whatever is found is taken and Quantity is cut to what it covers.
        /// </summary>
        public void CheckPreRequirementDone(IScheduleData ScheduleData, List<CandidateUsageClass> candidateList, ref double Quantity)
        {
            IProduct product = PreRequirementItem.Product;
            // One prerequisite unit makes UnitPreRequirementQuantity units, so Quantity 100 with a
            // unit value of 4 needs 25.
            double need = Utils.GetPreRequirementQuantityForQuantity(PreRequirementItem, Quantity);
            double found = 0;
            bool waitingProducer = false;

            IJobList jobs = ScheduleData.JobList;
            for (int i = 0; i < jobs.JobCount; i++)
            {
                IJob job = jobs.GetJob(i);
                // Only other jobs whose order makes this exact product and config count as
                // producers.
                if (job == OwnerJob.JobItem || job.ProductionOrder.ItemCode != product.Code || job.ProductionOrder.ConfigCode != product.ConfigCode)
                    continue;
                IOperationList oprList = job.OperationList;
                if (oprList.OperationCount == 0) continue;
                IOperation lastOpr = oprList.GetOperation(oprList.OperationCount - 1);
                // A producer whose last operation is not placed yet gives no lots. It also blocks
                // the partial cut below, so the quantity is not reduced while more may still come.
                if (!lastOpr.IsScheduled)
                {
                    waitingProducer = true;
                    continue;
                }
                // Every lot left over counts in full, even past the need; the list is only
                // appended to, never cleared.
                foreach (CandidateUsageClass cju in Utils.GetLotValueList(ScheduleData, job, lastOpr, product, false, OwnerJob.ProductionOrder.Number))
                {
                    candidateList.Add(cju);
                    found += cju.Quantity;
                }
            }

            // Free stock counts only when BaseUtility.InventoryOnhandControl is on and stock info
            // is present, and it is dated at the schedule start.
            if (BaseUtility.InventoryOnhandControl && product.InventoryOnhandInfo != null)
            {
                double free = product.InventoryOnhandInfo.RemainingQuantity;
                if (Utils.CompareValue(free, 0, Utils.cnsCompareEpsilonValue) == 1)
                {
                    BaseUtility.AddCandidateJobUsageToList(product, ScheduleData.StartDate, ScheduleData.StartDate, free, candidateList, false);
                    found += free;
                }
            }

            for (int i = 0; i < PreRequirementItem.CandidateDocumentCount; i++)
            {
                ICandidateDocument candidateDocument = PreRequirementItem.GetCandidateDocument(i);
                IDocument doc = candidateDocument.Document;
                if (Utils.CompareValue(doc.DocumentQuantity, 0, Utils.cnsCompareEpsilonValue) == 1)
                {
                    // A document due before the schedule start counts as available at the start.
                    DateTime due = doc.DueDate < ScheduleData.StartDate ? ScheduleData.StartDate : doc.DueDate;
                    BaseUtility.AddCandidateJobUsageToList(candidateDocument, due, due, doc.DocumentQuantity, candidateList);
                    found += doc.DocumentQuantity;
                }
            }

            // A found total at or above the need, within epsilon, completes the prerequisite. The
            // candidates stay in the list however the check ends.
            if (Utils.CompareValue(found, need, Utils.cnsCompareEpsilonValue) >= 0)
                IsPreRequirementDone = true;
            else if (!BaseUtility.CheckPreReqQuantiy && !waitingProducer && Utils.CompareValue(found, 0, Utils.cnsCompareEpsilonValue) == 1)
            {
                // Scales the quantity to what was found: a need of 25 with 10 found turns Quantity
                // 100 into 40.
                Quantity = Quantity * found / need;
                IsPreRequirementDone = true;
            }
            else
                IsPreRequirementDone = false;
            Utils.WritePreReqLog(OwnerJob.ProductionOrder.Number + " " + product.Code + " ihtiyaç: " + need + " bulunan: " + found + " karşılandı: " + (IsPreRequirementDone ? "E" : "H"));
        }
    }
}
