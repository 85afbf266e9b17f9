/*
 * Gives the SSO admin console one typed client method per SSO service operation over a NetTcp WCF
 * channel. CreateChannel builds that channel for a given address. Each public method hands Call,
 * or AsyncCall, two lambdas: one invokes the proxy and writes into a captured local, the other
 * handles a failure. Most failure handlers rethrow connection failures wrapped in a
 * CommunicationException and otherwise store an Error response or null. LoginToConsole is the only
 * method here that fills an authParams array, and the user-changing methods take that array back
 * as input.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Xml;
using Dorlevel.Framework.Service.Client;
using Dorlevel.Framework.SsoService.SsoContracts.DTO;
using Dorlevel.Framework.SsoService.SsoContracts.DTO.Updater;
using Dorlevel.Framework.SsoService.SsoContracts.Enums;
using Dorlevel.Framework.SsoService.SsoContracts.Interfaces;
using Dorlevel.Framework.SsoService.SsoContracts.Request;
using Dorlevel.Framework.SsoService.SsoContracts.Request.Updater;
using Dorlevel.Framework.SsoService.SsoContracts.Response;
using Dorlevel.Framework.SsoService.SsoContracts.Response.Updater;
using Dorlevel.Framework.Utils.Extensions;
using Dorlevel.Services.SsoAdminConsole.Extensions;

namespace Dorlevel.Services.SsoAdminConsole.Config
{

	/// <summary>
	/// The generic arguments give the base class the service contract and this concrete client
	/// type. The overrides below return the address key, build the channel, and supply the messages
	/// for the endpoint-not-found, closing, closed and faulted cases.
	/// </summary>
	public class SsoClient : NWcfClientConnectBase<ISsoServiceImpl, SsoClient>
	{
		/// <summary>
		/// Configuration key for the service address. Msg_EndPointNotFoundException repeats the
		/// same literal, so the two must stay identical.
		/// </summary>
		protected override string GetClientConnAddrKey()
		{
			return "SsoServiceAddr";
		}

		protected override string Msg_EndPointNotFoundException()
		{
			// The key is formatted in as a separate literal rather than read from
			// GetClientConnAddrKey, so renaming the key means changing both places.
			return string.Format("'{0}' anahtarlı SSO servisi bağlantı noktası bilgisi konfigurasyon dosyasında bulunamadı.", "SsoServiceAddr");
		}

		/// <summary>
		/// Fixed status texts for the closing, closed and faulted states; none of them take
		/// parameters.
		/// </summary>
		protected override string Msg_ServiceClosing()
		{
			return "SSO servis bağlantısı kapatılıyor...";
		}

		protected override string Msg_ServiceClosed()
		{
			return "SSO servis bağlantısı kapatıldı.";
		}

		protected override string Msg_ServiceFaulted()
		{
			return "SSO servis bağlantısında hata..";
		}

		/// <summary>
		/// Builds a new proxy for addr each time it is called. A null or unassigned
		/// operationTimeout leaves the binding's default operation timeout in place.
		/// </summary>
		protected override ISsoServiceImpl CreateChannel(string addr, TimeSpan? operationTimeout)
		{
			// ReceiveTimeout of TimeSpan.MaxValue keeps an idle session from being closed for
			// inactivity. Each 2147483647 is Int32.MaxValue, which lifts the buffer-pool, buffer
			// and received-message size limits to the largest value the properties accept.
			var binding = new NetTcpBinding(this.WcfSecurityMode())
			{
				ReceiveTimeout = TimeSpan.MaxValue, MaxBufferPoolSize = 2147483647, MaxBufferSize = 2147483647, 
				MaxReceivedMessageSize = 2147483647, PortSharingEnabled = true
			};
			// Every reader quota is raised to Int32.MaxValue, so long strings, large arrays and
			// deeply nested replies are not rejected while they are deserialized.
			var quotas = new XmlDictionaryReaderQuotas
			{
				MaxStringContentLength = 2147483647, MaxArrayLength = 2147483647, MaxBytesPerRead = 2147483647, 
				MaxDepth = 2147483647, MaxNameTableCharCount = 2147483647
			};
			// The quotas are assigned by looking the property up by name. If the binding type had
			// no public ReaderQuotas property, GetProperty would return null and this line would
			// throw NullReferenceException.
			binding.GetType().GetProperty("ReaderQuotas").SetValue(binding, quotas, null);
			var factory = new ChannelFactory<ISsoServiceImpl>(binding, new EndpointAddress(addr));
			// Walks every operation of the contract so that each serializer behavior allows
			// Int32.MaxValue objects in one message graph. The null check skips operations that
			// carry no DataContractSerializerOperationBehavior.
			foreach (var operation in factory.Endpoint.Contract.Operations)
			{
				var dataContractBehavior = operation.Behaviors.Find<DataContractSerializerOperationBehavior>() as DataContractSerializerOperationBehavior;
				if (dataContractBehavior != null)
				{
					dataContractBehavior.MaxItemsInObjectGraph = Int32.MaxValue;
				}
			}
			// All behavior changes must happen before this call, because creating the channel
			// opens the factory, and description changes made after that are not applied.
			var newSsoClient = factory.CreateChannel();
			// WCF proxies implement IContextChannel, which makes the cast valid. For example, a
			// 30-second value makes each call on this proxy fail once 30 seconds pass without a
			// reply.
			if (operationTimeout.Assigned())
			{
				((IContextChannel)newSsoClient).OperationTimeout = operationTimeout.Value;
			}
			return newSsoClient;
		}

		/// <summary>
		/// Returns the LicencedApps array taken from the response. After a failure that is not a
		/// connection error, the method returns null; a connection error is rethrown with the
		/// original exception kept as the inner exception.
		/// </summary>
		public LicencedAppDTO[] GetLicencedApplications()
		{
			LicencedAppDTO[] result = null;
			// Both lambdas capture result, so whichever of them runs last decides what the method
			// returns.
			Call(proxy =>
			{
				result = proxy.GetLicencedApplications().LicencedApps;
			}, error =>
			{
				result = null;
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}
			}, false);
			return result;
		}

		/// <summary>
		/// Same shape as GetLicencedApplications, but it unwraps the Logins array from the
		/// GetLogins reply.
		/// </summary>
		public LoginDTO[] GetLogins()
		{
			LoginDTO[] result = null;
			Call(proxy =>
			{
				var response = proxy.GetLogins();
				result = response.Logins;
			}, error =>
			{
				result = null;
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}
			}, false);

			return result;
		}

		/// <summary>
		/// Returns nothing, so only a connection error leaves the handler as an exception. Any
		/// other failure lets the method end normally, with no sign to the caller.
		/// </summary>
		public void RemoveLogin(string uId, int pid, int appId)
		{
			Call(proxy =>
			{
				proxy.RemoveLogin(new RemoveLoginRequest
				{
					UId = uId, Pid = pid, AppId = appId
				});
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}
			}, false);
		}

		/// <summary>
		/// userId is wrapped in GetUserApplicationsRequest, and the reply's AppUsers array is
		/// returned; the array is null after a non-connection failure.
		/// </summary>
		public SsoAppUserDTO[] GetUserApplications(int userId)
		{
			SsoAppUserDTO[] result = null;
			Call(proxy =>
			{
				var r = proxy.GetUserApplications(new GetUserApplicationsRequest{ UserId = userId});
				result = r.AppUsers;
			}, error =>
			{
				result = null;
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}
			}, false);
			return result;
		}

		/// <summary>
		/// Calls the GetServiceConfiguration operation and returns only its ServiceSettings part. A
		/// non-connection failure gives null.
		/// </summary>
		public Framework.SsoService.SsoContracts.Settings.ServiceSettings GetServiceSettings()
		{
			Framework.SsoService.SsoContracts.Settings.ServiceSettings result = null;
			Call(proxy =>
			{
				var r = proxy.GetServiceConfiguration();
				result = r.ServiceSettings;
			}, error =>
			{
				result = null;
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}
			}, false);

			return result;
		}

		/// <summary>
		/// The reply is typed GetServiceSettingsResponse even though this method saves. dto goes
		/// out inside a SaveAppSettingsRequest to SaveServiceConfiguration. Unlike the other
		/// methods, response starts as an empty object rather than null.
		/// </summary>
		public GetServiceSettingsResponse SaveServiceSettings(SsoAppSettingsDTO dto)
		{
			var response = new GetServiceSettingsResponse();
			Call(proxy =>
			{
				response = proxy.SaveServiceConfiguration(new SaveAppSettingsRequest {AppSettingsDTO = dto});
			}, error =>
			{
				// The connection check runs before the Error response is built, so a connection
				// failure never yields an Error result from this method.
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}
				response = new GetServiceSettingsResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};
			}, false);

			return response;
		}

		/// <summary>
		/// appId is sent as PackageId. This handler works differently from the rest: it always
		/// fills an Error response first, calls Disconnect for communication failures, and never
		/// rethrows.
		/// </summary>
		public GetLogoLicenseResponse ReactivateLicense(int appId)
		{
			GetLogoLicenseResponse response = null;
			Call(proxy =>
			{
				response = proxy.ReActivateLogoLicense(new ReActivateLogoLicenseRequest { PackageId = appId });
			}, error =>
			{
				response = new GetLogoLicenseResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

				// Only one level of nesting is examined. A CommunicationException buried two
				// InnerException levels deep does not trigger Disconnect, although the Error
				// response is still returned.
				if (error is CommunicationException || error.InnerException is CommunicationException)
				{
					Disconnect();
				}
			}, false);

			return response;
		}

		/// <summary>
		/// authParams is passed to the service unchanged. LoginToConsole builds that array when a
		/// login succeeds.
		/// </summary>
		public SaveUserResponse SaveUser(SsoUserDTO dto, object[] authParams)
		{
			SaveUserResponse response = null;
			Call(proxy =>
			{
				response = proxy.SaveUser(new SaveUserRequest{ SsoUser = dto}, authParams);
			}, error =>
			{
				// In WCF, FaultException<BaseResponse> derives from CommunicationException, so
				// this test must stay ahead of the connection check. Otherwise a fault reported by
				// the server could be rethrown as a connection error instead of coming back as a
				// result.
				if (error is System.ServiceModel.FaultException<BaseResponse> fe && fe.Detail != null)
				{
					response = new SaveUserResponse
					{
						ResultCode = ResultCodes.Error,
						ResultMessage = fe.Detail.ResultMessage
					};
					// Returning here skips the generic Error response below, which keeps the
					// server's Detail.ResultMessage instead of the fault's own Message.
					return;
				}

				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new SaveUserResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Fetches every SSO user through GetSsoUsers. The overload below fetches only chosen ids,
		/// through a different operation.
		/// </summary>
		public SsoUserDTO[] GetSsoUsers()
		{
			SsoUserDTO[] result = null;
			Call(proxy =>
			{
				result = proxy.GetSsoUsers().SsoUsers;
			}, error =>
			{
				result = null;
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}
			}, false);
			return result;
		}

		/// <summary>
		/// Calls GetSsoUsersByIds with the ids as given. A non-connection failure returns null,
		/// which callers cannot tell apart from a reply whose SsoUsers is null.
		/// </summary>
		public SsoUserDTO[] GetSsoUsers(int[] ssoUserIds)
		{
			SsoUserDTO[] result = null;
			Call(proxy =>
			{
				var response = proxy.GetSsoUsersByIds(new GetSsoUsersRequest{ SsoUserIds = ssoUserIds });
				result = response.SsoUsers;
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}
				result = null;
			}, false);
			return result;
		}

		/// <summary>
		/// Uses the same fault-first handling as SaveUser. The new password travels in
		/// ChangeUserPasswordRequest, and authParams is sent next to it.
		/// </summary>
		public ChangePasswordResponse ChangeUserPassword(int userId, string password, object[] authParams)
		{
			ChangePasswordResponse response = null;
			Call(proxy =>
			{
				response = proxy.ChangeUserPassword(new ChangeUserPasswordRequest { UserId = userId, NewPassword = password}, authParams);
			}, error =>
			{
				if (error is System.ServiceModel.FaultException<BaseResponse> fe && fe.Detail != null)
				{
					response = new ChangePasswordResponse
					{
						ResultCode = ResultCodes.Error,
						ResultMessage = fe.Detail.ResultMessage
					};
					return;
				}

				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new ChangePasswordResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Returns every app-user link from GetAppUsers, or null after a non-connection failure.
		/// </summary>
		public SsoAppUserDTO[] GetAppUsers()
		{
			SsoAppUserDTO[] result = null;
			Call(proxy =>
			{
				result = proxy.GetAppUsers().AppUsers;
			}, error =>
			{
				result = null;
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}
			}, false);
			return result;
		}

		/// <summary>
		/// Returns the app's local users as AppAuthInfoDTO records, or null after a non-connection
		/// failure.
		/// </summary>
		public AppAuthInfoDTO[] GetAppLocalUsers(int appId)
		{
			AppAuthInfoDTO[] result = null;
			Call(proxy =>
			{
				var r = proxy.GetAppLocalUsers(new GetAppLocalUsersRequest { AppId = appId });
				result = r.AppAuthInfoDTOs;
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}
				result = null;
			}, false);
			return result;
		}

		/// <summary>
		/// Reuses GetAppLocalUsersRequest and the AppAuthInfoDTOs field, but calls the
		/// GetAppLocalUserGroups operation; only the remote operation differs from
		/// GetAppLocalUsers.
		/// </summary>
		public AppAuthInfoDTO[] GetAppLocalUserGroups(int appId)
		{
			AppAuthInfoDTO[] result = null;
			Call(proxy =>
			{
				var r = proxy.GetAppLocalUserGroups(new GetAppLocalUsersRequest { AppId = appId });
				result = r.AppAuthInfoDTOs;
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}
				result = null;
			}, false);
			return result;
		}

		/// <summary>
		/// Unlike most methods that return a response object, this one yields null rather than an
		/// Error response after a non-connection failure, so callers must check for null before
		/// reading ResultCode.
		/// </summary>
		public GetAppAuthorizationInfoResponse GetAppAuthorizationInfo(int appId, int userId)
		{
			GetAppAuthorizationInfoResponse response = null;
			Call(proxy =>
			{
				response = proxy.GetAppAuthorizationInfo(new GetAppAuthorizationInfoRequest
				{
					AppId = appId, UserId = userId
				});
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}
				response = null;
			}, false);
			return response;
		}

		/// <summary>
		/// appId and the KullanpDTO array go into one request. A non-connection failure comes back
		/// as ResultCode Error with the exception message.
		/// </summary>
		public BaseResponse AddAppAuthorizationInfo(KullanpDTO[] kullanpDtos, int appId)
		{
			BaseResponse response = null;
			Call(proxy =>
			{
				response = proxy.AddAppAuthorizationInfo(new AddAppAuthorizationInfoRequest
				{
					AppId = appId,
					KullanpDtos = kullanpDtos,
				});
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new BaseResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Some parameters are renamed on the way into the request: emailAdres becomes EmailAdress
		/// and Kartseri becomes CardId. The boolean flags are copied as they are.
		/// </summary>
		public BaseResponse ChangeAppAuthorizationInfo(KullanpDTO[] kullanpDtos, int appId, bool sirketAdmin, bool limitedInternetUser, string emailAdres, string groupCode, string Kartseri)
		{
			BaseResponse response = null;
			Call(proxy =>
			{
				response = proxy.ChangeAppAuthorizationInfo(new ChanegeAppAuthorizationInfoRequest
				{
					AppId = appId,
					KullanpDtos = kullanpDtos,
					EmailAdress = emailAdres,
					GroupCode = groupCode, 
					LimitedInternetUser = limitedInternetUser,
					SirketAdmin = sirketAdmin,
					CardId = Kartseri
				});
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new BaseResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// All seven values go to the proxy as separate positional arguments. Swapping SourceUserId
		/// and TargetUserId, or the two branch strings, would still compile but would copy the
		/// rights in the opposite direction.
		/// </summary>
		public BaseResponse CopyUserRights(int appId, int SourceUserId, int TargetUserId, string SourceBranch,
			string TargetBranch, bool isUser, string Sirket)
		{
			BaseResponse response = null;
			Call(proxy =>
			{
				response = proxy.CopyUserRights(appId, SourceUserId, TargetUserId, SourceBranch, TargetBranch, isUser, Sirket);
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new BaseResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}
		/// <summary>
		/// The DTOs, dbOperation and company are placed unchanged into SaveUserGroupRequest.
		/// Failures follow the usual pattern: a connection error is rethrown, anything else returns
		/// an Error response.
		/// </summary>
		public BaseResponse SaveUserGroup(LicencedAppDTO licencedAppDTO, UserGroupDTO userGroupDto, DbOperation dbOperation, string company)
		{
			BaseResponse response = null;
			Call(proxy =>
			{
				response = proxy.SaveUserGroup(new SaveUserGroupRequest
				{
					UserGroupDTO = userGroupDto,
					DbOperation = dbOperation,
					LicencedAppDto = licencedAppDTO,
					Company = company
				});
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new BaseResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Links the given KullanpDTO records to ssoUserId. The faults are handled the same way as
		/// in SaveUser, so the server's detail message is kept.
		/// </summary>
		public MapUserResponse MapUser(KullanpDTO[] kullanpDtos, int ssoUserId, object[] authParams)
		{
			MapUserResponse response = null;
			Call(proxy =>
			{
				response = proxy.MapUser(new MapUserRequest{ KullanpDtos = kullanpDtos, SsoUserId = ssoUserId}, authParams);
			}, error =>
			{
				if (error is System.ServiceModel.FaultException<BaseResponse> fe && fe.Detail != null)
				{
					response = new MapUserResponse
					{
						ResultCode = ResultCodes.Error,
						ResultMessage = fe.Detail.ResultMessage
					};
					return;
				}

				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new MapUserResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Sends only the KullanpDTO array and authParams, with no SSO user id, to
		/// CreateAndMapUser. The error handling matches MapUser.
		/// </summary>
		public CreateAndMapUserResponse CreateAndMapUser(KullanpDTO[] kullanpDtos, object[] authParams)
		{
			CreateAndMapUserResponse response = null;
			Call(proxy =>
			{
				response = proxy.CreateAndMapUser(new CreateAndMapUserRequest{ KullanpDtos = kullanpDtos}, authParams);
			}, error =>
			{
				if (error is System.ServiceModel.FaultException<BaseResponse> fe && fe.Detail != null)
				{
					response = new CreateAndMapUserResponse
					{
						ResultCode = ResultCodes.Error,
						ResultMessage = fe.Detail.ResultMessage
					};
					return;
				}

				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new CreateAndMapUserResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// authParams is set to null first so that it is defined on every exit. It is filled only
		/// after a reply whose ResultCode is Success.
		/// </summary>
		public LoginToConsoleResponse LoginToConsole(string username, string password, LoginType loginType, out object[] authParams)
		{
			authParams = null;
			LoginToConsoleResponse response = null;
			Call(proxy =>
			{
				response = proxy.LoginToConsole(new LoginToConsoleRequest
				{
					Username = username,
					LoginType = loginType,
					Password = password
				});
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new LoginToConsoleResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			// response is read after Call. When the error handler finished without throwing,
			// response is the Error object built above, and this branch is skipped.
			if (response.ResultCode == ResultCodes.Success)
			{
				// The array layout is positional: index 0 is an empty string, followed by the
				// user's Id, Username and Password. For example, user Id 7 named admin gives { "",
				// 7, "admin", that user's Password value }.
				authParams = new object[] {string.Empty, response.SsoUserDTO.Id, response.SsoUserDTO.Username, response.SsoUserDTO.Password};
			}
			return response;
		}

		/// <summary>
		/// The byte array and the partner credentials are forwarded as given; this method does not
		/// inspect the bytes.
		/// </summary>
		public ConvertNetInfoNssResponse ConvertNetInfoNss(byte[] netInfoNss, string partnerCode, string partnerPassword)
		{
			ConvertNetInfoNssResponse response = null;
			Call(proxy =>
			{
				response = proxy.ConvertNetInfoNss(new ConvertNetInfoNssRequest
				{
					NetInfoNss = netInfoNss,
					PartnerCode = partnerCode,
					PartnerPassword = partnerPassword
				});
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new ConvertNetInfoNssResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Forwards newLicenseDTO to the GetNewLicense operation and returns the reply as a
		/// BaseResponse, or an Error response on a non-connection failure.
		/// </summary>
		public BaseResponse GetNewLicence(NewLicenseDTO newLicenseDTO)
		{
			BaseResponse response = null;
			Call(proxy =>
			{
				response = proxy.GetNewLicense(new GetNewLicenseRequest {NewLicenseDTO = newLicenseDTO});
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new BaseResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Sends userId and the enabled flag in one request. The returned ResultCode shows whether
		/// the state change was accepted.
		/// </summary>
		public BaseResponse ChangeUserState(int userId, bool enabled)
		{
			BaseResponse response = null;
			Call(proxy =>
			{
				response = proxy.ChangeUserState(new ChangeUserStateRequest{ UserId = userId, Enabled = enabled });
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new BaseResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Returns the service's string. After a non-connection failure the result is string.Empty,
		/// which callers cannot tell apart from an empty reply.
		/// </summary>
		public string CreateDbUserForApp(int appId)
		{
			var response = string.Empty;
			Call(proxy =>
			{
				response = proxy.CreateDbUserForApp(appId);
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = string.Empty;

			}, false);
			return response;
		}

		/// <summary>
		/// customerCode and the partner credentials are sent together in
		/// GetCustomerLicensesRequest. A failure that is not a connection error returns an Error
		/// response.
		/// </summary>
		public GetCustomerLicensesResponse GetCustomerLicenses(string customerCode, string partnerCode, string partnerPassword)
		{
			GetCustomerLicensesResponse response = null;
			Call(proxy =>
			{
				response = proxy.GetCustomerLicenses(
					new GetCustomerLicensesRequest
				{
					CustomerCode = customerCode,
					PartnerCode = partnerCode,
					PartnerPassword = partnerPassword
				});
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new GetCustomerLicensesResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// packages is sent as one plain string to the operation spelled GetLicences; this method
		/// does not split or check it.
		/// </summary>
		public GetLicensesResponse GetLicenses(string packages)
		{
			GetLicensesResponse response = null;
			Call(proxy =>
			{
				response = proxy.GetLicences(packages);
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new GetLicensesResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// installMasId is a long and is passed with the partner credentials. The reply is returned
		/// as a BaseResponse.
		/// </summary>
		public BaseResponse GetExistingLicence(long installMasId, string partnerCode, string partnerPassword)
		{
			BaseResponse response = null;
			Call(proxy =>
			{
				response = proxy.GetExistingLicence(new GetExistingLicenceRequest
				{
					InstallMasId = installMasId,
					PartnerCode = partnerCode,
					PartnerPassword = partnerPassword
				});
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new BaseResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Rights are looked up by the combination of appId, sirket, branchCode and dorlevelUserId,
		/// all passed as separate arguments.
		/// </summary>
		public GetModulProgramRightsResponse GetModulProgramRights(int appId, string sirket, string branchCode, int dorlevelUserId)
		{
			GetModulProgramRightsResponse response = null;
			Call(proxy =>
			{
				response = proxy.GetModulProgramRights(appId, sirket, branchCode, dorlevelUserId);
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new GetModulProgramRightsResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Returns the UserGroups array for the same app, sirket and branch key used by
		/// GetModulProgramRights, or null after a non-connection failure.
		/// </summary>
		public UserGroupDTO[] GetUserGroups(int appId, string sirket, string branchCode)
		{
			UserGroupDTO[] UserGroupDTOs = null;
			Call(proxy =>
			{
				UserGroupDTOs = proxy.GetUserGroups(appId, sirket, branchCode).UserGroups;
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				UserGroupDTOs = null;

			}, false);
			return UserGroupDTOs;
		}

		/// <summary>
		/// The four key values go as plain arguments, and the two rights arrays go inside
		/// SaveUserRightsRequest. Both arrays are forwarded as given, including when they are null.
		/// </summary>
		public BaseResponse SaveUserRights(int appId, string sirket, string branchCode, int dorlevelUserId, ModulRightDTO[] modulRightDtos, ProgramRightDTO[] programRightDtos)
		{
			BaseResponse response = null;
			Call(proxy =>
			{
				response = proxy.SaveUserRights(appId, sirket, branchCode, dorlevelUserId, new SaveUserRightsRequest
				{
					ModulRightDTOs = modulRightDtos,
					ProgramRightDTOs = programRightDtos
				});
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new BaseResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Calls the ListLicenseDatabases operation; the method name here drops the License part.
		/// </summary>
		public ListDatabasesResponse ListDatabases()
		{
			ListDatabasesResponse response = null;
			Call(proxy =>
			{
				response = proxy.ListLicenseDatabases();
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new ListDatabasesResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// sourceDb is forwarded as a plain string. The reply, or an Error response, is returned to
		/// the caller.
		/// </summary>
		public BaseResponse CopyLicenses(string sourceDb)
		{
			BaseResponse response = null;
			Call(proxy =>
			{
				response = proxy.CopyLicenses(sourceDb);
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new BaseResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Calls GetDorlevelRegistryList and returns its reply unchanged, or an Error response
		/// after a non-connection failure.
		/// </summary>
		public GetDorlevelRegistryResponse GetDorlevelRegistry()
		{
			GetDorlevelRegistryResponse response = null;
			Call(proxy =>
			{
				response = proxy.GetDorlevelRegistryList();
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new GetDorlevelRegistryResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Reduces the reply to a bool: true only when ResultCode is Success. An Error response
		/// built by the handler gives false.
		/// </summary>
		public bool Ping()
		{
			BaseResponse response = null;
			Call(proxy =>
			{
				response = proxy.Ping();
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new BaseResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response.ResultCode == ResultCodes.Success;
		}

		/// <summary>
		/// Reduces the reply to a bool in the same way as Ping, so the reason for a failure is not
		/// passed back to the caller.
		/// </summary>
		public bool InitializeLicenseManager()
		{
			BaseResponse response = null;
			Call(proxy =>
			{
				response = proxy.InitializeLicenseManager();
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new BaseResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response.ResultCode == ResultCodes.Success;
		}

		/// <summary>
		/// The connection string is forwarded for the service to test. The outcome is reported
		/// through the returned ResultCode and ResultMessage.
		/// </summary>
		public BaseResponse TestConnectionString(string connectionString)
		{
			BaseResponse response = null;
			Call(proxy =>
			{
				response = proxy.TestConnectionString(connectionString);
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new BaseResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Sends appId as AppId through ChangeAppConnectionStringRequest; UpdateAppConnectionString
		/// below instead sends it as PackageId to a different operation.
		/// </summary>
		public BaseResponse ChangeAppConnectionString(int appId, string connectionString)
		{
			BaseResponse response = null;
			Call(proxy =>
			{
				response = proxy.ChangeAppConnectionString(new ChangeAppConnectionStringRequest
				{
					AppId = appId, ConnectionString = connectionString
				});
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new BaseResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Returns the Installs array for packageId, or null after a non-connection failure.
		/// </summary>
		public PackageInstallDTO[] GetPackageInstalls(int packageId)
		{
			PackageInstallDTO[] result = null;
			Call(proxy =>
			{
				result = proxy.GetPackageInstalls(new GetPackageInstallsRequest{ PackageId = packageId}).Installs;
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}
				result = null;
			}, false);
			return result;
		}

		/// <summary>
		/// Removes the one installation identified by both packageId and machineKey, through the
		/// RemoveInstallation operation.
		/// </summary>
		public BaseResponse RemoveInstallations(int packageId, string machineKey)
		{
			BaseResponse response = null;
			Call(proxy =>
			{
				response = proxy.RemoveInstallation(packageId, machineKey);
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new BaseResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Works as a try-pattern. It returns true and sets version on Success. It returns false
		/// with errorMessage set from ResultMessage on an Error reply. It also returns false with
		/// ex.Message when an exception leaves Call.
		/// </summary>
		public bool CheckVersion(string customerNo, int packageId, out string version, out string errorMessage)
		{
			version = null;
			errorMessage = null;
			CheckVersionResponse response = null;
			// Any exception that propagates out of Call is caught here, including the wrapped
			// connection error. For example, a dropped connection then gives errorMessage
			// "Connection Error", leaves version null and returns false.
			try
			{
				Call(proxy =>
				{
					response = proxy.CheckVersion(new CheckVersionRequest
					{
						CustomerId = customerNo,
						PackageId = packageId
					});
				}, error =>
				{
					if (error.IsCommunicationException())
					{
						throw new CommunicationException("Connection Error", error);
					}

					response = new CheckVersionResponse
					{
						ResultCode = ResultCodes.Error,
						ResultMessage = error.Message
					};

				}, false);
				// response is either the service's reply or the Error object from the handler, so
				// ResultCode decides which out value gets filled.
				if (response.ResultCode == ResultCodes.Success)
				{
					version = response.Version;
					return true;
				}
				errorMessage = response.ResultMessage;
				return false;
			}
			catch (Exception ex)
			{
				errorMessage = ex.Message;
				return false;
			}
		}

		/// <summary>
		/// errorMessage is copied from ResultMessage whatever the ResultCode, so after a success it
		/// holds whatever message the service sent. A caught exception is turned into a new Error
		/// response that carries ex.Message.
		/// </summary>
		public UpgradeVersionResponse UpgradeVersion(int packageId, out string errorMessage)
		{
			errorMessage = null;
			UpgradeVersionResponse response = null;
			try
			{
				Call(proxy =>
				{
					response = proxy.UpgradeVersion(new UpgradeVersionRequest
					{
						PackageId = packageId
					});
				}, error =>
				{
					if (error.IsCommunicationException())
					{
						throw new CommunicationException("Connection Error", error);
					}

					response = new UpgradeVersionResponse
					{
						ResultCode = ResultCodes.Error,
						ResultMessage = error.Message
					};

				}, false);
				errorMessage = response.ResultMessage;
				return response;
			}
			catch (Exception ex)
			{
				errorMessage = ex.Message;
				return new UpgradeVersionResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = errorMessage
				};
			}
		}

		/// <summary>
		/// Sends one KullanpDTO as the lookup input and returns the matching KullanpDtos array, or
		/// null after a non-connection failure.
		/// </summary>
		public KullanpDTO[] GetAppLocalUser(KullanpDTO kullanpDTO)
		{
			KullanpDTO[] result = null;
			Call(proxy =>
			{
				result = proxy.GetAppLocalUser(new GetAppLocalUserRequest {KullanpDTO = kullanpDTO}).KullanpDtos;
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}
				result = null;
			}, false);
			return result;
		}

		/// <summary>
		/// branchCode is an int here but a string in the request; for example, 12 becomes "12".
		/// Fault details are kept first, as in SaveUser.
		/// </summary>
		public GetLogsResponse GetLogs(int appId, string company, int branchCode, object[] authParams)
		{
			GetLogsResponse response = null;
			Call(proxy =>
			{
				response = proxy.GetLogs(new GetLogsRequest
				{
					AppId = appId,
					BranchCode = branchCode.ToString(),
					Company = company
				}, authParams);
			}, error =>
			{
				if (error is System.ServiceModel.FaultException<BaseResponse> fe && fe.Detail != null)
				{
					response = new GetLogsResponse
					{
						ResultCode = ResultCodes.Error,
						ResultMessage = fe.Detail.ResultMessage
					};
					return;
				}

				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new GetLogsResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Returns the GetContractExpireDate reply, or an Error response after a non-connection
		/// failure.
		/// </summary>
		public GetContractExpireDateResponse GetContractExpireDate()
		{
			GetContractExpireDateResponse response = null;
			Call(proxy =>
			{
				response = proxy.GetContractExpireDate();
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new GetContractExpireDateResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Calls UpdateContractExpireDate but shares GetContractExpireDateResponse with
		/// GetContractExpireDate, so callers read both results the same way.
		/// </summary>
		public GetContractExpireDateResponse UpdateContractExpireDate()
		{
			GetContractExpireDateResponse response = null;
			Call(proxy =>
			{
				response = proxy.UpdateContractExpireDate();
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new GetContractExpireDateResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Deletes by SSO user id. A non-connection failure returns an Error response carrying the
		/// exception message.
		/// </summary>
		public BaseResponse DeleteSsoUser(int userId)
		{
			BaseResponse response = null;
			Call(proxy =>
			{
				response = proxy.DeleteSsoUser(new DeleteSsoUserRequest{ UserId = userId});
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new BaseResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Both ids are nullable and are passed as they are, so a null AppId or SubAppId reaches
		/// the service unchanged.
		/// </summary>
		public GetAppSettingsResponse GetAppSettings(int? appId, int? subAppId)
		{
			GetAppSettingsResponse response = null;
			Call(proxy =>
			{
				response = proxy.GetAppSettings(new GetAppSettingsRequest { AppId = appId, SubAppId = subAppId});
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new GetAppSettingsResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Builds the SsoAppSettingsDTO from the three values, whereas SaveServiceSettings takes a
		/// ready DTO. Both wrap it in SaveAppSettingsRequest but call different operations.
		/// </summary>
		public SaveAppSettingsResponse SaveAppSettings(int? appId, int? subAppId, string settings)
		{
			SaveAppSettingsResponse response = null;
			Call(proxy =>
			{
				response = proxy.SaveAppSettings(new SaveAppSettingsRequest
				{
					AppSettingsDTO = new SsoAppSettingsDTO
					{
						AppId = appId,
						SubAppId = subAppId,
						Settings = settings
					}

				});
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new SaveAppSettingsResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		public GetAllAppSettingsResponse GetAllAppSettings()
		{
			GetAllAppSettingsResponse response = null;
			Call(proxy =>
			{
				response = proxy.GetAllAppSettings();
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new GetAllAppSettingsResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// appId goes out as PackageId through UpdateConnectionString.
		/// </summary>
		public BaseResponse UpdateAppConnectionString(int appId, string connectionString)
		{
			BaseResponse response = null;
			Call(proxy =>
			{
				response = proxy.UpdateConnectionString(new UpdateConnectionStringRequest
				{
					PackageId = appId,
					ConnectionString = connectionString
				});
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new GetAllAppSettingsResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Fetches the licence content through GetLicencesContent, or returns an Error response
		/// after a non-connection failure.
		/// </summary>
		public GetLicencesContentResponse GetLicencesContent()
		{
			GetLicencesContentResponse response = null;
			Call(proxy =>
			{
				response = proxy.GetLicencesContent();
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new GetLicencesContentResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Removes logins by username, whereas RemoveLogin removes one login by uId, pid and appId
		/// and returns nothing.
		/// </summary>
		public BaseResponse RemoveUserLogins(string userName)
		{
			BaseResponse response = null;
			Call(proxy =>
			{
				response = proxy.RemoveUserLogins(
					new RemoveUserLoginsRequest
					{
						Username = userName
					});
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new BaseResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Takes no input and returns the UpdateTime reply, or an Error response after a
		/// non-connection failure.
		/// </summary>
		public BaseResponse UpdateTime()
		{
			BaseResponse response = null;
			Call(proxy =>
			{
				response = proxy.UpdateTime();
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new BaseResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// appId is sent as ApplicationId together with ssoUserId in GetAppUserRequest.
		/// </summary>
		public GetAppUserResponse GetAppUser(int appId, int ssoUserId)
		{
			GetAppUserResponse response = null;
			Call(proxy =>
			{
				response = proxy.GetAppUser(new GetAppUserRequest{ ApplicationId = appId, SsoUserId = ssoUserId});
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new GetAppUserResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// The caller builds the whole request, and this method forwards it unchanged.
		/// ReactivateLicense returns the same response type but handles its errors differently.
		/// </summary>
		public GetLogoLicenseResponse GetLogoLicense(GetLogoLicenseRequest request)
		{
			GetLogoLicenseResponse response = null;
			Call(proxy =>
			{
				response = proxy.GetLogoLicense(request);
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new GetLogoLicenseResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Forwards the caller's request to GetProductKeyInformation; only the method name is
		/// shortened.
		/// </summary>
		public GetProductKeyInformationResponse GetProductKeyInfo(GetProductKeyInformationRequest request)
		{
			GetProductKeyInformationResponse response = null;
			Call(proxy =>
			{
				response = proxy.GetProductKeyInformation(request);
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new GetProductKeyInformationResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Synchronous form of the refresh. The reply, or an Error response, comes back to the
		/// caller.
		/// </summary>
		public RefreshUpdatersApplicationsResponse RefreshUpdaterApplications()
		{
			RefreshUpdatersApplicationsResponse response = null;
			Call(proxy =>
			{
				response = proxy.RefreshUpdatersApplications();
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new RefreshUpdatersApplicationsResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Fires the same RefreshUpdatersApplications operation through AsyncCall. The reply is
		/// discarded, and the error and completion handlers are both empty, so the caller learns
		/// neither the result nor a failure.
		/// </summary>
		public void RefreshUpdaterApplicationsAsych()
		{
			AsyncCall(proxy =>
			{
				proxy.RefreshUpdatersApplications();
			}, error =>
			{

			},() =>
			{

			});
		}

		/// <summary>
		/// Refresh, stop, start and restart all send UpdaterApplicationOperationRequest. updaterId
		/// picks the updater, and the nullable appId and subAppId are copied as given.
		/// </summary>
		public RefreshUpdaterApplicationResponse RefreshUpdaterApplication(string updaterId, int? appId, int? subAppId)
		{
			RefreshUpdaterApplicationResponse response = null;
			Call(proxy =>
			{
				response = proxy.RefreshUpdaterApplication(new UpdaterApplicationOperationRequest
				{
					UpdaterId = updaterId, AppId = appId, SubAppId = subAppId
				});
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new RefreshUpdaterApplicationResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Same request shape as RefreshUpdaterApplication, sent to StopApplication. The reply is
		/// UpdaterApplicationOperationResponse.
		/// </summary>
		public UpdaterApplicationOperationResponse StopApplication(string updaterId, int? appId, int? subAppId)
		{
			UpdaterApplicationOperationResponse response = null;
			Call(proxy =>
			{
				response = proxy.StopApplication(new UpdaterApplicationOperationRequest
				{
					UpdaterId = updaterId, AppId = appId, SubAppId = subAppId
				});
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new UpdaterApplicationOperationResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Mirrors StopApplication but calls StartApplication. Failures that are not connection
		/// errors come back as an Error response.
		/// </summary>
		public UpdaterApplicationOperationResponse StartApplication(string updaterId, int? appId, int? subAppId)
		{
			UpdaterApplicationOperationResponse response = null;
			Call(proxy =>
			{
				response = proxy.StartApplication(new UpdaterApplicationOperationRequest
				{
					UpdaterId = updaterId, AppId = appId, SubAppId = subAppId
				});
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new UpdaterApplicationOperationResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Calls RestartApplication as one remote operation rather than calling StopApplication and
		/// then StartApplication from here.
		/// </summary>
		public UpdaterApplicationOperationResponse RestartApplication(string updaterId, int? appId, int? subAppId)
		{
			UpdaterApplicationOperationResponse response = null;
			Call(proxy =>
			{
				response = proxy.RestartApplication(new UpdaterApplicationOperationRequest
				{
					UpdaterId = updaterId, AppId = appId, SubAppId = subAppId
				});
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new UpdaterApplicationOperationResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}

		/// <summary>
		/// Wraps the given updater-application DTO in UpdateUpdaterApplicationRequest. The result
		/// uses the same response type as the stop, start and restart operations.
		/// </summary>
		public UpdaterApplicationOperationResponse UpdateUpdaterApplication(SsoUpdaterApplicationDTO ssoUpdaterApplicationDTO)
		{
			UpdaterApplicationOperationResponse response = null;
			Call(proxy =>
			{
				response = proxy.UpdateUpdaterApplication(new UpdateUpdaterApplicationRequest
				{
					UpdaterApplicationDTO = ssoUpdaterApplicationDTO
				});
			}, error =>
			{
				if (error.IsCommunicationException())
				{
					throw new CommunicationException("Connection Error", error);
				}

				response = new UpdaterApplicationOperationResponse
				{
					ResultCode = ResultCodes.Error,
					ResultMessage = error.Message
				};

			}, false);
			return response;
		}
	}
}
