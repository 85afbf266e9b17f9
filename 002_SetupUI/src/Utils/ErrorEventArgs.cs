/*
 * Event data carrying an error's detail text and whether it is fatal.
 */
using System;

namespace SetupUI.Utils
{
    public class ErrorEventArgs : EventArgs
    {
        public string ErrorDetail { get; set; }
        public bool IsFatal { get; set; }
    }
}
