using System.Linq;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.Interfaces.Exception;

namespace LocalServices.VMs.Pages
{
    public partial class DocumentTypePageViewModel
    {
        /// <summary>
        /// Downloads the fields and dependencies of the ticked forms (and the project's drawing form
        /// where they need it), reporting to the page's progress bar and stopping when it is cancelled.
        /// </summary>
        private async Task DownloadProjectContentDeep()
        {
            if (!IoC.Get<IConnectionService>().IsInternetAvailable)
            {
                throw new NoInternetException();
            }

            var tickedForms = Items.Where(item => item.Choose).Select(item => item.Id).ToList();
            var progressRange = new ProgressbarRange(ProgressBar.SetProgress, ProgressBar.CancellationToken);
            await BusinessLogic.FullyDownloadDocumentForms(_projectEntity, tickedForms, progressRange);
        }
    }
}
