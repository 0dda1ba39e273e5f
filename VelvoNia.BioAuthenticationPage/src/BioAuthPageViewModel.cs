/*
 * Drives a page that requires a biometric check: the constructor blocks the back button and
 * immediately runs the authorize command, so the prompt appears without a tap. The command marks
 * the page busy, pops the page when the fingerprint plugin reports biometrics unavailable, then
 * asks the plugin to authenticate using the service's message and the translated texts. On success
 * it waits one second and pops the page, and it clears the busy flag so the retry button
 * reappears.
 */
using System;
using System.Windows.Input;
using System.Threading.Tasks;
using VelvoNia.BioAuthenticationPage.Abstractions;
using VelvoNia.Xamarin;
using VelvoNia.Xamarin.Attributes;
using VelvoNia.Xamarin.BaseViewModels;
using VelvoNia.Xamarin.BaseViews;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;

namespace VelvoNia.BioAuthenticationPage
{
	internal sealed class BioAuthPageViewModel : BasePageViewModel
	{
		private readonly IFingerprint _fingerprint;
		private readonly IBiometricAuthenticationEssentials _biometricAuthenticationEssentials;
		private readonly IBiometricAuthenticationService _biometricAuthenticationService;
		
		public string PressToAuthorize
		{
			get => GetValue<string>();
			set => SetValue(value);
		}
		
		public bool IsAuthorizing
		{
			get => GetValue<bool>();
			set => SetValue(value);
		}
		
		/// <summary>
		/// Inverse of IsAuthorizing, so the button is shown only while no check is running.
		/// </summary>
		[DependsOn(nameof(IsAuthorizing))]
		public bool IsAuthButtonVisible => IsAuthorizing == false;
		
		public ICommand AuthorizeCommand { get; private set; }

		public BioAuthPageViewModel(
			IBasePageServices services, 
			IFingerprint fingerprint,
			IBiometricAuthenticationEssentials biometricAuthenticationEssentials, 
			IBiometricAuthenticationService biometricAuthenticationService) : base(services)
		{
			_fingerprint = fingerprint;
			_biometricAuthenticationEssentials = biometricAuthenticationEssentials;
			_biometricAuthenticationService = biometricAuthenticationService;

			// AuthorizeCommand is assigned only in InitializeCommands, and it must be non-null by
			// the Execute call at the end of this constructor.
			Initialize();

			BlockBackButtonOnThisPage();

			IsAuthorizing = false;
			PressToAuthorize = _biometricAuthenticationEssentials.Translations.PressToAuthorize;
			// Starts authentication as soon as the page is built, without waiting for the user to
			// press the button.
			AuthorizeCommand.Execute(null);
		}

		protected override void InitializeCommands()
		{
			AuthorizeCommand = new SequentialCommand(AuthenticationButtonCommandAsync);
		}

		protected override void InitializeNavigationBar() { }
		protected override void InitializeUpperToolBar() { }
		protected override void InitializeBottomToolBar() { }

		private async Task AuthenticationButtonCommandAsync()
		{
			// Hides the button for the attempt; it is reset once the attempt returns, whether
			// authentication succeeded or failed.
			IsAuthorizing = true;

			// Passing true lets a device PIN or passcode count as available, matching
			// AllowAlternativeAuthentication in the request below.
			if (await _fingerprint.GetAvailabilityAsync(true) != FingerprintAvailability.Available)
			{
				await _biometricAuthenticationEssentials.PopPageAsync();
			}

			if (await AuthorizeAsync())
			{
				// Keeps the page on screen one second after a successful check before popping it.
				await Task.Delay(1000);
				await _biometricAuthenticationEssentials.PopPageAsync();
			}

			IsAuthorizing = false;
		}

		private async Task<bool> AuthorizeAsync()
		{
			// The service supplies the prompt title, and the translated reason becomes the
			// explanatory text.
			var message = await _biometricAuthenticationService.GetAuthMessageAsync();
			
			var requestConfig = new AuthenticationRequestConfiguration(
				message,
				_biometricAuthenticationEssentials.Translations.BiometricAuthenticateReason)
			{
				FallbackTitle = _biometricAuthenticationEssentials.Translations.UsePinInstead,
				AllowAlternativeAuthentication = true,
				HelpTexts = { MovedTooFast = _biometricAuthenticationEssentials.Translations.FingerMovedToFast }
			};

			// Any result other than Authenticated, such as a cancel, returns false, so the caller
			// keeps the page open and shows the button again.
			var authResult = await _fingerprint.AuthenticateAsync(requestConfig);
			return authResult.Authenticated;
		}
	}
}
