/*
 * Authenticates users against a server instance by choosing one of the registered providers by
 * configuration flag. It keeps the resulting session as a JSON string under a single
 * secure-storage key. A successful authentication or token refresh bundles credentials, instance
 * and result into an AuthSession, stores it and updates an in-memory session-info cache. Logout
 * and refresh read that stored session back to find the provider, token and instance. Token
 * refreshes are serialized across all instances by a static semaphore. Apart from constructor
 * argument checks and a null instance, failures come back as status results rather than
 * exceptions.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using VelvoNia.Common;
using VelvoNia.Common.Extensions;

namespace VelvoNia.Authentication
{
	/// <summary>
	/// Provides authentication functionality via the configured <see cref="IAuthenticatonProvider">authenticationProvider</see>.
	/// </summary>
	public sealed class AuthenticateService : IAuthenticate, IRefreshAuthToken, IGetAuthSession
	{
		#region Constants

		/// <summary>
		/// Every read, write and removal of the saved session goes through this one key.
		/// </summary>
		private const string CredentialSettingKey = "VelvoNia.AuthenticateService.AuthSession";

		#endregion

		#region Statics

		/// <summary>
		/// Static with a count of 1, so only one RefreshTokenAsync call across every
		/// AuthenticateService instance can be past WaitAsync at a time.
		/// </summary>
		private static readonly SemaphoreSlim StaticReauthenticationSemaphore = new SemaphoreSlim(1, 1);

		#endregion

		#region Private fields

		private readonly ISecureStorage _secureStorage;
		/// <summary>
		/// Keyed by each provider's own ConfigurationFlag; lookups go through
		/// GetProvider(configuration), which first narrows a combined flag to Sso or Enterprise.
		/// </summary>
		private readonly IReadOnlyDictionary<ServerConfigurationFlag, IAuthenticatonProvider> _authenticateProviders;
		/// <summary>
		/// Cache returned by GetSessionInfoAsync; set on every successful save and cleared on
		/// successful logout or when logout throws.
		/// </summary>
		private SessionInfoResult _lastSessionInfoResult;
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the AuthenticateService class.
		/// </summary>
		/// <param name="provider">The <see cref="IAuthenticatonProvider">authenticationProvider</see> to use.</param>
		/// <param name="secureStorage"></param>
		/// <exception cref="ArgumentNullException">Provider is null</exception>
		public AuthenticateService([NotNull]IAuthenticatonProvider provider, [NotNull]ISecureStorage secureStorage)
		{
			if (provider == null) throw new ArgumentNullException("provider");
			_secureStorage = secureStorage ?? throw new ArgumentNullException("secureStorage");
			// The map holds just this one provider, under its own flag.
			_authenticateProviders = new Dictionary<ServerConfigurationFlag, IAuthenticatonProvider> { { provider.ConfigurationFlag, provider } };
		}


		/// <summary>
		/// Initializes a new instance of the AuthenticateService class.
		/// </summary>
		/// <param name="providers">The <see cref="IAuthenticatonProvider">authenticationProvider</see> to use.</param>
		/// <param name="secureStorage"></param>
		/// <exception cref="ArgumentNullException">Provider is null</exception>
		public AuthenticateService([NotNull]IEnumerable<IAuthenticatonProvider> providers, [NotNull]ISecureStorage secureStorage)
		{
			_secureStorage = secureStorage ?? throw new ArgumentNullException("secureStorage");
			// A null sequence reaches the ?? throw; ToDictionary throws ArgumentException if two
			// providers share a ConfigurationFlag.
			_authenticateProviders = providers?.ToDictionary(a => a.ConfigurationFlag) ?? throw new ArgumentNullException("providers");
		}

		#endregion

		#region Authentication

		public Task<AuthenticationResult> AuthenticateAsync(Credentials credentials, ServerInstance instance, CancellationToken token)
		{
			// Runs the same flow as the overload below; if nothing is registered under None, or
			// the instance lacks that provider's flag, selection falls back to the instance
			// configuration.
			return AuthenticateAsync(credentials, instance, ServerConfigurationFlag.None, token);
		}

		/// <summary>
		/// Authenticates using the provided <see cref="Credentials">credentials</see>, and server <see cref="ServerInstance">instance</see> provided, preferring the provided authentication type
		/// </summary>
		/// <param name="credentials"><see cref="Credentials">Credentials</see> to authenticate</param>
		/// <param name="instance">Server instance to connect to</param>
		/// <param name="preferredConfiguration">Desired authentication type to use</param>
		/// <param name="token">Cancellation token</param>
		/// <returns>Task which result is an <see cref="AuthenticationResult"></see> based on the <paramref name="credentials">credentials</paramref> provided and <see cref="IAuthenticatonProvider">authenticationProvider</see> configured.</returns>
		/// <exception cref="ArgumentNullException">Credentials is null</exception>
		public async Task<AuthenticationResult> AuthenticateAsync([NotNull]Credentials credentials, [NotNull]ServerInstance instance, ServerConfigurationFlag preferredConfiguration, CancellationToken token)
		{
			// Checked outside the try, so a null instance surfaces as an exception instead of an
			// Unsuccessful result.
			if (instance == null) throw new ArgumentNullException("instance");

			// Read before the try so both catch blocks can report the instance configuration in
			// their results.
			var configuration = instance.Configuration;
			try
			{
				token.ThrowIfCancellationRequested();

				var authenticationProvider = GetProvider(configuration, preferredConfiguration, instance);

				if (authenticationProvider == null)
				{
					Logger.Warning($"AuthenticationProvider not found for: {configuration}");
					return AuthenticationResult.NoSuitableProvider(configuration);
				}

				token.ThrowIfCancellationRequested();

				Logger.Debug($"Authenticating. Provider used: {authenticationProvider.ConfigurationFlag}");
				// With ConfigureAwait(false), the rest of this method may continue off the
				// caller's synchronization context.
				var result = await authenticationProvider.AuthenticateAsync(credentials, instance, token).ConfigureAwait(false);

				// Only successful results are persisted; any other status leaves the stored
				// session and cache as they were.
				if (result.Status == AuthenticationStatus.Successful)
				{
					Logger.Debug("Saving successful authentication result");
					await SaveAuthSessionAsync(result, instance, credentials).ConfigureAwait(false);
				}

				Logger.Debug($"Returning auth result [{result.Status}].");
				return result;
			}
			catch (OperationCanceledException)
			{
				Logger.Debug("User canceled authentication process");
				// Cancellation from either check above or from the provider becomes UserCancel and
				// keeps any stored session.
				return AuthenticationResult.UserCancel(configuration);
			}
			catch (Exception ex)
			{
				// Any other exception, including one thrown while saving the session, deletes the
				// stored session before the Unsuccessful result is returned.
				await _secureStorage.RemoveAsync(CredentialSettingKey);
				Logger.Error("Error occurred during authentication", ex);
			}

			return AuthenticationResult.Unsuccessful(configuration);
		}

		/// <summary>
		/// Uses the preferred provider only when one is registered for the preferred flag and the
		/// instance configuration contains every bit of that provider's flag; otherwise it looks up
		/// by the instance configuration, which may also return null.
		/// </summary>
		private IAuthenticatonProvider GetProvider(ServerConfigurationFlag configuration, ServerConfigurationFlag preferredConfiguration, ServerInstance instance)
		{
			var preferred = GetProvider(preferredConfiguration);
			if (preferred == null)
			{
				Logger.Warning($"Preferred authenticationProvider not found for: {preferredConfiguration}");
				return GetProvider(configuration);
			}
			else
			{
				// Tests the provider's own flag, which equals the lookup key after GetProvider's
				// narrowing and so can differ from preferredConfiguration.
				if ((instance.Configuration & preferred.ConfigurationFlag) != preferred.ConfigurationFlag)
				{
					Logger.Debug("Selected instance doesn't support preferred authentication method.");
					return GetProvider(configuration);
				}

				Logger.Debug($"Using preferred authenticationProvider: {preferredConfiguration}");
				return preferred;
			}
		}
		#endregion

		#region Logout

		public async Task<LogoutResult> LogoutAsync(CancellationToken cancellationToken)
		{
			// Works from storage, not the cache; a missing or unreadable stored session returns
			// NoSesionToLogoutFrom without contacting any provider.
			var savedSession = await ReadSavedAuthSessionAsync();
			if (savedSession == null)
			{
				return LogoutResult.NoSesionToLogoutFrom();
			}
			// The stored result's configuration picks the provider and is reported in every result
			// below.
			var configuration = savedSession.Result.Configuration;

			try
			{
				cancellationToken.ThrowIfCancellationRequested();

				var authenticationProvider = GetProvider(configuration);
				if (authenticationProvider == null)
				{
					Logger.Warning($"AuthenticationProvider not found for: {configuration}");
					return LogoutResult.NoSuitableProvider(configuration);
				}

				Logger.Debug($"Login out. Provider used: {authenticationProvider.ConfigurationFlag}");

				var result = await authenticationProvider.LogoutAsync(savedSession.Result.Token, savedSession.Instance, cancellationToken);
				// On a non-successful provider result the session stays stored and cached, so a
				// later logout can retry with the same token.
				if (result.Status == LogoutStatus.Successful)
				{
					Logger.Debug("Logout were successful, removing saved login sesion.");
					await _secureStorage.RemoveAsync(CredentialSettingKey);
					_lastSessionInfoResult = null;
				}

				Logger.Debug($"Returning logout result. [{result.Status}]");

				return result;
			}
			catch (OperationCanceledException)
			{
				Logger.Debug($"User canceled Logout");
				// Cancellation keeps the stored session and the cache.
				return LogoutResult.UserCancel(configuration);
			}
			catch (Exception ex)
			{
				// Unlike a failed provider result, an exception removes the stored session and
				// clears the cache.
				await _secureStorage.RemoveAsync(CredentialSettingKey);
				_lastSessionInfoResult = null;
				Logger.Error("Error occurred during logout", ex);
			}

			return LogoutResult.Unsuccessful(configuration);
		}
		#endregion

		#region Session info

		/// <summary>
		/// Only a cached result with Successful status short-circuits; otherwise storage is read
		/// and a new successful result is cached. Because SaveAuthSessionAsync also fills the
		/// cache, storage is not read again after a login or refresh in this instance.
		/// </summary>
		public async Task<SessionInfoResult> GetSessionInfoAsync()
		{
			try
			{
				Logger.Debug("Checking cached session result.");

				if (_lastSessionInfoResult != null && _lastSessionInfoResult.Status == SessionInfoStatus.Successful)
				{
					Logger.Debug("Returning cached session result.");
					return _lastSessionInfoResult;
				}

				Logger.Debug("Reading saved session.");
				// ReadSavedAuthSessionAsync logs its own errors and returns null, so corrupt
				// stored JSON comes back as NoSessionStored rather than Unsuccessful.
				var savedSession = await ReadSavedAuthSessionAsync();

				if (savedSession == null)
				{
					Logger.Warning("There were no session saved, cannot refresh token.");
					return SessionInfoResult.NoSessionStored();
				}

				var session = new SessionInfo(savedSession.Result.Token, savedSession.Result.Username, savedSession.Result.Configuration, savedSession.Instance);

				Logger.Debug("Returning last session.");
				_lastSessionInfoResult = SessionInfoResult.Successful(session);
				return _lastSessionInfoResult;
			}
			catch (Exception ex)
			{
				Logger.Error("Error happen when reading saved session", ex);
				return SessionInfoResult.Unsuccessful();
			}
		}
		#endregion

		#region Refresh

		/// <summary>
		/// The token argument is the caller's current token. It is compared with the stored one
		/// after the semaphore is acquired, so a call queued behind another refresh can return the
		/// token that refresh saved instead of calling the provider a second time.
		/// </summary>
		public async Task<RefreshResult> RefreshTokenAsync(string token, CancellationToken cancellationToken)
		{
			// Set only after WaitAsync succeeds, so a wait canceled by cancellationToken does not
			// release a slot it never took.
			var semaphoreAcquired = false;
			try
			{
				Logger.Debug("Waiting for re authentication Semaphore to be free");
				await StaticReauthenticationSemaphore.WaitAsync(cancellationToken);
				semaphoreAcquired = true;
				Logger.Debug("Reading saved AuthResult");
				var savedSession = await ReadSavedAuthSessionAsync();

				if (savedSession == null)
				{
					Logger.Warning("There were no session saved, cannot refresh token.");
					return RefreshResult.NoSesionToRefresh();
				}

				var configuration = savedSession.Result.Configuration;
				var authenticationProvider = GetProvider(configuration);

				if (authenticationProvider == null)
				{
					Logger.Warning($"AuthenticationProvider not found for: {configuration}");
					return RefreshResult.NoSuitableProvider();
				}

				cancellationToken.ThrowIfCancellationRequested();

				// When this check holds, the stored token is returned as Successful and the
				// provider is not called.
				if (token.IsNot(savedSession.Result.Token))
				{
					Logger.Debug("Token was updated in meantime, returning updated auth result");
					return RefreshResult.Successful(savedSession.Result.Token);
				}

				Logger.Debug($"Updating token. Using {authenticationProvider.ConfigurationFlag} provider.");
				// savedSession goes through AuthSession's implicit conversion to
				// TokenRefreshDetails.
				var refreshResult = await authenticationProvider.RefreshTokenAsync(savedSession, cancellationToken);

				if (refreshResult.Status == AuthenticationStatus.Successful)
				{
					Logger.Debug("Saving refreshed session details.");
					// Re-saves under the stored instance and credentials, so only the result part
					// of the session changes; the cache is updated too.
					await SaveAuthSessionAsync(refreshResult, savedSession.Instance, savedSession.Credentials).ConfigureAwait(false);
				}

				Logger.Debug("Returning refreshed token.");
				return refreshResult;
			}
			catch (OperationCanceledException)
			{
				Logger.Debug("User canceled token refresh.");
				return RefreshResult.Canceled();
			}
			catch (Exception ex)
			{
				// Logged only; the finally block runs and the method falls through to
				// Unsuccessful.
				Logger.Error("Error occurred during token update.", ex);
			}
			finally
			{
				Logger.Debug("Releasing re authentication Semaphore");
				if (semaphoreAcquired)
				{
					StaticReauthenticationSemaphore.Release();
				}
			}
			// Reached only from the general exception path.
			return RefreshResult.Unsuccessful(); ;
		}
		#endregion

		#region private functions
		/// <summary>
		/// If the Sso bit is set, the key becomes Sso. The Enterprise test then runs on that
		/// narrowed key, not on the original configuration, so after the Sso step it checks Sso's
		/// own value. With neither bit, the raw configuration is the key, and an unregistered key
		/// gives null.
		/// </summary>
		private IAuthenticatonProvider GetProvider(ServerConfigurationFlag configuration)
		{
			var key = configuration;
			if ((key & ServerConfigurationFlag.Sso) == ServerConfigurationFlag.Sso)
			{
				key = ServerConfigurationFlag.Sso;
			}

			if ((key & ServerConfigurationFlag.Enterprise) == ServerConfigurationFlag.Enterprise)
			{
				key = ServerConfigurationFlag.Enterprise;
			}

			if (_authenticateProviders.ContainsKey(key))
			{
				return _authenticateProviders[key];
			}
			return null;
		}

		/// <summary>
		/// Storage is written before the cache, so if SetAsync throws, the cache keeps its previous
		/// value.
		/// </summary>
		private async Task SaveAuthSessionAsync(AuthenticationResult result, ServerInstance instance, Credentials credentials)
		{
			var authSession = new AuthSession(credentials, instance, result);
			await _secureStorage.SetAsync(CredentialSettingKey, authSession.ToString());
			UpdateSessionCache(authSession);
		}

		/// <summary>
		/// Builds the same SessionInfo that GetSessionInfoAsync builds from a stored session.
		/// </summary>
		private void UpdateSessionCache(AuthSession authSession)
		{
			var session = new SessionInfo(authSession.Result.Token, authSession.Result.Username, authSession.Result.Configuration, authSession.Instance);
			_lastSessionInfoResult = SessionInfoResult.Successful(session);
		}

		/// <summary>
		/// A null or empty stored string and any read or JSON error all return null, so callers
		/// cannot tell an absent session from a corrupt one.
		/// </summary>
		private async Task<AuthSession> ReadSavedAuthSessionAsync()
		{
			try
			{
				var stringifiedResult = await _secureStorage.GetAsync(CredentialSettingKey);

				if (stringifiedResult.IsNullOrEmpty())
				{
					return null;
				}

				// The properties are get-only, so Json.NET fills them through AuthSession's
				// constructor, matching parameter names to the stored property names.
				return JsonConvert.DeserializeObject<AuthSession>(stringifiedResult);
			}
			catch (Exception ex)
			{
				Logger.Error("Error while reading credentials from SecureStorage", ex);
			}

			return null;
		}

		/// <summary>
		/// The unit written to secure storage. ToString produces the stored JSON, including the
		/// whole Credentials object, and ReadSavedAuthSessionAsync parses it back.
		/// </summary>
		private class AuthSession
		{
			public Credentials Credentials { get; }
			public ServerInstance Instance { get; }
			public AuthenticationResult Result { get; }

			public AuthSession(Credentials credentials, ServerInstance instance, AuthenticationResult result)
			{
				Credentials = credentials;
				Instance = instance;
				Result = result;
			}

			/// <summary>
			/// Copies the three parts into a TokenRefreshDetails, so an AuthSession can be passed
			/// wherever one is expected.
			/// </summary>
			public static implicit operator TokenRefreshDetails(AuthSession authSession)
				=> new TokenRefreshDetails { Credentials = authSession.Credentials, Instance = authSession.Instance, Result = authSession.Result };

			public override string ToString()
			{
				return JsonConvert.SerializeObject(this);
			}
		}

		#endregion
	}
}
