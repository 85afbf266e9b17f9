/*
 * Installer modes as bit flags, so values can be combined.
 */
using System;

namespace SetupUI.Setup
{
    [Flags]
    public enum MsiInstallationModes
    {
        Install = 1,
        Reinstall = 2,
        Uninstall = 4,
        Upgrade = 8
    }
}
