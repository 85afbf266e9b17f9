/*
 * Checks the IIS 6 compatibility prerequisite against IIS values written to the registry. Each
 * test gets its own archive directory and starts with the InetStp key deleted. Iis writes a
 * version and component flags, and AssertStatus compares GetStatus with the expected status type
 * and translated description.
 */
using System;
using System.IO;
using System.Xml;
using IISCompatibility;
using Microsoft.Win32;
using SharpSetup.Prerequisites.Base;
using Xunit;

namespace Gui.Tests
{
    // 013's prerequisite on IIS registry values written here (Mono's registry), as the prerequisite manager hosts it.
    public class IISPrerequisiteTests : IDisposable
    {
        private const string InetStp = @"Software\Microsoft\InetStp";
        private readonly string _archive = Path.Combine(Path.GetTempPath(), "prereq" + Guid.NewGuid().ToString("N"));
        private readonly IIS6CompatibilityPrerequisite _prerequisite = new IIS6CompatibilityPrerequisite();

        public IISPrerequisiteTests()
        {
            Directory.CreateDirectory(_archive);
            // Built only for its effect on the prerequisite, which Prepare later uses to write
            // into ArchiveDirectory.
            new PrerequisiteConfiguration(_prerequisite, new PrerequisiteContext { ArchiveDirectory = _archive });
            // Deleting the key first lets the first status check see no IIS at all.
            Registry.LocalMachine.DeleteSubKeyTree(InetStp, false);
        }

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(InetStp, false);
            Directory.Delete(_archive, true);
        }

        /// <summary>
        /// components is how many of the three flags, in order, are set to 1; for example, Iis(8,
        /// 2) writes Metabase 1, WMICompatibility 1 and LegacyScripts 0.
        /// </summary>
        private void Iis(int majorVersion, int components)
        {
            using (var key = Registry.LocalMachine.CreateSubKey(InetStp))
                key.SetValue("MajorVersion", majorVersion);
            // Written under the prerequisite's own path, trailing separator included (Mono caches each path's
            // values apart), and closed so that nothing is left to save after the key is deleted.
            using (var key = Registry.LocalMachine.CreateSubKey(InetStp + @"\Components\"))
                foreach (var name in new[] { "Metabase", "WMICompatibility", "LegacyScripts" })
                    key.SetValue(name, components-- > 0 ? 1 : 0);
        }

        private void AssertStatus(PrerequisiteStatusType type, string key)
        {
            var status = _prerequisite.GetStatus();
            Assert.Equal(type, status.Type);
            Assert.Equal(_prerequisite.TranslatableStrings[key], status.Description);
        }

        [Fact]
        public void GetStatus_FollowsTheIisVersionAndComponents()
        {
            // With no InetStp key, IIS is required. Version 7 with all three flags is satisfied,
            // version 8 with one flag missing still needs compatibility, and version 6 does not
            // need it.
            AssertStatus(PrerequisiteStatusType.NotSatisfied, "IIS_Required");
            Iis(7, 3);
            AssertStatus(PrerequisiteStatusType.Satisfied, "IIS6_Compatibility_AlreadyInstalled");
            Iis(8, 2);
            AssertStatus(PrerequisiteStatusType.NotSatisfied, "IIS6_Compatibility_Required");
            Iis(6, 0);
            AssertStatus(PrerequisiteStatusType.NotNeeded, "IIS6_Compatibility_NotNeeded");
        }

        [Fact]
        public void Prepare_ArchivesTheConfigurationAndTheAssembly()
        {
            Assert.Equal("IIS 6 Compatibility", _prerequisite.Name);
            _prerequisite.Prepare();

            var xml = new XmlDocument();
            // The archive file name is checked exactly as spelled here.
            xml.Load(Path.Combine(_archive, "iis6compatility.sspf"));
            Assert.Equal("prerequisiteObject", xml.DocumentElement.LocalName);
            Assert.Contains("IIS is required for this installation", xml.DocumentElement.InnerText);
            Assert.True(File.Exists(Path.Combine(_archive, "IISCompatibility.dll")));
        }
    }
}
