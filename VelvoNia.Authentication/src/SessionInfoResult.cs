/*
 * Pairs a SessionInfoStatus with the session that was found. Both failure factories supply
 * SessionInfo.None, so Session is non-null unless Successful is given null.
 */
using VelvoNia.Common;

namespace VelvoNia.Authentication
{
    public sealed class SessionInfoResult : Result<SessionInfoStatus>
    {
        public SessionInfo Session { get; }

        /// <summary>
        /// Private; every factory keeps errorCode at 0 and data at null.
        /// </summary>
        private SessionInfoResult(SessionInfo session, SessionInfoStatus status, int errorCode = 0, string[] data = null) 
            : base(status, errorCode, data)
        {
            Session = session;
        }

        public static SessionInfoResult Successful(SessionInfo sessionInfo) =>
            new SessionInfoResult(sessionInfo, SessionInfoStatus.Successful);

        public static SessionInfoResult Unsuccessful() =>
            new SessionInfoResult(SessionInfo.None, SessionInfoStatus.Unsuccessful);

        public static SessionInfoResult NoSessionStored() => 
            new SessionInfoResult(SessionInfo.None, SessionInfoStatus.NoSessionStored);
    }
}
