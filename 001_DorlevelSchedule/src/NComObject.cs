/*
 * Holds a COM object of type T and releases it through the interop marshaller on disposal, so a
 * using block can scope its lifetime.
 */
namespace Dorlevel.Schedule
{
    using System;
    using System.Runtime.InteropServices;

    public class NComObject<T> : IDisposable
    {
        private T fComObject;

        public NComObject(T ComObject)
        {
            fComObject = ComObject;
        }

        public T ComObject
        {
            get { return fComObject; }
        }

        public void Dispose()
        {
            // A null wrapped object is skipped, and disposing does nothing.
            if (fComObject != null)
            {
                Marshal.ReleaseComObject(fComObject);
                GC.SuppressFinalize(fComObject);
            }
        }
    }
}
