using System.Threading.Tasks;
using CoreServices;
using Xamarin.Forms;

namespace Quality.Services
{
    /// <summary>
    /// Shows alerts on the application's main page; the localised variants take resource keys.
    /// </summary>
    public class AlertService : IAlertService
    {
        private readonly ITranslationService _translationService;

        public AlertService(ITranslationService translationService)
        {
            _translationService = translationService;
        }

        public Task ShowLocalisedInfoAlert(string title, string message, string dismiss)
        {
            return ShowInfoAlert(_translationService.Localize(title), _translationService.Localize(message), _translationService.Localize(dismiss));
        }

        public Task ShowInfoAlert(string title, string message, string dismiss)
        {
            return Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage.DisplayAlert(title, message, dismiss));
        }

        public Task<bool> ShowLocalisedYesNoSelector(string title, string message, string accept, string cancel)
        {
            return ShowYesNoSelector(_translationService.Localize(title), _translationService.Localize(message), _translationService.Localize(accept), _translationService.Localize(cancel));
        }

        public Task<bool> ShowYesNoSelector(string title, string message, string accept, string cancel)
        {
            return Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage.DisplayAlert(title, message, accept, cancel));
        }

        /// <summary>
        /// Copy puts the error report (settings, the admin error and the movement history) on the
        /// clipboard.
        /// </summary>
        public async Task ShowClipboardSelectorLocalised(string title, string message, string adminError)
        {
            if (await ShowLocalisedYesNoSelector(title, message, "copy", "ok"))
            {
                await ClipboardExtension.SetTextAsyncB64(adminError);
            }
        }
    }
}
