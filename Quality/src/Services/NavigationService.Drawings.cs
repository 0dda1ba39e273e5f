using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.Controllers;
using CoreServices.Utils;
using LocalServices.VMs.Pages;
using Quality.Views;

namespace Quality.Services
{
    public partial class NavigationService
    {
        /// <summary>
        /// The page is shown only when its first load leaves the user there: a single drawing opens
        /// directly, and no drawing ends with the alert (DrawingAlreadySelected).
        /// </summary>
        public async Task GoToDrawingFilterPage(string drawingID, IDrawingActionStrategy drawingActionStrategy, IDrawingBackActionStrategy drawingBackActionStrategy, IDictionary<string, List<string>> filter)
        {
            var viewModel = new DrawingFilterPageViewModel(drawingID, drawingActionStrategy, drawingBackActionStrategy, filter, Pack);
            await viewModel.Initialization;
            if (!viewModel.DrawingAlreadySelected)
            {
                await Push(viewModel);
            }
        }

        /// <summary>
        /// A pin chosen in the preview starts a document of the current form at the drawing's
        /// location; in the other modes it goes back to the PdfDocumentHelper that opened the viewer.
        /// </summary>
        public Task GoToPdfViewerPageAsync(string pdfFileName, PdfViewerMode pdfViewerMode, Pin initialPin = null)
        {
            HideMasterDetailPage();
            return Navigation.PushAsync(new PdfViewerPage(pdfFileName, pdfViewerMode, initialPin, pins => PinsChosenAsync(pdfFileName, pdfViewerMode, pins)));
        }

        private static async Task PinsChosenAsync(string pdfFileName, PdfViewerMode pdfViewerMode, PinScreenshots pins)
        {
            if (pdfViewerMode != PdfViewerMode.Preview)
            {
                Pack.MessageService.Send(PdfDocumentHelper.PinsChosenMessage, pins);
                return;
            }
            var form = await Pack.BusinessLogic.GetCurrentDocumentFormWithChildrenAsync();
            var project = await Pack.BusinessLogic.GetCurrentProjectWithChildrenAsync();
            var drawings = await Pack.BusinessLogic.GetDownloadedDocuments(project.DocumentFormEntityList.First(drawingForm => drawingForm.IsDrawingForm()));
            var (drawing, pdf) = drawings.SelectMany(document => document.ReallyAllAttachmentStructs().Select(attachment => (document, attachment)))
                .First(drawingPdf => drawingPdf.attachment.Path == pdfFileName);
            var record = await new PdfDocumentHelper().PrepareDrawingRecord(form.GlobalID, drawing, pdf);
            pins.Items.ForEach(item => item.SelectedPin.PdfGlobalIdentificator = drawing.GlobalID);
            await new DocumentsController(form.GlobalID, Pack.AlertService).CreateNewDocumentAsync(pins, record.Location);
        }
    }
}
