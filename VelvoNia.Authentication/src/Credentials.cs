using Newtonsoft.Json;

namespace VelvoNia.Authentication
{
	/// <summary>
	/// Represents the credentials used to authenticate a user
	/// </summary>
	public sealed class Credentials
	{
		/// <summary>
		/// JSON names are fixed lower-case; renaming them makes previously stored sessions lose
		/// these values.
		/// </summary>
		[JsonProperty("username")]
		public string Username { get; set; }
		[JsonProperty("rsa")]
		public string Rsa { get; set; }
		[JsonProperty("password")]
		public string Password { get; set; }

		#region Statics
		/// <summary>
		/// Returns a new empty instance on each access, with all fields null.
		/// </summary>
		public static Credentials NoCredentials => new Credentials();
		#endregion
	}
}
