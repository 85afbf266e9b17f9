/*
 * Declares msi.dll's MsiEnumRelatedProducts, which SetupExtensions calls with a rising index to
 * list the installed products that share an upgrade code.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SetupUI.Setup
{
    public class NativeMethods
    {
        [DllImport("msi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern UInt32 MsiEnumRelatedProducts(
           string strUpgradeCode,
            int reserved,
            int iIndex,
            StringBuilder sbProductCode);

       
    }
}
