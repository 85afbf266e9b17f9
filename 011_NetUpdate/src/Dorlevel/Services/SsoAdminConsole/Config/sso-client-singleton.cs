/*
 * Gives the admin console one static entry point to the SSO service. Almost every method fetches
 * the WCF client through NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance() and passes
 * its arguments and result straight through, with no caching, retry or exception handling, so
 * proxy failures reach the caller as thrown. The only shared state is _authParams. LoginToConsole
 * fills it through an out parameter, and SaveUser, ChangeUserPassword, MapUser, CreateAndMapUser
 * and GetLogs then send it, so those five calls need a login first. Updater refresh results can
 * also be delivered through the static RefreshUpdaterApplicationsCompleted event.
 */
using Dorlevel.Framework.Service.Client;
using Dorlevel.Framework.SsoService.SsoContracts.DTO;
using Dorlevel.Framework.SsoService.SsoContracts.DTO.Updater;
using Dorlevel.Framework.SsoService.SsoContracts.Enums;
using Dorlevel.Framework.SsoService.SsoContracts.Interfaces;
using Dorlevel.Framework.SsoService.SsoContracts.Response;
using Dorlevel.Framework.SsoService.SsoContracts.Response.Updater;
using System;
using Dorlevel.Framework.SsoService.SsoContracts.Request;
using Dorlevel.Framework.SsoService.SsoContracts.Settings;

namespace Dorlevel.Services.SsoAdminConsole.Config
{
    /// <summary>
    /// All members are static, so the stored login credentials and the event subscriptions are
    /// shared by all code in the process that uses this class.
    /// </summary>
    public sealed class SsoServiceManager
    {
        #region EventHandlers
        /// <summary>
        /// Because the event is static, subscribers stay referenced until they unsubscribe. It is
        /// declared as plain EventHandler, so handlers must cast the EventArgs to
        /// RefreshUpdaterApplicationsEventArgs to reach the Response.
        /// </summary>
        public static event EventHandler RefreshUpdaterApplicationsCompleted;
        /// <summary>
        /// Public, so any code can raise the event, not just RefreshUpdaterApplicationsAsych. With
        /// no subscribers it does nothing.
        /// </summary>
        public static void InvokeRefreshUpdaterApplicationsCompleted(RefreshUpdaterApplicationsEventArgs e)
        {
            // Reads the delegate once into a local, so the null check and the invocation use the
            // same subscriber list even if another thread changes subscriptions in between. Sender
            // is null because the event is static.
            var handler = RefreshUpdaterApplicationsCompleted;
            handler?.Invoke(null, e);
        }
        #endregion
        /// <summary>
        /// Credentials handed back by LoginToConsole. The field is null until LoginToConsole has
        /// run, so the five calls that send it pass null before a login. Each later login replaces
        /// it, and nothing in this class clears it.
        /// </summary>
        private static object[] _authParams;

        /// <summary>
        /// Pattern for every wrapper below: Instance() is called afresh on each invocation rather
        /// than stored in a field, so each call goes through NWcfClientConnectBase to obtain its
        /// client.
        /// </summary>
        public static LicencedAppDTO[] GetLicencedApplications() => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().GetLicencedApplications();
        public static LoginDTO[] GetLogins() => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().GetLogins();

        public static void RemoveLogin(string uId, int pid, int appId) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().RemoveLogin(uId, pid, appId);

        public static SsoAppUserDTO[] GetUserApplications(int userId) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().GetUserApplications(userId);

        public static ServiceSettings GetServiceSettings() => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().GetServiceSettings();

        public static GetServiceSettingsResponse SaveServiceSettings(SsoAppSettingsDTO dto) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().SaveServiceSettings(dto);

        /// <summary>
        /// Sends the credentials captured by the most recent LoginToConsole, not anything taken
        /// from the dto.
        /// </summary>
        public static SaveUserResponse SaveUser(SsoUserDTO dto) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().SaveUser(dto, _authParams);

        public static SsoUserDTO[] GetSsoUsers() => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().GetSsoUsers();

        public static SsoUserDTO[] GetSsoUsers(int[] ssoUserIds) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().GetSsoUsers(ssoUserIds);

        /// <summary>
        /// The new password goes to the service as given; no length or character checks against
        /// PasswordSettings happen here.
        /// </summary>
        public static ChangePasswordResponse ChangeUserPassword(int userId, string password) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().ChangeUserPassword(userId, password, _authParams);

        public static SsoAppUserDTO[] GetAppUsers() => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().GetAppUsers();

        public static AppAuthInfoDTO[] GetAppLocalUsers(int appId) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().GetAppLocalUsers(appId);

        public static AppAuthInfoDTO[] GetAppLocalUserGroups(int appId) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().GetAppLocalUserGroups(appId);

        public static GetAppAuthorizationInfoResponse GetAppAuthorizationInfo(int appId, int userId) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().GetAppAuthorizationInfo(appId, userId);

        public static BaseResponse AddAppAuthorizationInfo(KullanpDTO[] kullanpDtos, int appId) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().AddAppAuthorizationInfo(kullanpDtos, appId);

        public static BaseResponse ChangeAppAuthorizationInfo(KullanpDTO[] kullanpDtos, int appId, bool sirketAdmin, bool limitedInternetUser, string emailAdres, string groupCode, string kartseri) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().ChangeAppAuthorizationInfo(kullanpDtos, appId, sirketAdmin, limitedInternetUser, emailAdres, groupCode, kartseri);

        public static BaseResponse CopyUserRights(int appId, int sourceUserId, int targetUserId, string sourceBranch, string targetBranch, bool isUser, string sirket) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().CopyUserRights(appId, sourceUserId, targetUserId, sourceBranch, targetBranch, isUser, sirket);

        public static BaseResponse SaveUserGroup(LicencedAppDTO licencedAppDTO, UserGroupDTO userGroupDto, DbOperation dbOperation, string company) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().SaveUserGroup(licencedAppDTO, userGroupDto, dbOperation, company);

        public static MapUserResponse MapUser(KullanpDTO[] kullanpDtos, int ssoUserId) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().MapUser(kullanpDtos, ssoUserId, _authParams);

        public static CreateAndMapUserResponse CreateAndMapUser(KullanpDTO[] kullanpDtos) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().CreateAndMapUser(kullanpDtos, _authParams);

        /// <summary>
        /// The out argument writes straight into the static _authParams. A login as a different
        /// user therefore switches the identity behind every later call that sends those
        /// credentials, for all callers in the process.
        /// </summary>
        public static LoginToConsoleResponse LoginToConsole(string username, string password, LoginType loginType) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().LoginToConsole(username, password, loginType, out _authParams);

        public static ConvertNetInfoNssResponse ConvertNetInfoNss(byte[] netInfoNss, string partnerCode, string partnerPassword) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().ConvertNetInfoNss(netInfoNss, partnerCode, partnerPassword);

        public static BaseResponse GetNewLicence(NewLicenseDTO newLicenseDTO) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().GetNewLicence(newLicenseDTO);

        public static BaseResponse ChangeUserState(int userId, bool enabled) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().ChangeUserState(userId, enabled);

        public static string CreateDbUserForApp(int appId) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().CreateDbUserForApp(appId);

        public static GetCustomerLicensesResponse GetCustomerLicenses(string customerCode, string partnerCode, string partnerPassword) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().GetCustomerLicenses(customerCode, partnerCode, partnerPassword);

        public static GetLicensesResponse GetLicenses(string packages) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().GetLicenses(packages);

        public static BaseResponse GetExistingLicence(long installMasId, string partnerCode, string partnerPassword) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().GetExistingLicence(installMasId, partnerCode, partnerPassword);

        public static GetModulProgramRightsResponse GetModulProgramRights(int appId, string sirket, string branchCode, int dorlevelUserId) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().GetModulProgramRights(appId, sirket, branchCode, dorlevelUserId);

        public static UserGroupDTO[] GetUserGroups(int appId, string sirket, string branchCode) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().GetUserGroups(appId, sirket, branchCode);

        public static BaseResponse SaveUserRights(int appId, string sirket, string branchCode, int dorlevelUserId, ModulRightDTO[] modulRightDtos, ProgramRightDTO[] programRightDtos) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().SaveUserRights(appId, sirket, branchCode, dorlevelUserId, modulRightDtos, programRightDtos);

        public static ListDatabasesResponse ListDatabases() => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().ListDatabases();

        public static BaseResponse CopyLicenses(string sourceDb) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().CopyLicenses(sourceDb);

        public static GetDorlevelRegistryResponse GetDorlevelRegistry() => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().GetDorlevelRegistry();

        public static bool Ping() => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().Ping();

        public static bool InitializeLicenseManager() => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().InitializeLicenseManager();

        public static BaseResponse TestConnectionString(string connectionString) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().TestConnectionString(connectionString);

        public static BaseResponse ChangeAppConnectionString(int appId, string connectionString) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().ChangeAppConnectionString(appId, connectionString);

        public static PackageInstallDTO[] GetPackageInstalls(int packageId) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().GetPackageInstalls(packageId);

        public static BaseResponse RemoveInstallations(int packageId, string machineKey) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().RemoveInstallations(packageId, machineKey);

        /// <summary>
        /// Returns the proxy's bool and copies the proxy's version and errorMessage outputs into
        /// the caller's out arguments.
        /// </summary>
        public static bool CheckVersion(string customerNo, int packageId, out string version, out string errorMessage) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().CheckVersion(customerNo, packageId, out version, out errorMessage);

        /// <summary>
        /// errorMessage is filled by the proxy call, alongside the returned response.
        /// </summary>
        public static UpgradeVersionResponse UpgradeVersion(int packageId, out string errorMessage) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().UpgradeVersion(packageId, out errorMessage);

        public static KullanpDTO[] GetAppLocalUser(KullanpDTO kullanpDTO) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().GetAppLocalUser(kullanpDTO);

        /// <summary>
        /// This wrapper sends _authParams as well; branchCode is an int here, unlike the string
        /// branchCode taken by GetUserGroups, GetModulProgramRights and SaveUserRights.
        /// </summary>
        public static GetLogsResponse GetLogs(int appId, string company, int branchCode) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().GetLogs(appId, company, branchCode, _authParams);

        public static GetContractExpireDateResponse GetContractExpireDate() => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().GetContractExpireDate();

        public static GetContractExpireDateResponse UpdateContractExpireDate() => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().UpdateContractExpireDate();

        public static BaseResponse DeleteSsoUser(int userId) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().DeleteSsoUser(userId);

        /// <summary>
        /// appId and subAppId are nullable and are forwarded as given, including null;
        /// SaveAppSettings below takes the same pair.
        /// </summary>
        public static GetAppSettingsResponse GetAppSettings(int? appId, int? subAppId) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().GetAppSettings(appId, subAppId);

        public static SaveAppSettingsResponse SaveAppSettings(int? appId, int? subAppId, string settings) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().SaveAppSettings(appId, subAppId, settings);

        public static GetAllAppSettingsResponse GetAllAppSettings() => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().GetAllAppSettings();

        public static BaseResponse UpdateAppConnectionString(int appId, string connectionString) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().UpdateAppConnectionString(appId, connectionString);
        
        public static GetLicencesContentResponse GetLicencesContent() => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().GetLicencesContent();

        public static BaseResponse RemoveUserLogins(string username) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().RemoveUserLogins(username);

        public static BaseResponse UpdateTime() => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().UpdateTime();

        public static GetAppUserResponse GetAppUser(int appId, int ssoUserId) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().GetAppUser(appId, ssoUserId);

        public static GetLogoLicenseResponse GetLogoLicense(GetLogoLicenseRequest request) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().GetLogoLicense(request);

        /// <summary>
        /// The public name differs from the proxy operation it calls, GetProductKeyInfo, which is
        /// the name to look for on the service contract.
        /// </summary>
        public static GetProductKeyInformationResponse GetProductKeyInformation(GetProductKeyInformationRequest request) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().GetProductKeyInfo(request);

        /// <summary>
        /// Blocking form: returns the response directly and raises no event.
        /// </summary>
        public static RefreshUpdatersApplicationsResponse RefreshUpdaterApplications() => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().RefreshUpdaterApplications();
        /// <summary>
        /// Makes the same service call on the calling thread and waits for it, then raises
        /// RefreshUpdaterApplicationsCompleted synchronously with the response wrapped in event
        /// args. If the call throws, the exception reaches the caller and the event is not raised.
        /// </summary>
        public static void RefreshUpdaterApplicationsAsych()=> InvokeRefreshUpdaterApplicationsCompleted(new RefreshUpdaterApplicationsEventArgs(NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().RefreshUpdaterApplications()));

        /// <summary>
        /// Updater operations address one application by updaterId plus the nullable appId and
        /// subAppId, all forwarded unchanged.
        /// </summary>
        public static RefreshUpdaterApplicationResponse RefreshUpdaterApplication(string updaterId, int? appId, int? subAppId) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().RefreshUpdaterApplication(updaterId, appId, subAppId);

        /// <summary>
        /// StopApplication, StartApplication and RestartApplication take the same arguments and
        /// return the same response type; they differ only in the proxy operation they call.
        /// </summary>
        public static UpdaterApplicationOperationResponse StopApplication(string updaterId, int? appId, int? subAppId) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().StopApplication(updaterId, appId, subAppId);

        public static UpdaterApplicationOperationResponse StartApplication(string updaterId, int? appId, int? subAppId) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().StartApplication(updaterId, appId, subAppId);

        public static UpdaterApplicationOperationResponse RestartApplication(string updaterId, int? appId, int? subAppId) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().RestartApplication(updaterId, appId, subAppId);

        /// <summary>
        /// Takes the whole updater application DTO rather than the id triple used by the operations
        /// above.
        /// </summary>
        public static UpdaterApplicationOperationResponse UpdateUpdaterApplication(SsoUpdaterApplicationDTO ssoUpdaterApplicationDTO) => NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().UpdateUpdaterApplication(ssoUpdaterApplicationDTO);
    }
    /// <summary>
    /// Carries one updater refresh response from RefreshUpdaterApplicationsAsych to the event's
    /// subscribers.
    /// </summary>
    public class RefreshUpdaterApplicationsEventArgs : EventArgs
    {
        public RefreshUpdaterApplicationsEventArgs(RefreshUpdatersApplicationsResponse result)
        {
            Response = result;
        }
        /// <summary>
        /// Public mutable field set by the constructor. All handlers of one raise share this
        /// instance, so a handler that reassigns it changes what later handlers see.
        /// </summary>
        public RefreshUpdatersApplicationsResponse Response;
    }
}
