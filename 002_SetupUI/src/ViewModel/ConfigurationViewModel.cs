/*
 * Holds the values the setup form collects and validates them for WPF binding. Each property
 * setter stores its value and raises a change notification only when the value differs. The
 * IDataErrorInfo indexer turns the current fields into messages for each field. Turning proxy use
 * or proxy authentication off clears the dependent fields and notifies them again, which also
 * re-runs their validation. IsValid combines a required install location, a non-empty connection
 * string and a live SSO service check.
 */
using System;
using System.ComponentModel;
using System.IO;
using GalaSoft.MvvmLight;
using SetupUI.Utils;

namespace SetupUI.ViewModel
{
    /// <summary>
    /// Implements IDataErrorInfo so that WPF bindings with ValidatesOnDataErrors query the indexer
    /// after each change notification.
    /// </summary>
    public class ConfigurationViewModel : SetupViewModelBase, IDataErrorInfo
    {
        private string _installLocation;
        private string _connectionString;
        private string _ssoServiceAddress;
        /// <summary>
        /// Ports are held as strings, so validation here only checks for empty, not for a number.
        /// </summary>
        private string _portNumber = "2026";
        private string _portNumberDorlevel = "9008";
        private bool _useProxy;
        private string _proxyPort;
        private string _proxyAddress;
        private string _proxyScriptLocation;
        private bool _useProxyAuth;
        private string _proxyUser;
        private string _proxyPass;
        /// <summary>
        /// Encryption and the three feature switches start enabled.
        /// </summary>
        private bool _encryptConnectionString = true;
        private bool _useEArchive = true;
        private bool _useReconcilation = true;
        private bool _useLedger = true;

        public string InstallLocation
        {
            get { return _installLocation; }
            set
            {
                // The inequality check stops a repeated assignment of the same value from raising
                // a notification, and every setter below follows this pattern.
                if (_installLocation != value)
                {
                    _installLocation = value;
                    RaisePropertyChanged("InstallLocation");
                }
            }
        }

        public string ConnectionString
        {
            get { return _connectionString; }
            set
            {
                if (_connectionString != value)
                {
                    _connectionString = value;
                    RaisePropertyChanged("ConnectionString");
                }
            }
        }

        public string SsoServiceAddress
        {
            get { return _ssoServiceAddress; }
            set
            {
                if (_ssoServiceAddress != value)
                {
                    _ssoServiceAddress = value;
                    RaisePropertyChanged("SsoServiceAddress");
                }
            }
        }

        public string PortNumber
        {
            get { return _portNumber; }
            set
            {
                if (_portNumber != value)
                {
                    _portNumber = value;
                    RaisePropertyChanged("PortNumber");
                }
            }
        }

        public string PortNumberDorlevel
        {
            get { return _portNumberDorlevel; }
            set
            {
                if (_portNumberDorlevel != value)
                {
                    _portNumberDorlevel = value;
                    RaisePropertyChanged("PortNumberDorlevel");
                }
            }
        }

        public bool UseProxy
        {
            get { return _useProxy; }
            set
            {
                if (_useProxy != value)
                {
                    _useProxy = value;
                    // Fields are cleared directly, bypassing their setters, so the notifications
                    // raised below are what tell bindings to re-read and re-validate them.
                    // ProxyScriptLocation is kept.
                    if (!_useProxy)
                    {
                        _proxyPass = string.Empty;
                        _proxyUser = string.Empty;
                        _proxyAddress = string.Empty;
                        _proxyPort = string.Empty;
                        _useProxyAuth = false;
                    }
                    RaisePropertyChanged("UseProxy");
                    // UseProxyAuth, ProxyPort and ProxyAddress are notified even when the flag
                    // turns on, because their values or validation depend on UseProxy and must be
                    // read again.
                    RaisePropertyChanged("UseProxyAuth");
                    RaisePropertyChanged("ProxyPort");
                    RaisePropertyChanged("ProxyAddress");
                }
            }
        }

        public string ProxyPort
        {
            get { return _proxyPort; }
            set
            {
                if (_proxyPort != value)
                {
                    _proxyPort = value;
                    RaisePropertyChanged("ProxyPort");
                }
            }
        }

        public string ProxyAddress
        {
            get { return _proxyAddress; }
            set
            {
                if (_proxyAddress != value)
                {
                    _proxyAddress = value;
                    RaisePropertyChanged("ProxyAddress");
                }
            }
        }

        public string ProxyScriptLocation
        {
            get { return _proxyScriptLocation; }
            set
            {
                if (_proxyScriptLocation != value)
                {
                    _proxyScriptLocation = value;
                    RaisePropertyChanged("ProxyScriptLocation");
                }
            }
        }

        public bool UseProxyAuth
        {
            get { return _useProxyAuth; }
            set
            {
                if (_useProxyAuth != value)
                {
                    _useProxyAuth = value;
                    // Only the user and password depend on this flag; address and port are
                    // untouched.
                    if (!_useProxyAuth)
                    {
                        _proxyPass = string.Empty;
                        _proxyUser = string.Empty;
                    }
                    RaisePropertyChanged("UseProxyAuth");
                    // Notifying ProxyUser and ProxyPassword again re-runs the indexer, whose rule
                    // for them depends on UseProxyAuth.
                    RaisePropertyChanged("ProxyUser");
                    RaisePropertyChanged("ProxyPassword");
                }
            }
        }

        public string ProxyUser
        {
            get { return _proxyUser; }
            set
            {
                if (_proxyUser != value)
                {
                    _proxyUser = value;
                    RaisePropertyChanged("ProxyUser");
                }
            }
        }

        public string ProxyPassword
        {
            get { return _proxyPass; }
            set
            {
                if (_proxyPass != value)
                {
                    _proxyPass = value;
                    RaisePropertyChanged("ProxyPassword");
                }
            }
        }

        public bool EncryptConnectionString
        {
            get { return _encryptConnectionString; }
            set
            {
                if (_encryptConnectionString != value)
                {
                    _encryptConnectionString = value;
                    RaisePropertyChanged("EncryptConnectionString");
                }
            }
        }
        
        public bool UseEArchive
        {
            get { return _useEArchive; }
            set
            {
                if (_useEArchive != value)
                {
                    _useEArchive = value;
                    RaisePropertyChanged("UseEArchive");
                }
            }
        }

        public bool UseReconcilation
        {
            get { return _useReconcilation; }
            set
            {
                if (_useReconcilation != value)
                {
                    _useReconcilation = value;
                    RaisePropertyChanged("UseReconcilation");
                }
            }
        }

        public bool UseLedger
        {
            get { return _useLedger; }
            set
            {
                if (_useLedger != value)
                {
                    _useLedger = value;
                    RaisePropertyChanged("UseLedger");
                }
            }
        }

        /// <summary>
        /// A plain auto property, so changes raise no notification; the constructor sets it to 12.
        /// </summary>
        public int ServiceInterval { get; set; }


        public ConfigurationViewModel()
        {
            // The defaults go through the setters so bindings are notified. For example, a machine
            // named PC01 gets the SSO address //PC01:2023/DorlevelSsoService.
            InstallLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "Dorlevel", "Entegrator Servis");
            SsoServiceAddress =  string.Format("//{0}:2023/DorlevelSsoService", Environment.MachineName);
            ServiceInterval = 12;
        }

        public string Error
        {
            // Null means no error for the object as a whole; errors are reported for each property
            // through the indexer.
            get { return null; }
        }

        public bool IsValid
        {
            get
            {
                // The && operator short-circuits, so the SSO service is contacted only when both
                // install location and connection string are filled, and each read of IsValid
                // contacts it again.
                return !string.IsNullOrEmpty(_installLocation) && ValidateDbConnection() && ValidateSsoAddress();
            }
        }

        /// <summary>
        /// Returns null for a valid field and a message for an invalid one, which bindings with
        /// validation display. Proxy fields are required only while their flag is set: with
        /// UseProxy false an empty ProxyPort gives null, and with UseProxy true it gives the
        /// message. Unknown property names give null.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "InstallLocation":
                        return !string.IsNullOrEmpty(_installLocation) ? null : "*Kurulum Lokasyonu zorunludur";
                    case "SsoServiceAddress":
                        return !string.IsNullOrEmpty(_ssoServiceAddress) ? null : "*Servis Adresi zorunludur";
                    case "ConnectionString":
                        return !string.IsNullOrEmpty(_connectionString) ? null : "*Veritabanı bağlantı bilgisi zorunludur";
                    case "PortNumber":
                        return !string.IsNullOrEmpty(_portNumber) ? null : "*Port numarası zorunludur";
                    case "PortNumberDorlevel":
                        return !string.IsNullOrEmpty(_portNumberDorlevel) ? null : "*Port numarası zorunludur";
                    case "ProxyPort":
                        return !string.IsNullOrEmpty(_proxyPort) || !UseProxy ? null : "*Port numarası zorunludur";
                    case "ProxyAddress":
                        return !string.IsNullOrEmpty(_proxyAddress) || !UseProxy ? null : "*Proxy Adresi zorunludur";
                    case "ProxyUser":
                        return !string.IsNullOrEmpty(_proxyUser) || !UseProxyAuth ? null: "*Proxy Kull. adı zorunludur";
                    case "ProxyPassword":
                        return !string.IsNullOrEmpty(_proxyPass) || !UseProxyAuth ? null : "*Proxy Kull. şifresi zorunludur";
                    default:
                        return null;
                }
            }
        }

        private string ValidateServiceAddress()
        {
            if(string.IsNullOrEmpty(_ssoServiceAddress))
                return "*Servis Adresi zorunludur";

            SsoProxy.Configure(_ssoServiceAddress);
            if(!SsoProxy.CheckService())
                return "*Sso Servis bağlantısı kurulumadı";

            return null;
        }

        /// <summary>
        /// Configures SsoProxy with the current address before checking, so the check always
        /// targets the value in the form; an empty address is passed as it stands.
        /// </summary>
        private bool ValidateSsoAddress()
        {
            SsoProxy.Configure(_ssoServiceAddress);
            return SsoProxy.CheckService();
        }

        private bool ValidateDbConnection()
        {
            // Only emptiness is checked; the string is not parsed and no connection is tried here.
            return !string.IsNullOrEmpty(_connectionString);
        }
    }
}
