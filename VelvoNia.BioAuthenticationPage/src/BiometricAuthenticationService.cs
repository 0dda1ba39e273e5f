using System;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;
using VelvoNia.BioAuthenticationPage.Abstractions;
using VelvoNia.Common;
using VelvoNia.Common.Extensions;
using Xamarin.Forms;

namespace VelvoNia.BioAuthenticationPage
{
    public sealed class BiometricAuthenticationService : IBiometricAuthenticationService, IAsyncInitialization
    {
        /// <summary>
        /// Member names double as storage keys through ToString, so renaming one orphans values
        /// already saved.
        /// </summary>
        private enum BioAuthSecureStorageKeys
        {
            IsBioAuthEnabled,
            BioAuthActivationMinutes,
            LastBackgroundEnterMilliseconds
        }

        private readonly string _bioAuthPageName;
        private readonly IFingerprint _fingerprint;
        private readonly IBiometricAuthenticationEssentials _biometricAuthenticationEssentials;
        private readonly IBiometricAuthenticationServiceEssentials _biometricAuthenticationServiceEssentials;
        private readonly ISecureStorage _secureStorage;
        private readonly IGetSystemTicks _getSystemTicks;
        private bool _doesDeviceSupportBioAuth;
        private bool _isBioAuthRequired;
        private bool _isGloballyDisabled;
        /// <summary>
        /// Holds a raw tick count in milliseconds, or -1 when no background time was ever saved.
        /// </summary>
        private int _lastBackgroundEnterTicks;
        private int _authTimeoutMilliseconds;

        /// <summary>
        /// Checks if the service is activated
        /// </summary>
        private bool IsBioAuthEnabled
        {
            get
            {
                // All three must hold: hardware available, user opted in, and not postponed.
                return _doesDeviceSupportBioAuth && _isBioAuthRequired && !_isGloballyDisabled;
            }
        }

        /// <summary>
        ///  Awaitable to make sure that initialization is complete
        /// </summary>
        public Task Initialization { get; }

        /// <summary>
        /// Creates and initializes a new instance of the BiometricAuthenticationService.
        /// </summary>
        /// <param name="fingerprint">Fingerprint plugin (interface Fingerprint)</param>
        /// <param name="biometricAuthenticationEssentials">Interface for the Auth page to use the essentials</param>
        /// <param name="getSystemTicks"> Handle to keep track of time </param>
        /// <param name="secureStorage">Secure storage holding the bio auth settings</param>
        public BiometricAuthenticationService(IFingerprint fingerprint, IBiometricAuthenticationEssentials biometricAuthenticationEssentials, IBiometricAuthenticationServiceEssentials biometricAuthenticationServiceEssentials, IGetSystemTicks getSystemTicks, ISecureStorage secureStorage)
        {
            _fingerprint = fingerprint;
            _biometricAuthenticationEssentials = biometricAuthenticationEssentials;
            _biometricAuthenticationServiceEssentials = biometricAuthenticationServiceEssentials;
            _getSystemTicks = getSystemTicks;
            _secureStorage = secureStorage;

            _bioAuthPageName = _biometricAuthenticationServiceEssentials.GetBioAuthPageName();

            // Started here and not awaited, so callers await Initialization before relying on the
            // cached flags.
            Initialization = InitializeAsync();
        }

        /// <summary>
        /// Enables the service
        /// </summary>
        /// <param name="activationTime">Time after the background event after which the bio auth page is shown again</param>
        public async Task EnableAsync(AuthActivationTime activationTime)
        {
            await _secureStorage.SetAsync(BioAuthSecureStorageKeys.IsBioAuthEnabled.ToString(), bool.TrueString);
            // Stored by enum name, which GetBioAuthActivationTimeMinutesAsync parses back with
            // Enum.Parse.
            await _secureStorage.SetAsync(BioAuthSecureStorageKeys.BioAuthActivationMinutes.ToString(), activationTime.ToString());
        }

        public Task DisableAsync()
        {
            return _secureStorage.SetAsync(BioAuthSecureStorageKeys.IsBioAuthEnabled.ToString(), bool.FalseString);
        }

        public void PostponeAuthentication()
        {
            // In-memory only, so it is lost when the process restarts.
            _isGloballyDisabled = true;
        }

        public void ReenableAuthentication()
        {
            _isGloballyDisabled = false;
        }

        public Task NotifyAppDidEnterBackgroundAsync()
        {
            // Stores the tick count, not wall time, so it is only comparable against ticks read
            // later.
            return SaveLastBackgroundEnterMillisecondsAsync(_getSystemTicks.TickCount);
        }

        /// <summary>
        /// Handle the authentication upon application opening, if the time of opening - time of closing is higher than the set value navigate to bioauthpage
        /// </summary>
        public async Task HandleAuthenticationAsync()
        {
            // Read before any await so the elapsed time excludes the reload below.
            var currentTicks = _getSystemTicks.TickCount;

            // Already on the lock page, so navigating again would stack a second one.
            if(_biometricAuthenticationServiceEssentials.PeekNavigationStack().Is(_bioAuthPageName))
            {
                return;
            }

            // Reloads settings each resume so changes from EnableAsync or DisableAsync apply
            // without a restart.
            await InitializeAsync();
            if (!IsBioAuthEnabled)
            {
                return;
            }
            // if time after app has been resumed is higher than the timeout, return to scan view
            if (currentTicks - _lastBackgroundEnterTicks > _authTimeoutMilliseconds || currentTicks <= _lastBackgroundEnterTicks)
            {
                // Navigation touches the UI, so it runs on the main thread.
                await Device.InvokeOnMainThreadAsync(async () =>
                {
                    try
                    {
                        await _biometricAuthenticationServiceEssentials.NavigateToBioAuthPageAsync();
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                        // Rethrown so the failure reaches the HandleAuthenticationAsync caller.
                        throw;
                    }

                });
            }
        }

        /// <summary>
        ///  Gets the current status of the bio auth
        /// </summary>
        public async Task<BioAuthStatus> GetBioAuthStatusAsync()
        {
            var status = await _secureStorage.GetAsync(BioAuthSecureStorageKeys.IsBioAuthEnabled.ToString());
            var isBioAuthActivated = false;
            if (status != null)
            {
                // bool.Parse throws on any value other than "True" or "False" in any casing.
                isBioAuthActivated = bool.Parse(status);
            }

            return isBioAuthActivated ? BioAuthStatus.Enabled : BioAuthStatus.Disabled;
        }

        /// <summary>
        /// Gets the time after the background is entered upon which the bio auth page is shown again
        /// </summary>
        public async Task<AuthActivationTime> GetBioAuthActivationTimeMinutesAsync()
        {
            var status = await _secureStorage.GetAsync(BioAuthSecureStorageKeys.BioAuthActivationMinutes.ToString());
            // Missing or empty value falls back to Immediately; an unknown name makes Enum.Parse
            // throw.
            return status.IsNullOrEmpty() ? AuthActivationTime.Immediately : (AuthActivationTime)Enum.Parse(typeof(AuthActivationTime), status);
        }

        private async Task InitializeAsync()
        {
            // When not available, the other flags keep their previous values, but IsBioAuthEnabled
            // is still false.
            var fingerprintAvailability = await _fingerprint.GetAvailabilityAsync(true);
            if (fingerprintAvailability == FingerprintAvailability.Available)
            {
                _doesDeviceSupportBioAuth = true;
            }
            else
            {
                _doesDeviceSupportBioAuth = false;
                return;
            }

            var isBioAuthEnabled = await GetBioAuthStatusAsync();
            _isBioAuthRequired = isBioAuthEnabled == BioAuthStatus.Enabled;

            var activationTimeMinutes = await GetBioAuthActivationTimeMinutesAsync();
            // The enum's numeric value is taken as minutes; for example 5 gives 300000 ms.
            _authTimeoutMilliseconds = (int)activationTimeMinutes * 60000;

            _lastBackgroundEnterTicks = await GetLastBackgroundEnterMillisecondsAsync();
        }

        private async Task<int> GetLastBackgroundEnterMillisecondsAsync()
        {
            var lastBackgroundEnterMilliseconds = await _secureStorage.GetAsync(BioAuthSecureStorageKeys.LastBackgroundEnterMilliseconds.ToString());
            // -1 marks that no background time was ever saved; int.Parse throws on a non-numeric
            // value.
            return lastBackgroundEnterMilliseconds == null ? -1 : int.Parse(lastBackgroundEnterMilliseconds);
        }

        private Task SaveLastBackgroundEnterMillisecondsAsync(int milliseconds)
        {
            return _secureStorage.SetAsync(BioAuthSecureStorageKeys.LastBackgroundEnterMilliseconds.ToString(), milliseconds.ToString());
        }

        public async Task<string> GetAuthMessageAsync()
        {
            var l10n = _biometricAuthenticationEssentials.Translations;

            // we determine the answer message
            var unlockName = string.Empty;

            var authType = await _fingerprint.GetAuthenticationTypeAsync();

            // iOS uses fixed names; other platforms take the names from the translations.
            if (Device.RuntimePlatform == "iOS")
            {
                unlockName = authType == AuthenticationType.Face ? "FaceID" : "TouchID";
            }
            else
            {
                unlockName = authType == AuthenticationType.Face ? l10n.FaceUnlockName : l10n.FingerUnlockName;
            }

            // BiometricAuthenticate is a format string with {0} for the unlock name.
            return string.Format(l10n.BiometricAuthenticate, unlockName);
        }

    }
}
