/*
 * Shows a progress bar while a download strategy runs its job, and pops the page off the
 * navigation stack when that strategy reports completion. All the work starts in the constructor,
 * and the command and toolbar hooks stay empty.
 */
using System.Threading;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.Base;

namespace LocalServices.VMs.Pages
{
    public class ProgressBarPageViewModel : BasePageViewModel
    {
        public ProgressBarPageViewModel(IDownloadStrategy downloadStrategy, IServicePack servicePack) :
            base(servicePack)
        {
            // Removes itself from OnDownloadDone before popping, so a second completion event
            // cannot pop another page.
            Task PopOnDownloadDone()
            {
                downloadStrategy.OnDownloadDone -= PopOnDownloadDone;
                return NavigationService.PopPageAsync(true);
            }

            // Subscribed before Download starts, so a completion raised during that call is still
            // caught.
            downloadStrategy.OnDownloadDone += PopOnDownloadDone;

            ProgressBar.ShowLocalised(downloadStrategy.ProgressText, 100, new CancellationTokenSource());

            downloadStrategy.Download(ProgressBar);

            Initialize();
        }

        protected override void InitializeCommands()
        {
            // not needed
        }

        protected override void InitializeNavigationBar()
        {
            // not needed
        }

        protected override void InitializeUpperToolBar()
        {
            // not needed
        }

        protected override void InitializeBottomToolBar()
        {
            // not needed
        }
    }
}
