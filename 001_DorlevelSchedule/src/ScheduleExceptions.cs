/*
 * Exception types of the scheduler, each carrying the name of the method it was raised in.
 * PrepareJobItemList throws BaseAlgorithmException for an order without operations. It also turns
 * any failure into a BaseAlgorithmWarnings in BaseUtility.ErrorList.
 */
using System;

namespace Dorlevel.Schedule
{
    public class BaseAlgorithmException : Exception
    {
        public string MethodName;
        public BaseAlgorithmException(string pMessage, string pMethodName) : base(pMessage)
        {
            MethodName = pMethodName;
        }
        public BaseAlgorithmException(string pMessage, string pMethodName, Exception pInner) : base(pMessage, pInner)
        {
            MethodName = pMethodName;
        }
    }

    /// <summary>
    /// A problem that drops one order or operation from the run instead of stopping it; collected in
    /// BaseUtility.ErrorList.
    /// </summary>
    public class BaseAlgorithmWarnings : Exception
    {
        public string MethodName;
        public string ProdOrdeNumber;
        public string OperationCode;
        public BaseAlgorithmWarnings(string pMessage, string pMethodName, Exception pInner) : base(pMessage, pInner)
        {
            MethodName = pMethodName;
        }
        public BaseAlgorithmWarnings(string pProdOrderNumber, string pMessage, string pMethodName, Exception pInner) : this(pMessage, pMethodName, pInner)
        {
            ProdOrdeNumber = pProdOrderNumber;
        }
        /// <summary>
        /// The constructors chain through one another, so this one sets the method name, the order
        /// number and the operation code. Fields that a shorter constructor skips stay null.
        /// </summary>
        public BaseAlgorithmWarnings(string pProdOrderNumber, string pOperationCode, string pMessage, string pMethodName, Exception pInner) : this(pProdOrderNumber, pMessage, pMethodName, pInner)
        {
            OperationCode = pOperationCode;
        }
    }

    public class ScheduleOptionAddGetException : Exception
    {
        public ScheduleOptionAddGetException(string pMessage, Exception pInner) : base(pMessage, pInner) { }
    }
}
