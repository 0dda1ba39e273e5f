/*
 * Handles an exception given the indicator, alert and translation services it may use to report
 * it.
 */
using System;
using System.Threading.Tasks;

namespace CoreServices
{
    public interface IExceptionHandler
    {
        Task Handle(Exception ex, IViewComponent activityIndicator, IAlertService alertService, ITranslationService translationService);
    }
}
