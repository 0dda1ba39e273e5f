/*
 * Immutable outcome of an authentication attempt: a status, with error code and data passed to the
 * Result base, plus token, refresh token, username, instance number and configuration flag.
 * Instances come only from the static factories or from Json.NET through the JSON constructor when
 * a stored session is read back.
 */
using Newtonsoft.Json;
using VelvoNia.Common;

namespace VelvoNia.Authentication
{
	public sealed class AuthenticationResult : Result<AuthenticationStatus>
	{
		public ServerConfigurationFlag Configuration { get; }

		public string InstanceNumber { get; }
		public string Token { get; }
		public string RefreshToken { get; }
		public string Username { get; }

		#region private
		/// <summary>
		/// Json.NET uses this constructor when reading a stored session. errorCode and data are not
		/// among its parameters, so a result read back always has 0 and null for them.
		/// </summary>
		[JsonConstructor]
		AuthenticationResult(string token, string refreshToken, string username, string instanceNumber, ServerConfigurationFlag configuration, AuthenticationStatus status)
			: this(token, refreshToken, username, instanceNumber, configuration, status, 0, null)
		{ }

		AuthenticationResult(string token, string refreshToken, string username, string instanceNumber, ServerConfigurationFlag configuration, AuthenticationStatus status, int errorCode = default(int), string[] data = default(string[]))
			: base(status, errorCode, data)
		{
			Token = token;
			RefreshToken = refreshToken;
			Username = username;
			InstanceNumber = instanceNumber;
			Configuration = configuration;
		}
		#endregion

		#region Statics

		/// <summary>
		/// The overload with three strings marks the result Enterprise and leaves the refresh token
		/// empty; the four-string overload marks it Sso. AuthenticateService later passes this
		/// stored flag to GetProvider to pick the logout and refresh provider. The instance
		/// argument becomes InstanceNumber.
		/// </summary>
		public static AuthenticationResult Successful(string token, string username, string instance)
			=> new AuthenticationResult(token, string.Empty, username, instance, ServerConfigurationFlag.Enterprise, AuthenticationStatus.Successful);

		public static AuthenticationResult Successful(string token, string refreshToken, string username, string instance)
			=> new AuthenticationResult(token, refreshToken, username, instance, ServerConfigurationFlag.Sso, AuthenticationStatus.Successful);

		/// <summary>
		/// Every failure factory blanks all four strings but keeps the given flag, so callers can
		/// still see which configuration was tried.
		/// </summary>
		public static AuthenticationResult Unsuccessful(ServerConfigurationFlag configurationFlag)
			=> new AuthenticationResult(string.Empty, string.Empty, string.Empty, string.Empty, configurationFlag, AuthenticationStatus.Unsuccessful);

		public static AuthenticationResult NoInternet(ServerConfigurationFlag configurationFlag)
			=> new AuthenticationResult(string.Empty, string.Empty, string.Empty, string.Empty, configurationFlag, AuthenticationStatus.NoInternet);

		public static AuthenticationResult UserCancel(ServerConfigurationFlag configurationFlag)
			=> new AuthenticationResult(string.Empty, string.Empty, string.Empty, string.Empty, configurationFlag, AuthenticationStatus.UserCancel);

		public static AuthenticationResult WrongCredentials(ServerConfigurationFlag configurationFlag)
			=> new AuthenticationResult(string.Empty, string.Empty, string.Empty, string.Empty, configurationFlag, AuthenticationStatus.WrongCredentials);

		public static AuthenticationResult NoSuitableProvider(ServerConfigurationFlag configurationFlag)
			=> new AuthenticationResult(string.Empty, string.Empty, string.Empty, string.Empty, configurationFlag, AuthenticationStatus.NoSuitableProvider);

		public static AuthenticationResult ForbiddenResult(ServerConfigurationFlag configurationFlag)
			=> new AuthenticationResult(string.Empty, string.Empty, string.Empty, string.Empty, configurationFlag, AuthenticationStatus.ForbiddenResult);

		#endregion
	}
}
