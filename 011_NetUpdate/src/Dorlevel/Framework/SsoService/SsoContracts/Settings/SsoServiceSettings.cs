/*
 * Defines the data shapes for SSO service configuration. ServiceSettings is a data contract that
 * bundles licence, password, Active Directory, proxy, admin and IDM sections, and the admin
 * console receives it from GetServiceSettings. Each section is a plain class of public members.
 * SsoSettings has the same plain shape but is not one of the members of ServiceSettings.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Dorlevel.Framework.SsoService.SsoContracts.DTO;

namespace Dorlevel.Framework.SsoService.SsoContracts.Settings
{
    /// <summary>
    /// Only this class carries DataContract and DataMember. The section classes carry neither, so
    /// DataContractSerializer handles them as plain types through their public members.
    /// </summary>
    [DataContract]
    [ComVisible(false)]
    public class ServiceSettings
    {
        [DataMember]
        public LicenceSettings LicenceSettings;
        [DataMember]
        public PasswordSettings PasswordSettings;
        [DataMember]
        public ActiveDirectorySettings ActiveDirectorySettings;
        [DataMember]
        public ProxySettings ProxySettings;
        [DataMember]
        public AdminSettings AdminSettings;
        [DataMember]
        public IDMSettings IDMSettings;
    }

    [ComVisible(false)]
    public class LicenceSettings
    {
        public bool LicenseManagerInitialized { get; set; }
        public List<LicencedAppDTO> Apps { get; set; }
        /// <summary>
        /// XmlIgnore only affects XmlSerializer, which skips these licence status members,
        /// including the IsEnterprise field. Apps and LicenseManagerInitialized are still written.
        /// Other serializers are not governed by this attribute.
        /// </summary>
        [XmlIgnore]
        public bool HasTimeError { get; set; }
        [XmlIgnore]
        public bool HasMachineError { get; set; }
        [XmlIgnore]
        public bool IsEnterprise;
        [XmlIgnore]
        public string LicenceError { get; set; }
    }

    [ComVisible(false)]
    public class PasswordSettings
    {
        public int MinLength { get; set; }
        public int RepeatInterval { get; set; }
        public bool SpecialCharacters { get; set; }
        public bool CaseSensitive { get; set; }
    }

    [ComVisible(false)]
    public class ActiveDirectorySettings
    {
        public string DomainName { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string OrganizationalUnit { get; set; }
        public string Group { get; set; }
    }

    [ComVisible(false)]
    public class SsoSettings
    {
        public int LogoutTime { get; set; }
        public string StsUrl { get; set; }
        public string NtfAddress { get; set; }
        public string CometUrl { get;set; }
    }

    [ComVisible(false)]
    public class ProxySettings
    {
        public bool UseDefaultProxy { get; set; }
        public string ProxyAddress { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }

    [ComVisible(false)]
    public class AdminSettings
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }

    [ComVisible(false)]
    public class IDMSettings
    {
        public bool IDMIntegration { get; set; }
        public string IDMServiceAddr { get; set; }
        public string TenantId { get; set; }
    }
}
