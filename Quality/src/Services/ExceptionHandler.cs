using System;
using System.Threading.Tasks;
using CoreServices;
using VelvoNia.Common;

namespace Quality.Services
{
    /// <summary>
    /// Logs the error, hides the indicator and offers the error report for copying.
    /// </summary>
    public class ExceptionHandler : IExceptionHandler
    {
        public async Task Handle(Exception ex, IViewComponent activityIndicator, IAlertService alertService, ITranslationService translationService)
        {
            Logger.Error("Unexpected error", ex);
            activityIndicator?.HideIfVisible();
            await alertService.ShowClipboardSelectorLocalised("error", "clipboardMessage", ex.Message + ex.StackTrace);
        }
    }
}
