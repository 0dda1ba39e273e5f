/*
 * Holds an authenticated session's token, user name, configuration flags and server instance,
 * which cannot be changed after construction.
 */
namespace VelvoNia.Authentication
{
    public sealed class SessionInfo
    {
        public ServerInstance Instance { get; }

        public string Token { get; }

        public string Username { get; }

        public ServerConfigurationFlag Configuration { get; }

        /// <summary>
        /// Builds a new empty session on every access, so code should compare its fields rather
        /// than references; its ServerInstance has every property unset.
        /// </summary>
        public static SessionInfo None => new SessionInfo(string.Empty, string.Empty, ServerConfigurationFlag.None, new ServerInstance());

        public SessionInfo(string token, string username, ServerConfigurationFlag configuration, ServerInstance instance)
        {
            Token = token;
            Username = username;
            Configuration = configuration;
            Instance = instance;
        }
    }
}
