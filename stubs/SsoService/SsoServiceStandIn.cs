// Stand-in for the product's SSO service (its sign-in and licence server), which is not rebuilt here. It
// serves ISsoServiceImpl with: console logins checked against users.xml and listed until removed, the
// service settings kept in ServiceSettings.xml, and CheckService. Every licence, contract and product-key
// operation refuses, and every other operation answers that the stand-in does not serve it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Xml.Serialization;
using Dorlevel.Framework.SsoService.SsoContracts.DTO;
using Dorlevel.Framework.SsoService.SsoContracts.Enums;
using Dorlevel.Framework.SsoService.SsoContracts.Interfaces;
using Dorlevel.Framework.SsoService.SsoContracts.Request;
using Dorlevel.Framework.SsoService.SsoContracts.Request.Updater;
using Dorlevel.Framework.SsoService.SsoContracts.Response;
using Dorlevel.Framework.SsoService.SsoContracts.Response.Updater;
using Dorlevel.Framework.SsoService.SsoContracts.Settings;

namespace SsoService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class SsoServiceStandIn : ISsoServiceImpl
    {
        private readonly string _folder;
        private readonly List<LoginDTO> _logins = new List<LoginDTO>();
        private int _lastPid;

        public SsoServiceStandIn(string folder)
        {
            _folder = folder;
        }

        private T Read<T>(string fileName)
        {
            using (var stream = File.OpenRead(Path.Combine(_folder, fileName)))
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }

        private static T Refuse<T>(string operation) where T : BaseResponse, new()
        {
            return new T { ResultCode = ResultCodes.Error, ResultMessage = "SSO yerine geçen servis '" + operation + "' işlemini sunmuyor." };
        }

        private static T RefuseLicence<T>(string operation) where T : BaseResponse, new()
        {
            return new T { ResultCode = ResultCodes.Error, ResultMessage = "Lisans doğrulanamadı: SSO yerine geçen servis lisans vermez (" + operation + ")." };
        }

        public bool CheckService()
        {
            return true;
        }

        public LoginToConsoleResponse LoginToConsole(LoginToConsoleRequest request)
        {
            var user = Read<SsoUserDTO[]>("users.xml").FirstOrDefault(u =>
                string.Equals(u.Username, request.Username, StringComparison.OrdinalIgnoreCase) && u.Password == request.Password);
            if (user == null)
                return new LoginToConsoleResponse { ResultCode = ResultCodes.Error, ResultMessage = "Kullanıcı adı veya şifre hatalı." };
            lock (_logins)
            {
                _logins.Add(new LoginDTO
                {
                    UId = Guid.NewGuid().ToString(), Pid = ++_lastPid, AppId = 0, Username = user.Username,
                    AppName = "SsoAdminConsole", ComputerName = Environment.MachineName
                });
            }
            return new LoginToConsoleResponse { ResultCode = ResultCodes.Success, SsoUserDTO = user };
        }

        public GetLoginsResponse GetLogins()
        {
            lock (_logins)
                return new GetLoginsResponse { ResultCode = ResultCodes.Success, Logins = _logins.ToArray() };
        }

        public BaseResponse RemoveLogin(RemoveLoginRequest request)
        {
            lock (_logins)
            {
                if (_logins.RemoveAll(l => l.UId == request.UId && l.Pid == request.Pid && l.AppId == request.AppId) == 0)
                    return new BaseResponse { ResultCode = ResultCodes.Error, ResultMessage = "Oturum bulunamadı." };
            }
            return new BaseResponse { ResultCode = ResultCodes.Success };
        }

        public GetServiceSettingsResponse GetServiceConfiguration()
        {
            return new GetServiceSettingsResponse { ResultCode = ResultCodes.Success, ServiceSettings = Read<ServiceSettings>("ServiceSettings.xml") };
        }

        public BaseResponse Ping()
        {
            return Refuse<BaseResponse>("Ping");
        }

        public BaseResponse UpdateTime()
        {
            return Refuse<BaseResponse>("UpdateTime");
        }

        public BaseResponse RemoveUserLogins(RemoveUserLoginsRequest request)
        {
            return Refuse<BaseResponse>("RemoveUserLogins");
        }

        public GetLicencedApplicationsResponse GetLicencedApplications()
        {
            return RefuseLicence<GetLicencedApplicationsResponse>("GetLicencedApplications");
        }

        public GetAppUsersResponse GetUserApplications(GetUserApplicationsRequest request)
        {
            return Refuse<GetAppUsersResponse>("GetUserApplications");
        }

        public GetAppUsersResponse GetAppUsers()
        {
            return Refuse<GetAppUsersResponse>("GetAppUsers");
        }

        public GetAppUserResponse GetAppUser(GetAppUserRequest request)
        {
            return Refuse<GetAppUserResponse>("GetAppUser");
        }

        public GetSsoUsersResponse GetSsoUsers()
        {
            return Refuse<GetSsoUsersResponse>("GetSsoUsers");
        }

        public GetSsoUsersResponse GetSsoUsersByIds(GetSsoUsersRequest request)
        {
            return Refuse<GetSsoUsersResponse>("GetSsoUsersByIds");
        }

        public SaveUserResponse SaveUser(SaveUserRequest request, object[] authParams)
        {
            return Refuse<SaveUserResponse>("SaveUser");
        }

        public ChangePasswordResponse ChangeUserPassword(ChangeUserPasswordRequest request, object[] authParams)
        {
            return Refuse<ChangePasswordResponse>("ChangeUserPassword");
        }

        public BaseResponse ChangeUserState(ChangeUserStateRequest request)
        {
            return Refuse<BaseResponse>("ChangeUserState");
        }

        public BaseResponse DeleteSsoUser(DeleteSsoUserRequest request)
        {
            return Refuse<BaseResponse>("DeleteSsoUser");
        }

        public GetAppLocalUsersResponse GetAppLocalUsers(GetAppLocalUsersRequest request)
        {
            return Refuse<GetAppLocalUsersResponse>("GetAppLocalUsers");
        }

        public GetAppLocalUsersResponse GetAppLocalUserGroups(GetAppLocalUsersRequest request)
        {
            return Refuse<GetAppLocalUsersResponse>("GetAppLocalUserGroups");
        }

        public GetAppLocalUserResponse GetAppLocalUser(GetAppLocalUserRequest request)
        {
            return Refuse<GetAppLocalUserResponse>("GetAppLocalUser");
        }

        public GetAppAuthorizationInfoResponse GetAppAuthorizationInfo(GetAppAuthorizationInfoRequest request)
        {
            return Refuse<GetAppAuthorizationInfoResponse>("GetAppAuthorizationInfo");
        }

        public BaseResponse AddAppAuthorizationInfo(AddAppAuthorizationInfoRequest request)
        {
            return Refuse<BaseResponse>("AddAppAuthorizationInfo");
        }

        public BaseResponse ChangeAppAuthorizationInfo(ChanegeAppAuthorizationInfoRequest request)
        {
            return Refuse<BaseResponse>("ChangeAppAuthorizationInfo");
        }

        public BaseResponse CopyUserRights(int appId, int sourceUserId, int targetUserId, string sourceBranch, string targetBranch, bool isUser, string sirket)
        {
            return Refuse<BaseResponse>("CopyUserRights");
        }

        public BaseResponse SaveUserGroup(SaveUserGroupRequest request)
        {
            return Refuse<BaseResponse>("SaveUserGroup");
        }

        public GetUserGroupsResponse GetUserGroups(int appId, string sirket, string branchCode)
        {
            return Refuse<GetUserGroupsResponse>("GetUserGroups");
        }

        public GetModulProgramRightsResponse GetModulProgramRights(int appId, string sirket, string branchCode, int dorlevelUserId)
        {
            return Refuse<GetModulProgramRightsResponse>("GetModulProgramRights");
        }

        public BaseResponse SaveUserRights(int appId, string sirket, string branchCode, int dorlevelUserId, SaveUserRightsRequest request)
        {
            return Refuse<BaseResponse>("SaveUserRights");
        }

        public MapUserResponse MapUser(MapUserRequest request, object[] authParams)
        {
            return Refuse<MapUserResponse>("MapUser");
        }

        public CreateAndMapUserResponse CreateAndMapUser(CreateAndMapUserRequest request, object[] authParams)
        {
            return Refuse<CreateAndMapUserResponse>("CreateAndMapUser");
        }

        public string CreateDbUserForApp(int appId)
        {
            var response = Refuse<BaseResponse>("CreateDbUserForApp");
            throw new FaultException<BaseResponse>(response, response.ResultMessage);
        }

        public GetLogsResponse GetLogs(GetLogsRequest request, object[] authParams)
        {
            return Refuse<GetLogsResponse>("GetLogs");
        }

        public GetLicensesResponse GetLicences(string packages)
        {
            return RefuseLicence<GetLicensesResponse>("GetLicences");
        }

        public BaseResponse CheckModuleDetail(int packageId, int moduleId, string vno)
        {
            return RefuseLicence<BaseResponse>("CheckModuleDetail");
        }

        public GetLicencesContentResponse GetLicencesContent()
        {
            return RefuseLicence<GetLicencesContentResponse>("GetLicencesContent");
        }

        public BaseResponse InitializeLicenseManager()
        {
            return RefuseLicence<BaseResponse>("InitializeLicenseManager");
        }

        public ConvertNetInfoNssResponse ConvertNetInfoNss(ConvertNetInfoNssRequest request)
        {
            return RefuseLicence<ConvertNetInfoNssResponse>("ConvertNetInfoNss");
        }

        public BaseResponse GetNewLicense(GetNewLicenseRequest request)
        {
            return RefuseLicence<BaseResponse>("GetNewLicense");
        }

        public GetCustomerLicensesResponse GetCustomerLicenses(GetCustomerLicensesRequest request)
        {
            return RefuseLicence<GetCustomerLicensesResponse>("GetCustomerLicenses");
        }

        public BaseResponse GetExistingLicence(GetExistingLicenceRequest request)
        {
            return RefuseLicence<BaseResponse>("GetExistingLicence");
        }

        public BaseResponse CopyLicenses(string sourceDb)
        {
            return RefuseLicence<BaseResponse>("CopyLicenses");
        }

        public ListDatabasesResponse ListLicenseDatabases()
        {
            return RefuseLicence<ListDatabasesResponse>("ListLicenseDatabases");
        }

        public GetPackageInstallsResponse GetPackageInstalls(GetPackageInstallsRequest request)
        {
            return RefuseLicence<GetPackageInstallsResponse>("GetPackageInstalls");
        }

        public BaseResponse RemoveInstallation(int packageId, string machineKey)
        {
            return RefuseLicence<BaseResponse>("RemoveInstallation");
        }

        public CheckVersionResponse CheckVersion(CheckVersionRequest request)
        {
            return RefuseLicence<CheckVersionResponse>("CheckVersion");
        }

        public UpgradeVersionResponse UpgradeVersion(UpgradeVersionRequest request)
        {
            return RefuseLicence<UpgradeVersionResponse>("UpgradeVersion");
        }

        public GetContractExpireDateResponse GetContractExpireDate()
        {
            return RefuseLicence<GetContractExpireDateResponse>("GetContractExpireDate");
        }

        public GetContractExpireDateResponse UpdateContractExpireDate()
        {
            return RefuseLicence<GetContractExpireDateResponse>("UpdateContractExpireDate");
        }

        public GetLogoLicenseResponse GetLogoLicense(GetLogoLicenseRequest request)
        {
            return RefuseLicence<GetLogoLicenseResponse>("GetLogoLicense");
        }

        public GetLogoLicenseResponse ReActivateLogoLicense(ReActivateLogoLicenseRequest request)
        {
            return RefuseLicence<GetLogoLicenseResponse>("ReActivateLogoLicense");
        }

        public GetProductKeyInformationResponse GetProductKeyInformation(GetProductKeyInformationRequest request)
        {
            return RefuseLicence<GetProductKeyInformationResponse>("GetProductKeyInformation");
        }

        public GetServiceSettingsResponse SaveServiceConfiguration(SaveAppSettingsRequest request)
        {
            return Refuse<GetServiceSettingsResponse>("SaveServiceConfiguration");
        }

        public GetDorlevelRegistryResponse GetDorlevelRegistryList()
        {
            return Refuse<GetDorlevelRegistryResponse>("GetDorlevelRegistryList");
        }

        public BaseResponse TestConnectionString(string connectionString)
        {
            return Refuse<BaseResponse>("TestConnectionString");
        }

        public BaseResponse ChangeAppConnectionString(ChangeAppConnectionStringRequest request)
        {
            return Refuse<BaseResponse>("ChangeAppConnectionString");
        }

        public BaseResponse UpdateConnectionString(UpdateConnectionStringRequest request)
        {
            return Refuse<BaseResponse>("UpdateConnectionString");
        }

        public GetAppSettingsResponse GetAppSettings(GetAppSettingsRequest request)
        {
            return Refuse<GetAppSettingsResponse>("GetAppSettings");
        }

        public SaveAppSettingsResponse SaveAppSettings(SaveAppSettingsRequest request)
        {
            return Refuse<SaveAppSettingsResponse>("SaveAppSettings");
        }

        public GetAllAppSettingsResponse GetAllAppSettings()
        {
            return Refuse<GetAllAppSettingsResponse>("GetAllAppSettings");
        }

        public RefreshUpdatersApplicationsResponse RefreshUpdatersApplications()
        {
            return Refuse<RefreshUpdatersApplicationsResponse>("RefreshUpdatersApplications");
        }

        public RefreshUpdaterApplicationResponse RefreshUpdaterApplication(UpdaterApplicationOperationRequest request)
        {
            return Refuse<RefreshUpdaterApplicationResponse>("RefreshUpdaterApplication");
        }

        public UpdaterApplicationOperationResponse StopApplication(UpdaterApplicationOperationRequest request)
        {
            return Refuse<UpdaterApplicationOperationResponse>("StopApplication");
        }

        public UpdaterApplicationOperationResponse StartApplication(UpdaterApplicationOperationRequest request)
        {
            return Refuse<UpdaterApplicationOperationResponse>("StartApplication");
        }

        public UpdaterApplicationOperationResponse RestartApplication(UpdaterApplicationOperationRequest request)
        {
            return Refuse<UpdaterApplicationOperationResponse>("RestartApplication");
        }

        public UpdaterApplicationOperationResponse UpdateUpdaterApplication(UpdateUpdaterApplicationRequest request)
        {
            return Refuse<UpdaterApplicationOperationResponse>("UpdateUpdaterApplication");
        }
    }
}
