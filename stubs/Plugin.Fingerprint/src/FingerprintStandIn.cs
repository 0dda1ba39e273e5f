// Stand-in for a device's fingerprint / face reader: its host sets what the reader answers
// (available or not, face or finger, whether the next check succeeds). No reader is available here.
using System.Threading;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint
{
    public class FingerprintStandIn : IFingerprint
    {
        public FingerprintAvailability Availability { get; set; } = FingerprintAvailability.Available;

        public AuthenticationType AuthenticationType { get; set; } = AuthenticationType.Fingerprint;

        /// <summary>
        /// Whether the finger or face presented to the reader is accepted.
        /// </summary>
        public bool Accepts { get; set; }

        public Task<FingerprintAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false)
        {
            return Task.FromResult(Availability);
        }

        public Task<AuthenticationType> GetAuthenticationTypeAsync()
        {
            return Task.FromResult(AuthenticationType);
        }

        public Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(new FingerprintAuthenticationResult
            {
                Authenticated = Availability == FingerprintAvailability.Available && Accepts
            });
        }
    }
}
