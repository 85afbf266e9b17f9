namespace fenmeLia.Process
{
    public partial class ProcessHelper
    {
        /// <summary>
        /// The ERP objects are released as COM objects where they are COM objects; an object of the
        /// ERP library that is not (as under Mono) is left to the garbage collector.
        /// </summary>
        private static class Marshal
        {
            public static int ReleaseComObject(object o)
            {
                return System.Runtime.InteropServices.Marshal.IsComObject(o) ? System.Runtime.InteropServices.Marshal.ReleaseComObject(o) : 0;
            }
        }
    }
}
