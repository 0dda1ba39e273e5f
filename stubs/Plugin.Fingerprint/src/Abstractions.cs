// Stand-in for a device's fingerprint / face reader: the types of Plugin.Fingerprint that the
// biometric page (006) calls. Plugin.Fingerprint and a reader are not available here.
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.Fingerprint.Abstractions
{
    public interface IFingerprint
    {
        Task<FingerprintAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false);
        Task<AuthenticationType> GetAuthenticationTypeAsync();
        Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default);
    }

    public enum FingerprintAvailability
    {
        Available,
        Unavailable
    }

    public enum AuthenticationType
    {
        Fingerprint,
        Face
    }

    public class AuthenticationHelpTexts
    {
        public string MovedTooFast { get; set; }
    }

    /// <summary>
    /// What the reader's prompt shows.
    /// </summary>
    public class AuthenticationRequestConfiguration
    {
        public string Title { get; }
        public string Reason { get; }
        public string FallbackTitle { get; set; }
        public bool AllowAlternativeAuthentication { get; set; }
        public AuthenticationHelpTexts HelpTexts { get; } = new AuthenticationHelpTexts();

        public AuthenticationRequestConfiguration(string title, string reason)
        {
            Title = title;
            Reason = reason;
        }
    }

    public class FingerprintAuthenticationResult
    {
        public bool Authenticated { get; set; }
    }
}
