using System.Threading.Tasks;

namespace VelvoNia.Authentication
{
    /// <summary>
    /// Gets the authentication session information, if one exists.
    /// </summary>
    public interface IGetAuthSession
    {
        /// <summary>
        /// Takes no cancellation token; absence of a session is reported as a status, not as null.
        /// </summary>
        Task<SessionInfoResult> GetSessionInfoAsync();
    }
}
