/*
 * Declares the WCF contract of the SSO service. Every method is an OperationContract, so a client
 * channel of this interface exposes exactly these calls. Request and response types come from the
 * Request and Response namespaces, and a few operations take primitive arguments instead. Only the
 * five operations that take object[] authParams declare a FaultContract of BaseResponse, so only
 * they can return a typed fault. When the call goes through NWcfClientConnectBase.Call, such a
 * fault arrives as a FaultException, which is not counted as a connection failure, so the channel
 * is not dropped or retried.
 */
using System.ServiceModel;
using Dorlevel.Framework.SsoService.SsoContracts.Request;
using Dorlevel.Framework.SsoService.SsoContracts.Request.Updater;
using Dorlevel.Framework.SsoService.SsoContracts.Response;
using Dorlevel.Framework.SsoService.SsoContracts.Response.Updater;

namespace Dorlevel.Framework.SsoService.SsoContracts.Interfaces
{
    [ServiceContract]
    public interface ISsoServiceImpl
    {
        [OperationContract]
        bool CheckService();

        [OperationContract]
        BaseResponse Ping();

        [OperationContract]
        BaseResponse UpdateTime();

        [OperationContract]
        LoginToConsoleResponse LoginToConsole(LoginToConsoleRequest request);

        [OperationContract]
        GetLoginsResponse GetLogins();

        /// <summary>
        /// RemoveLogin and RemoveUserLogins take different request types, but both answer with
        /// BaseResponse.
        /// </summary>
        [OperationContract]
        BaseResponse RemoveLogin(RemoveLoginRequest request);

        [OperationContract]
        BaseResponse RemoveUserLogins(RemoveUserLoginsRequest request);

        [OperationContract]
        GetLicencedApplicationsResponse GetLicencedApplications();

        /// <summary>
        /// Returns the same GetAppUsersResponse as GetAppUsers, which takes no request.
        /// </summary>
        [OperationContract]
        GetAppUsersResponse GetUserApplications(GetUserApplicationsRequest request);

        [OperationContract]
        GetAppUsersResponse GetAppUsers();

        [OperationContract]
        GetAppUserResponse GetAppUser(GetAppUserRequest request);

        [OperationContract]
        GetSsoUsersResponse GetSsoUsers();

        /// <summary>
        /// Returns the same GetSsoUsersResponse as GetSsoUsers; only the request differs.
        /// </summary>
        [OperationContract]
        GetSsoUsersResponse GetSsoUsersByIds(GetSsoUsersRequest request);

        /// <summary>
        /// Each authParams element is serialized as object, so any type other than a primitive or
        /// string must be a known type of the contract, or the call fails to serialize.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(BaseResponse))]
        SaveUserResponse SaveUser(SaveUserRequest request, object[] authParams);

        /// <summary>
        /// Takes object[] authParams and declares a BaseResponse fault, as SaveUser does.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(BaseResponse))]
        ChangePasswordResponse ChangeUserPassword(ChangeUserPasswordRequest request, object[] authParams);

        [OperationContract]
        BaseResponse ChangeUserState(ChangeUserStateRequest request);

        [OperationContract]
        BaseResponse DeleteSsoUser(DeleteSsoUserRequest request);

        [OperationContract]
        GetAppLocalUsersResponse GetAppLocalUsers(GetAppLocalUsersRequest request);

        /// <summary>
        /// Takes the same request type and returns the same response type as GetAppLocalUsers.
        /// </summary>
        [OperationContract]
        GetAppLocalUsersResponse GetAppLocalUserGroups(GetAppLocalUsersRequest request);

        [OperationContract]
        GetAppLocalUserResponse GetAppLocalUser(GetAppLocalUserRequest request);

        [OperationContract]
        GetAppAuthorizationInfoResponse GetAppAuthorizationInfo(GetAppAuthorizationInfoRequest request);

        [OperationContract]
        BaseResponse AddAppAuthorizationInfo(AddAppAuthorizationInfoRequest request);

        [OperationContract]
        BaseResponse ChangeAppAuthorizationInfo(ChanegeAppAuthorizationInfoRequest request);

        /// <summary>
        /// Takes seven primitive arguments instead of a request object; WCF names message elements
        /// after the parameters, so renaming one changes the contract.
        /// </summary>
        [OperationContract]
        BaseResponse CopyUserRights(int appId, int sourceUserId, int targetUserId, string sourceBranch, string targetBranch, bool isUser, string sirket);

        [OperationContract]
        BaseResponse SaveUserGroup(SaveUserGroupRequest request);

        [OperationContract]
        GetUserGroupsResponse GetUserGroups(int appId, string sirket, string branchCode);

        /// <summary>
        /// Identifies the target by appId, sirket and branchCode, as GetUserGroups does, plus
        /// dorlevelUserId; SaveUserRights repeats all four before its request.
        /// </summary>
        [OperationContract]
        GetModulProgramRightsResponse GetModulProgramRights(int appId, string sirket, string branchCode, int dorlevelUserId);

        [OperationContract]
        BaseResponse SaveUserRights(int appId, string sirket, string branchCode, int dorlevelUserId, SaveUserRightsRequest request);

        /// <summary>
        /// MapUser and CreateAndMapUser both take authParams and can return a BaseResponse fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(BaseResponse))]
        MapUserResponse MapUser(MapUserRequest request, object[] authParams);

        [OperationContract]
        [FaultContract(typeof(BaseResponse))]
        CreateAndMapUserResponse CreateAndMapUser(CreateAndMapUserRequest request, object[] authParams);

        /// <summary>
        /// Returns a bare string rather than a response object.
        /// </summary>
        [OperationContract]
        string CreateDbUserForApp(int appId);

        /// <summary>
        /// Also takes authParams and declares a BaseResponse fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(BaseResponse))]
        GetLogsResponse GetLogs(GetLogsRequest request, object[] authParams);

        /// <summary>
        /// Takes packages as a single string, not a list.
        /// </summary>
        [OperationContract]
        GetLicensesResponse GetLicences(string packages);

        [OperationContract]
        BaseResponse CheckModuleDetail(int packageId, int moduleId, string vno);

        [OperationContract]
        GetLicencesContentResponse GetLicencesContent();

        [OperationContract]
        BaseResponse InitializeLicenseManager();

        [OperationContract]
        ConvertNetInfoNssResponse ConvertNetInfoNss(ConvertNetInfoNssRequest request);

        [OperationContract]
        BaseResponse GetNewLicense(GetNewLicenseRequest request);

        [OperationContract]
        GetCustomerLicensesResponse GetCustomerLicenses(GetCustomerLicensesRequest request);

        [OperationContract]
        BaseResponse GetExistingLicence(GetExistingLicenceRequest request);

        [OperationContract]
        BaseResponse CopyLicenses(string sourceDb);

        [OperationContract]
        ListDatabasesResponse ListLicenseDatabases();

        [OperationContract]
        GetPackageInstallsResponse GetPackageInstalls(GetPackageInstallsRequest request);

        /// <summary>
        /// Identifies the installation by the packageId and machineKey arguments, not by a request
        /// object.
        /// </summary>
        [OperationContract]
        BaseResponse RemoveInstallation(int packageId, string machineKey);

        [OperationContract]
        CheckVersionResponse CheckVersion(CheckVersionRequest request);

        [OperationContract]
        UpgradeVersionResponse UpgradeVersion(UpgradeVersionRequest request);

        [OperationContract]
        GetContractExpireDateResponse GetContractExpireDate();

        /// <summary>
        /// Takes no argument and returns the same response type as GetContractExpireDate.
        /// </summary>
        [OperationContract]
        GetContractExpireDateResponse UpdateContractExpireDate();

        [OperationContract]
        GetLogoLicenseResponse GetLogoLicense(GetLogoLicenseRequest request);

        /// <summary>
        /// Shares GetLogoLicenseResponse with GetLogoLicense but takes its own request type.
        /// </summary>
        [OperationContract]
        GetLogoLicenseResponse ReActivateLogoLicense(ReActivateLogoLicenseRequest request);

        [OperationContract]
        GetProductKeyInformationResponse GetProductKeyInformation(GetProductKeyInformationRequest request);

        [OperationContract]
        GetServiceSettingsResponse GetServiceConfiguration();

        /// <summary>
        /// Takes SaveAppSettingsRequest, the request of SaveAppSettings, yet returns
        /// GetServiceSettingsResponse, as GetServiceConfiguration does.
        /// </summary>
        [OperationContract]
        GetServiceSettingsResponse SaveServiceConfiguration(SaveAppSettingsRequest request);

        [OperationContract]
        GetDorlevelRegistryResponse GetDorlevelRegistryList();

        /// <summary>
        /// Takes the connection string as a raw string argument.
        /// </summary>
        [OperationContract]
        BaseResponse TestConnectionString(string connectionString);

        [OperationContract]
        BaseResponse ChangeAppConnectionString(ChangeAppConnectionStringRequest request);

        [OperationContract]
        BaseResponse UpdateConnectionString(UpdateConnectionStringRequest request);

        [OperationContract]
        GetAppSettingsResponse GetAppSettings(GetAppSettingsRequest request);

        [OperationContract]
        SaveAppSettingsResponse SaveAppSettings(SaveAppSettingsRequest request);

        [OperationContract]
        GetAllAppSettingsResponse GetAllAppSettings();

        [OperationContract]
        RefreshUpdatersApplicationsResponse RefreshUpdatersApplications();

        /// <summary>
        /// RefreshUpdaterApplication, StopApplication, StartApplication and RestartApplication all
        /// take UpdaterApplicationOperationRequest; the last three also share
        /// UpdaterApplicationOperationResponse.
        /// </summary>
        [OperationContract]
        RefreshUpdaterApplicationResponse RefreshUpdaterApplication(UpdaterApplicationOperationRequest request);

        [OperationContract]
        UpdaterApplicationOperationResponse StopApplication(UpdaterApplicationOperationRequest request);

        [OperationContract]
        UpdaterApplicationOperationResponse StartApplication(UpdaterApplicationOperationRequest request);

        [OperationContract]
        UpdaterApplicationOperationResponse RestartApplication(UpdaterApplicationOperationRequest request);

        /// <summary>
        /// Has its own request type but shares UpdaterApplicationOperationResponse with
        /// StopApplication, StartApplication and RestartApplication.
        /// </summary>
        [OperationContract]
        UpdaterApplicationOperationResponse UpdateUpdaterApplication(UpdateUpdaterApplicationRequest request);
    }
}
