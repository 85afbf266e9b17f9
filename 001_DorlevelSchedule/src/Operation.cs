/*
 * Holds one operation's scheduling state and the reference counts of what its placements drew on.
 * The constructor copies the host operation's quantity and fix settings. Placements then raise
 * ScheduledQuantity and register the orders, item codes and documents they used through the Add
 * methods, and the matching Remove methods take one use back off. Each counter keeps a key while
 * its count is at least one.
 */
using System;
using System.Collections.Generic;
using ScheduleDataModel;

namespace Dorlevel.Schedule
{
    /// <summary>
    /// A document this operation drew on, with the number of placements that used it.
    /// </summary>
    public class UsedDocumentRef
    {
        public IDocument Document;
        /// <summary>
        /// Starts at zero; AddUsedDocument raises it, and RemoveUsedDocument drops the entry when
        /// it falls to zero.
        /// </summary>
        public int RefCount;
        public UsedDocumentRef(IDocument pDocument)
        {
            Document = pDocument;
        }
    }

    /// <summary>
    /// Runtime state of one job operation: the quantity still to place, what is placed, its
    /// candidate placements on every machine (siblingOprmiList), the fixed placement the host asked
    /// for, and the orders, stock items and documents its placements used.
    /// </summary>
    public class Operation
    {
        public IOperation OperationItem;
        public bool isFixed;
        public DateTime fixStartTime;
        public string FixMachineCode;
        public List<ProdResourceClass> FixProdResourceItemList;
        public List<BaseOperationProdResourceMachineInfo> siblingOprmiList;
        public double QuantityToSchedule;
        public double ScheduledQuantity;
        public DateTime OperationalDueDate;
        public Dictionary<string, int> UsedItemCodeAndRefCount;
        public Dictionary<string, int> UsedProdOrderKeyAndRefCount;
        public Dictionary<string, UsedDocumentRef> UsedDocumentKeyAndRefCount;

        public Operation(IOperation pOperationItem, DateTime pDueDate)
        {
            OperationItem = pOperationItem;
            isFixed = pOperationItem.IsFixed;
            fixStartTime = pOperationItem.FixStartTime;
            FixMachineCode = pOperationItem.FixMachineCode;
            FixProdResourceItemList = new List<ProdResourceClass>();
            // A fixed operation keeps the resources of its first set, one entry per resource code.
            if (isFixed && pOperationItem.ProdResourceSetList != null && pOperationItem.ProdResourceSetList.ProdResourceSetCount > 0)
            {
                IProdResourceSet prs = pOperationItem.ProdResourceSetList.GetProdResourceSet(0);
                for (int i = 0; i < prs.ProdResourcePairList.ProdResourcePairCount; i++)
                {
                    IProdResourcePair pair = prs.ProdResourcePairList.GetProdResourcePair(i);
                    // A pair with no resources adds nothing, and only the first resource of a pair
                    // is kept. That resource carries the pair's required count and lifetime
                    // consumption, and the set's priority and number.
                    if (pair.ProdResourceList.ProdResourceCount > 0)
                        FixProdResourceItemList.Add(new ProdResourceClass(pair.ProdResourceList.GetProdResource(0), pair.RequiredProdResourceCount, pair.LifetimeConsumption, prs.SetPriorityNumber, prs.SetNo));
                }
            }
            siblingOprmiList = new List<BaseOperationProdResourceMachineInfo>();
            QuantityToSchedule = pOperationItem.OperationQuantity;
            // Starts at zero whatever the host has already recorded. Started records are added to
            // it afterwards, and what is still to place is QuantityToSchedule minus this.
            ScheduledQuantity = 0;
            OperationalDueDate = pDueDate;
            UsedItemCodeAndRefCount = new Dictionary<string, int>();
            UsedProdOrderKeyAndRefCount = new Dictionary<string, int>();
            UsedDocumentKeyAndRefCount = new Dictionary<string, UsedDocumentRef>();
        }

        public void AddUsedProdOrder(IJob pJob)
        {
            AddRef(UsedProdOrderKeyAndRefCount, Utils.GetListKey(pJob));
        }

        public void RemoveUsedProdOrder(IJob pJob)
        {
            RemoveRef(UsedProdOrderKeyAndRefCount, Utils.GetListKey(pJob));
        }

        public void AddUsedItemCode(IProduct pProduct)
        {
            // Counted by product code alone, so products that differ only in config code share one
            // count.
            AddRef(UsedItemCodeAndRefCount, pProduct.Code);
        }

        public void RemoveUsedItemCode(IProduct pProduct)
        {
            RemoveRef(UsedItemCodeAndRefCount, pProduct.Code);
        }

        public void AddUsedDocument(IDocument pDocument)
        {
            string key = GetDocumentKey(pDocument);
            UsedDocumentRef docRef;
            // Documents with the same type, number and cont share one entry, which keeps the first
            // IDocument object seen.
            if (!UsedDocumentKeyAndRefCount.TryGetValue(key, out docRef))
            {
                docRef = new UsedDocumentRef(pDocument);
                UsedDocumentKeyAndRefCount.Add(key, docRef);
            }
            docRef.RefCount++;
        }

        public void RemoveUsedDocument(IDocument pDocument)
        {
            string key = GetDocumentKey(pDocument);
            UsedDocumentRef docRef;
            // The count is decremented before the test, so a count of 1 drops the entry; an
            // unknown key changes nothing.
            if (UsedDocumentKeyAndRefCount.TryGetValue(key, out docRef) && --docRef.RefCount <= 0)
                UsedDocumentKeyAndRefCount.Remove(key);
        }

        private static string GetDocumentKey(IDocument pDocument)
        {
            return pDocument.DocumentType + "#" + pDocument.DocNumber + "#" + pDocument.DocCont;
        }

        private static void AddRef(Dictionary<string, int> dic, string key)
        {
            int count;
            // A missing key leaves count at 0, so the first add stores 1.
            dic.TryGetValue(key, out count);
            dic[key] = count + 1;
        }

        private static void RemoveRef(Dictionary<string, int> dic, string key)
        {
            int count;
            if (dic.TryGetValue(key, out count))
            {
                // Example: two adds and then one remove leave 1. A second remove drops the key
                // instead of storing 0, and removing an absent key does nothing.
                if (count <= 1) dic.Remove(key);
                else dic[key] = count - 1;
            }
        }
    }
}
