/*
 * Drives the login page for two sign-in modes chosen by the stored server: enterprise login with
 * user name and password, and single sign-on through an external authorization call. OnAppearing
 * reloads the server list and selected server from settings. If a sign-on was started, it then
 * polls in the background for an access token and cancels the attempt after a timeout.
 * LoginCommand runs PerformLogin, which authenticates, saves the user's details and hands over to
 * the login controller. The sign-on flow and the polling loop share the flags _wasInSsoAuth,
 * _accessTokenIsNull and _isLoginProcessing and the cancellation source to decide which of them
 * reports a failure and frees the button.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using CoreServices;
using CoreServices.Base;
using CoreServices.Controllers;
using CoreServices.Interfaces;
using CoreServices.PersistentSettings;
using CoreServices.QueryManager.Models;
using CoreServices.StorageService.Models;
using CoreServices.Utils;
using IdentityModel.OidcClient;
using Microsoft.AppCenter;
using Newtonsoft.Json;
using VelvoNia.BioAuthenticationPage.Abstractions;
using VelvoNia.Common;

namespace LocalServices.VMs.Pages
{
	public class LoginPageViewModel : BasePageViewModel
	{
		public AuthorizationType AuthorizationType
		{
			get
			{
				return base.GetValue<AuthorizationType>();
			}
			protected set
			{
				base.SetValue(value);
			}
		}

		public IEnumerable<Server> AviableServers
		{
			get
			{
				return base.GetValue<IEnumerable<Server>>();
			}
			protected set
			{
				base.SetValue(value);
			}
		}

		/// <summary>
		/// True only when the stored server list exists and has at least one entry.
		/// </summary>
		[DependsOn(new string[]
		{
			"AviableServers"
		})]
		public bool IsServerPickerEnabled
		{
			get
			{
				return this.AviableServers.IsNotNullOrEmpty<Server>();
			}
		}

		/// <summary>
		/// The getter decides everything and never reads the value stored by the setter. Assigning
		/// it after changing _isLoginProcessing routes through SetValue, since that field is not
		/// among the DependsOn names. It is false while a login runs. Enterprise needs a user name,
		/// a password and a chosen server; single sign-on needs only a server; any other type gives
		/// false. A server counts as chosen when SelectedServer differs from the localized
		/// selectServer placeholder.
		/// </summary>
		[DependsOn(new string[]
		{
			"UserName",
			"Password",
			"SelectedServer"
		})]
		public bool IsLoginButtonEnabled
		{
			get
			{
				if (!this._isLoginProcessing)
				{
					AuthorizationType authorizationType = this.AuthorizationType;
					if (authorizationType == AuthorizationType.Enterprise)
					{
						return this.UserName.IsNotNullOrEmpty() && this.Password.IsNotNullOrEmpty() && this.SelectedServer.IsNot(base.TranslationService.Localize("selectServer"));
					}
					if (authorizationType == AuthorizationType.Sso)
					{
						return this.SelectedServer.IsNot(base.TranslationService.Localize("selectServer"));
					}
				}
				return false;
			}
			set
			{
				base.SetValue(value);
			}
		}

		public string SelectedServer
		{
			get
			{
				return base.GetValue<string>();
			}
			set
			{
				base.SetValue(value);
			}
		}

		public string UserName
		{
			get
			{
				return base.GetValue<string>();
			}
			set
			{
				base.SetValue(value);
			}
		}

		public string Password
		{
			get
			{
				return base.GetValue<string>();
			}
			set
			{
				base.SetValue(value);
				// Clearing the password also switches the field back to masked characters.
				if (value.IsNullOrEmpty())
				{
					this.IsPasswordCharacters = true;
				}
			}
		}

		[DependsOn(new string[]
		{
			"Password"
		})]
		public bool IsPasswordSet
		{
			get
			{
				return this.Password.IsNotNullOrEmpty();
			}
		}

		public bool IsPasswordCharacters
		{
			get
			{
				return base.GetValue<bool>();
			}
			set
			{
				base.SetValue(value);
			}
		}

		[DependsOn(new string[]
		{
			"AuthorizationType"
		})]
		public bool IsEnterpriseLoginEnabled
		{
			get
			{
				return this.AuthorizationType == AuthorizationType.Enterprise;
			}
		}

		public MessageType MessageType
		{
			get
			{
				return base.GetValue<MessageType>();
			}
			set
			{
				base.SetValue(value);
			}
		}

		public string InfoMessage
		{
			get
			{
				return base.GetValue<string>();
			}
			protected set
			{
				base.SetValue(value);
			}
		}

		public ICommand PickServerInstanceCommand { get; protected set; }

		public ICommand LoginCommand { get; protected set; }

		public ICommand ShowPasswordCommand { get; protected set; }

		/// <summary>
		/// Both constructors do the same setup; this one receives the biometric service, the other
		/// resolves it from IoC. Biometric authentication is postponed here and re-enabled only
		/// after a successful login. The message area starts with the app name and release version.
		/// </summary>
		public LoginPageViewModel(IServicePack servicePack, ISSoAuthorization ssoAuth, ISecureStorageService secureStorageService, LoginPageController lpc, IBiometricAuthenticationService biometricAuthenticationService) : base(servicePack)
		{
			this._biometricAuthenticationService = biometricAuthenticationService;
			this._ssoAuth = ssoAuth;
			this._secureStorageService = secureStorageService;
			this._lpc = lpc;
			this.Initialize();
			this._authResult = new LoginResult();
			this._cancellation = new CancellationTokenSource();
			this.BlockBackButtonOnThisPage();
			this._biometricAuthenticationService.PostponeAuthentication();
			this.IsPasswordCharacters = true;
			string releaseVersion = servicePack.AppDetails?.GetReleaseVersion();
			this.SetMessageText("Brightline QUALITY,\n" + base.TranslationService.Localize("version") + ": " + releaseVersion, MessageType.Secondary, OperationResult.DEFAULT);
		}

		public LoginPageViewModel(IServicePack servicePack, ISSoAuthorization ssoAuth, ISecureStorageService secureStorageService, LoginPageController lpc) : base(servicePack)
		{
			this._ssoAuth = ssoAuth;
			this._secureStorageService = secureStorageService;
			this._lpc = lpc;
			this._biometricAuthenticationService = IoC.Get<IBiometricAuthenticationService>();
			this.Initialize();
			this._authResult = new LoginResult();
			this._cancellation = new CancellationTokenSource();
			this.BlockBackButtonOnThisPage();
			this._biometricAuthenticationService.PostponeAuthentication();
			this.IsPasswordCharacters = true;
			string releaseVersion = servicePack.AppDetails?.GetReleaseVersion();
			this.SetMessageText("Brightline QUALITY,\n" + base.TranslationService.Localize("version") + ": " + releaseVersion, MessageType.Secondary, OperationResult.DEFAULT);
		}

		protected override void InitializeCommands()
		{
			this.PickServerInstanceCommand = new SequentialCommand(new Func<Task>(this.SelectServerInstance), CommandMode.RunOneAtTheTime, double.NaN, "Select server instance");
			this.LoginCommand = new SequentialCommand(new Func<Task>(this.PerformLogin), CommandMode.RunOneAtTheTime, double.NaN, "Login button");
			this.ShowPasswordCommand = new SequentialCommand(new Action(this.ShowPassword), CommandMode.RunOneAtTheTime, double.NaN, "Show password");
		}

		protected override void InitializeNavigationBar()
		{
		}

		protected override void InitializeUpperToolBar()
		{
		}

		protected override void InitializeBottomToolBar()
		{
		}

		public override void OnAppearing()
		{
			// Blocks until the server list and the selected server are loaded, so
			// RestoreInfoMessage and base.OnAppearing see them.
			Task.Run(async delegate()
			{
				await this.InitializeServerInstances();
			}).GetAwaiter().GetResult();
			this.RestoreInfoMessage();
			// Runs in the background only after a sign-on attempt. It polls every 100 ms for up to
			// _waitingTime * 10 rounds, that is 6 * 10 = 60 rounds or about 6 seconds, and stops
			// as soon as an access token arrives.
			Task.Run(async delegate()
			{
				if (this._wasInSsoAuth)
				{
					this.SetMessageText(base.TranslationService.Localize("wait"), MessageType.Inform, OperationResult.DEFAULT);
					for (int i = 1; i <= this._waitingTime * 10; i++)
					{
						if (this._authResult.AccessToken.IsNullOrEmpty())
						{
							await Task.Delay(100);
							// On the last round with still no token, this step runs only if
							// Authenticate has not already reported the empty token through
							// _accessTokenIsNull. If a login is still marked as processing, it
							// frees the button and reloads the servers. In either case it cancels
							// the source, so a sign-on still pending in Authenticate ends with
							// TaskCanceledException.
							if (i == this._waitingTime * 10 && !this._accessTokenIsNull)
							{
								if (this._isLoginProcessing)
								{
									this._isLoginProcessing = false;
									this.IsLoginButtonEnabled = true;
									Task.Run(async delegate()
									{
										await this.InitializeServerInstances();
									}).GetAwaiter().GetResult();
								}
								this._cancellation.Cancel();
							}
						}
						else
						{
							break;
						}
					}
					// Both flags are cleared after the wait, so the next appearance polls again
					// only if a new sign-on sets them.
					this._accessTokenIsNull = false;
					this._wasInSsoAuth = false;
				}
			});
			base.OnAppearing();
		}

		private async Task InitializeServerInstances()
		{
			// If no server list is stored, AviableServers keeps its previous value.
			string currentServersListJson = await Settings.Get(SettingsDefinitions.remote_servers_json, 0);
			if (currentServersListJson != null)
			{
				this.AviableServers = JsonConvert.DeserializeObject<List<Server>>(currentServersListJson);
			}
			string currentServerJson = await Settings.Get(SettingsDefinitions.current_server, 0);
			// The placeholder is set first, so without a stored current server the picker shows
			// selectServer and the login button stays disabled; AuthorizationType is then left as
			// it was and not saved.
			this.SelectedServer = base.TranslationService.Localize("selectServer");
			if (currentServerJson != null)
			{
				Server currentServer = JsonConvert.DeserializeObject<Server>(currentServerJson);
				this.SelectedServer = currentServer.niceName;
				// Instances listed in ConstSettings.EnterpriseConfiguredInstances use user name
				// and password, and every other instance uses single sign-on; the choice is saved
				// as the enum name.
				if (ConstSettings.EnterpriseConfiguredInstances.Contains(currentServer.instance))
				{
					this.AuthorizationType = AuthorizationType.Enterprise;
				}
				else
				{
					this.AuthorizationType = AuthorizationType.Sso;
				}
				await Settings.Set(SettingsDefinitions.authorization_type, this.AuthorizationType.ToString(), 0);
			}
		}

		private async Task SelectServerInstance()
		{
			// Clears the sign-on flag and swaps in a new cancellation source before leaving, so
			// returning from the picker does not start the token wait.
			this.RefreshCancellationToken();
			await base.NavigationService.GoToPickServerInstance();
		}

		private void RefreshCancellationToken()
		{
			this._wasInSsoAuth = false;
			this._cancellation = new CancellationTokenSource();
		}

		/// <summary>
		/// Locks the button first. If the message already shows the localized wait text, an attempt
		/// is under way and authentication is skipped. On success, the biometric authentication
		/// postponed by the constructor is re-enabled before the controller's LoginLogic runs. The
		/// processing flag is cleared on the main thread at the end, but the button value is not
		/// reset here; the failure paths in Authenticate do that.
		/// </summary>
		private async Task PerformLogin()
		{
			this._isLoginProcessing = true;
			this.IsLoginButtonEnabled = false;
			if (this.InfoMessage.IsNot(base.TranslationService.Localize("wait")) && await this.Authenticate())
			{
				this._biometricAuthenticationService.ReenableAuthentication();
				await this._lpc.LoginLogic();
			}
			base.ThreadService.RunOnMainThread(delegate()
			{
				this._isLoginProcessing = false;
			});
		}

		private async Task<bool> Authenticate()
		{
			bool result;
			switch (this.AuthorizationType)
			{
			case AuthorizationType.Enterprise:
			{
				if (this.UserName.IsNullOrEmpty() || this.Password.IsNullOrEmpty())
				{
					this.SetMessageText(base.TranslationService.Localize("errorValidationMessage"), MessageType.Error, OperationResult.DEFAULT);
					result = false;
				}
				else
				{
					this.SetMessageText(base.TranslationService.Localize("wait"), MessageType.Inform, OperationResult.DEFAULT);
					// Only spaces are trimmed from the user name; the password is passed
					// unchanged, and false means no token login.
					OperationResult res = await this.PerformLogin(this.UserName.Trim(new char[]
					{
						' '
					}), this.Password, false);
					AppCenter.SetUserId(this.UserName.Trim(new char[]
					{
						' '
					}));
					if (res == OperationResult.OK)
					{
						// Reads the current server back from settings to tag the tracked Instance
						// event with its display name.
						string instanceJson = await Settings.Get(SettingsDefinitions.current_server, 0);
						Server currentServer = JsonConvert.DeserializeObject<Server>(instanceJson);
						AppCenterUtils.TrackEvent("Login");
						AppCenterUtils.TrackEventWithParameters("Instance", new ValueTuple<string, string>[]
						{
							new ValueTuple<string, string>("Name", currentServer.niceName)
						});
						this.SetMessageText(string.Empty, MessageType.Normal, OperationResult.DEFAULT);
						result = true;
					}
					else
					{
						this._isLoginProcessing = false;
						this.IsLoginButtonEnabled = true;
						this.SetMessageText(base.TranslationService.Localize("loginFailed"), MessageType.Error, res);
						result = false;
					}
				}
				break;
			}
			case AuthorizationType.Sso:
				try
				{
					this.SetMessageText(base.TranslationService.Localize("wait"), MessageType.Inform, OperationResult.DEFAULT);
					// Set before the external call, so OnAppearing knows to wait for a token the
					// next time it runs.
					this._wasInSsoAuth = true;
					// The empty continuation means an exception thrown by AuthorizeAsync is not
					// rethrown here; _authResult then keeps its earlier value and fails the check
					// below if it has no token. Awaiting the continuation throws
					// TaskCanceledException when the source is cancelled before it runs, for
					// example by the OnAppearing timeout.
					await Task.Run(async delegate()
					{
						this._authResult = await this._ssoAuth.AuthorizeAsync();
					}, this._cancellation.Token).ContinueWith(delegate(Task t)
					{
					}, this._cancellation.Token);
					this.SetMessageText(base.TranslationService.Localize("wait"), MessageType.Inform, OperationResult.DEFAULT);
					// Setting _accessTokenIsNull tells the OnAppearing loop that this failure is
					// already handled, so it skips its own reset and cancellation.
					if (this._authResult.IsError || this._authResult.AccessToken.IsNullOrEmpty())
					{
						Logger.OneLine("error: " + this._authResult.Error);
						this.SetMessageText(base.TranslationService.Localize("loginFailed"), MessageType.Error, OperationResult.FAILURE);
						this.RefreshCancellationToken();
						this._isLoginProcessing = false;
						this._accessTokenIsNull = true;
						this.IsLoginButtonEnabled = true;
						result = false;
					}
					else
					{
						// The access token takes the place of a password, so credentials are set
						// with an empty user name. The user is then fetched from the session, and
						// their name, display name and refresh token are saved. Stored report
						// definitions are deleted.
						base.BusinessLogic.SetUserCredentials(string.Empty, this._authResult.AccessToken);
						ProjectMember user = await base.BusinessLogic.GetUserLoginFromSession();
						AppCenter.SetUserId(user.Username);
						await Settings.Set(SettingsDefinitions.current_username, user.Username, 0);
						await Settings.Set(SettingsDefinitions.current_logged_name, user.Firstname + " " + user.Lastname, 0);
						await this._secureStorageService.SetAsync(SecureStorageKeys.refreshToken, this._authResult.RefreshToken);
						await Settings.DeleteSetting(SettingsDefinitions.ReporttDefinitions);
						// For the Work365 backend, a delete marker is saved under
						// InversedReleaseImport, as in the enterprise path.
						if (ConfigurableSettings.SupportedBackend == SupportedBackends.Work365)
						{
							await Settings.Set(SettingsDefinitions.InversedReleaseImport, "delete", 0);
						}
						this.SetMessageText(string.Empty, MessageType.Inform, OperationResult.DEFAULT);
						result = true;
					}
				}
				catch (TaskCanceledException)
				{
					// Reached when the cancellation source fires, such as after the OnAppearing
					// timeout.
					OperationResult result2 = OperationResult.FAILURE;
					this.SetMessageText(base.TranslationService.Localize("loginFailed"), MessageType.Error, result2);
					this.RefreshCancellationToken();
					this._isLoginProcessing = false;
					this.IsLoginButtonEnabled = true;
					result = false;
				}
				catch (Exception e)
				{
					Logger.Error("Error authenticating user", e, "/build/workspace/QualityApp/LocalServices/VMs/Pages/LoginPageViewModel.cs", 394, "Authenticate");
					// Network errors, direct or wrapped one level deep, get the server fetch
					// message; anything else gets the generic failure text.
					OperationResult result2 = (e is HttpRequestException || e.InnerException is HttpRequestException) ? OperationResult.NETWORKFAILURE : OperationResult.FAILURE;
					this.SetMessageText(base.TranslationService.Localize("loginFailed"), MessageType.Error, result2);
					this.RefreshCancellationToken();
					this._isLoginProcessing = false;
					this.IsLoginButtonEnabled = true;
					result = false;
				}
				break;
			default:
				result = false;
				break;
			}
			return result;
		}

		private void SetMessageText(string message, MessageType type, OperationResult resultCode = OperationResult.DEFAULT)
		{
			// A resultCode other than DEFAULT replaces the given message with a fixed text. Only
			// FAILURE and NETWORKFAILURE are keys, so any other code makes the dictionary indexer
			// throw KeyNotFoundException. The type is applied in both cases.
			if (resultCode != OperationResult.DEFAULT)
			{
				this.InfoMessage = new Dictionary<OperationResult, string>
				{
					{
						OperationResult.FAILURE,
						base.TranslationService.Localize("loginFailed")
					},
					{
						OperationResult.NETWORKFAILURE,
						base.TranslationService.Localize("serverFetchErrorCantProceed")
					}
				}[resultCode];
			}
			else
			{
				this.InfoMessage = message;
			}
			this.MessageType = type;
		}

		/// <summary>
		/// Logs in through the business logic, then saves the user name in lower case, the session
		/// member title with commas removed, the password in secure storage, and the token flag as
		/// text. HttpRequestException is caught before the general handler, so network errors map
		/// to NETWORKFAILURE and every other error to FAILURE.
		/// </summary>
		private async Task<OperationResult> PerformLogin(string userName, string password, bool loginWithToken)
		{
			OperationResult result;
			try
			{
				await base.BusinessLogic.Login(userName, password, loginWithToken);
				SessionInfo currentLoggedName = await base.BusinessLogic.GetSessionInfo();
				await Settings.Set(SettingsDefinitions.current_username, userName.ToLower(), 0);
				await Settings.Set(SettingsDefinitions.current_logged_name, currentLoggedName?.session.member.title.Replace(",", ""), 0);
				await this._secureStorageService.SetAsync(SecureStorageKeys.userPassword, password);
				await Settings.Set(SettingsDefinitions.current_user_use_rsatoken, loginWithToken.ToString(), 0);
				if (ConfigurableSettings.SupportedBackend == SupportedBackends.Work365)
				{
					await Settings.Set(SettingsDefinitions.InversedReleaseImport, "delete", 0);
				}
				result = OperationResult.OK;
			}
			catch (HttpRequestException e)
			{
				Logger.Error("Login failed.", e, "/build/workspace/QualityApp/LocalServices/VMs/Pages/LoginPageViewModel.cs", 446, "PerformLogin");
				result = OperationResult.NETWORKFAILURE;
			}
			catch (Exception e2)
			{
				Logger.Error("Login failed.", e2, "/build/workspace/QualityApp/LocalServices/VMs/Pages/LoginPageViewModel.cs", 451, "PerformLogin");
				result = OperationResult.FAILURE;
			}
			return result;
		}

		private void RestoreInfoMessage()
		{
			// Only a leftover wait or loginFailed message is replaced with the version banner; any
			// other message is kept.
			if (this.InfoMessage.Is(base.TranslationService.Localize("wait")) || this.InfoMessage.Is(base.TranslationService.Localize("loginFailed")))
			{
				string releaseVersion = base.AppDetailService.GetReleaseVersion();
				this.SetMessageText("Brightline Quality,\n" + base.TranslationService.Localize("version") + ": " + releaseVersion, MessageType.Secondary, OperationResult.DEFAULT);
			}
		}

		private void ShowPassword()
		{
			this.IsPasswordCharacters = !this.IsPasswordCharacters;
		}

		private readonly ISSoAuthorization _ssoAuth;

		private readonly ISecureStorageService _secureStorageService;

		private readonly IBiometricAuthenticationService _biometricAuthenticationService;

		private LoginPageController _lpc;

		private LoginResult _authResult;

		/// <summary>
		/// Timeout in seconds for the sign-on token wait; OnAppearing polls ten times per second,
		/// so 6 gives 60 polls.
		/// </summary>
		private int _waitingTime = 6;

		private CancellationTokenSource _cancellation;

		private bool _wasInSsoAuth;

		/// <summary>
		/// Set when Authenticate has itself reported an empty sign-on token, so the OnAppearing
		/// timeout does not repeat the reset.
		/// </summary>
		private bool _accessTokenIsNull;

		/// <summary>
		/// True from the start of PerformLogin until it ends or a failure path clears it; while
		/// set, IsLoginButtonEnabled is false.
		/// </summary>
		private bool _isLoginProcessing;
	}
}
