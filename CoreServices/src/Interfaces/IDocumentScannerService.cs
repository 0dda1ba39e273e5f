using CoreServices.Base;
using System.Threading.Tasks;

namespace CoreServices.Interfaces
{
    /// <summary>
    /// Check IsScannerSupported first; the result is the scanned file path.
    /// </summary>
    public interface IDocumentScannerService
    {
        bool IsScannerSupported();

        /// <summary> Method for scanning document
        /// <paramref name="viewModel"/>
        /// Parameter for recognizing current view
        /// </summary>
        Task<string> ScanDocument(BasePageViewModel viewModel = null);
    }
}
