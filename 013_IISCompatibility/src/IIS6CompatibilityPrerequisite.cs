/*
 * Decides whether IIS 6 compatibility components still need to be installed, as a prerequisite for
 * a setup framework. GetStatus reads the IIS major version through GetIISVersion. For version 7 or
 * later, CheckIIS6Compatibility must find all three component flags set, a missing version means
 * IIS itself is required, and versions 1 to 6 need nothing. Download and Install do nothing, while
 * Prepare archives the configuration and this assembly. Every user-facing text is looked up by a
 * key whose default wording comes from TranslatableStrings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using SharpSetup.Prerequisites.Base;
using SharpSetup.Prerequisites.Download;
using SharpSetup.Prerequisites.Download.Core;
using System.Xml.Serialization;

namespace IISCompatibility
{
    /// <summary>
    /// Defines concrete component prerequisite
    /// </summary>
    [Serializable]
    [PrerequisiteId("iis6compatility", "IIS 6 Compatibility")]
    [XmlRoot("prerequisiteObject", Namespace = "http://sharpsetup.eu/schemas/prerequisite/2011")]
    public class IIS6CompatibilityPrerequisite : PrerequisiteBase
    {
        /// <summary>
        /// Includes the hive name because Registry.GetValue needs a full key path.
        /// </summary>
        private const String IISVersionKey = @"HKEY_LOCAL_MACHINE\Software\Microsoft\InetStp";
        private const String IIS6ComponentsKey = @"HKEY_LOCAL_MACHINE\Software\Microsoft\InetStp\Components\";
        /// <summary>
        /// Relative to the hive, because CheckIIS6Compatibility opens it from an explicitly chosen
        /// base key rather than by full path.
        /// </summary>
        private const String IIS6ComponentsSubKey = @"Software\Microsoft\InetStp\Components\";

        /// <summary>
        /// Implement prerequisite downloading routines
        /// </summary>
        public override void Download()
        {
        }

        /// <summary>
        /// Implement prerequisite installation routines
        /// </summary>
        public override void Install()
        {
        }

        /// <summary>
        /// Gets status of this prerequisite
        /// </summary>
        /// <returns></returns>
        [Browsable(false)]
        public override PrerequisiteStatus GetStatus()
        {
            PrerequisiteStatus prereqStatus = new PrerequisiteStatus();
            var iisVersion = GetIISVersion();
            // Worked cases: MajorVersion 10 goes to the component check, 6 gives NotNeeded, and 0
            // (no IIS found) or any negative value gives IIS_Required.
            if (iisVersion >= 7)
            {
                if (CheckIIS6Compatibility())
                {
                    prereqStatus.Type = PrerequisiteStatusType.Satisfied;
                    prereqStatus.Description = Configuration.GetTranslationOrDefault("IIS6_Compatibility_AlreadyInstalled");
                }
                else
                {
                    prereqStatus.Type = PrerequisiteStatusType.NotSatisfied;
                    prereqStatus.Description = Configuration.GetTranslationOrDefault("IIS6_Compatibility_Required");
                }
            }
            else if (iisVersion <= 0)
            {
                prereqStatus.Type = PrerequisiteStatusType.NotSatisfied;
                prereqStatus.Description = Configuration.GetTranslationOrDefault("IIS_Required");
            }
            else
            {
                prereqStatus.Type = PrerequisiteStatusType.NotNeeded;
                prereqStatus.Description = Configuration.GetTranslationOrDefault("IIS6_Compatibility_NotNeeded");
            }

            return prereqStatus;
        }

        /// <summary>
        /// A friendly, and possibly translated, name of this prerequisite
        /// </summary>
        public override string Name
        {
            get
            {
                // The key's default text is set in TranslatableStrings, so the name resolves even
                // without a translation.
                return Configuration.GetTranslationOrDefault("IIS6_Compatibility");
            }
        }

        /// <summary>
        /// Define how to prepare prerequisite for later execution, usually archiving required files
        /// </summary>
        public override void Prepare()
        {
            // Save current configuration so it can be translated
            Configuration.Xml.Save(
                    Path.Combine(Configuration.Context.ArchiveDirectory, Configuration.Name + ".sspf"));

            // Copy installer to prereq archive
            File.Copy(
                Assembly.GetExecutingAssembly().Location,
                Path.Combine(Configuration.Context.ArchiveDirectory,
                    Path.GetFileName(Assembly.GetExecutingAssembly().Location)));
        }

        /// <summary>
        /// Registry.GetValue returns the supplied default 0 when the value is absent but null when
        /// the key itself is absent, so the ?? covers the second case. The cast expects the stored
        /// value to be a 32-bit integer.
        /// </summary>
        public static int GetIISVersion()
        {
            // Set default value as Zero if value does not exist - prevents returning null to integer
            return (int)(Registry.GetValue(IISVersionKey, "MajorVersion", 0) ?? 0);
        }

        public static bool CheckIIS6Compatibility()
        {
            // Choosing the view from the operating system makes a 32-bit setup process read the
            // 64-bit registry on a 64-bit machine instead of the redirected 32-bit view.
            RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);

            RegistryKey myKey = hklm.OpenSubKey(IIS6ComponentsSubKey);
            if (myKey == null)
                return false;

            // All three values must be nonzero. A missing value falls back to 0 and so counts as
            // not installed, and the check stops at the first false value.
            return Convert.ToBoolean(myKey.GetValue("Metabase", 0))
                && Convert.ToBoolean(myKey.GetValue("WMICompatibility", 0))
                && Convert.ToBoolean(myKey.GetValue("LegacyScripts", 0));
        }

        /// <summary>
        /// Use prerequisite class to provide translations of strings used in generated prerequisite executable
        /// </summary>
        [Browsable(false)]
        public override IDictionary<string, string> TranslatableStrings
        {
            get
            {
                // Starts from the base class dictionary so its keys are kept, then adds the keys
                // used by Name and GetStatus.
                IDictionary<string, string> strings = base.TranslatableStrings;

                strings["IIS6_Compatibility"] = "IIS 6 Compatibility";
                strings["IIS_Required"] = "IIS is required for this installation";
                strings["IIS6_Compatibility_Required"] = "All IIS 6 Compatibility components must be installed on IIS7 or greater versions";
                strings["IIS6_Compatibility_AlreadyInstalled"] = "All IIS 6 Compatibility is already installed on this computer";
                strings["IIS6_Compatibility_NotNeeded"] = "IIS 6 Compatibility components is not required with installed IIS version";

                return strings;
            }
        }
    }
}
