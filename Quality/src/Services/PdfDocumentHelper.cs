using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.StorageService.Models;
using CoreServices.Utils;
using LocalServices.Interfaces;

namespace Quality.Services
{
    /// <summary>
    /// A drawing picked for a document: the record of its form, document, PDF and location, then the
    /// viewer, where the pin the user chooses comes back (PinsChosenMessage) and goes with the
    /// drawing's location to the delegate that makes or fills the document.
    /// </summary>
    public class PdfDocumentHelper : IPdfDocumentHelper
    {
        public const string PinsChosenMessage = "PdfPinsChosen";

        private readonly Pin _initialPin;

        /// <param name="initialPin">The pin of the document being filled: shown again when its drawing is picked.</param>
        public PdfDocumentHelper(Pin initialPin = null)
        {
            _initialPin = initialPin;
        }

        /// <summary>The location is the drawing's value of each location field that the current form has too.</summary>
        public async Task<PdfDrawingRecord> PrepareDrawingRecord(string currentDocumentFormId, DownloadedDocumentEntity selectedDocumentEntity, AttachementStruct selectedDrawing)
        {
            var businessLogic = IoC.BusinessLogic;
            var drawingForm = selectedDocumentEntity.DocumentFormEntity
                ?? (await businessLogic.GetCurrentProjectWithChildrenAsync()).DocumentFormEntityList.First(form => form.IsDrawingForm());
            var currentForm = await businessLogic.GetDocumentFormWithChildren(currentDocumentFormId);
            var drawingFields = await businessLogic.GetFieldsForDocumentForm(drawingForm);
            var location = drawingFields
                .Where(field => drawingForm.LocationProperties.Contains(field.Identification) && currentForm.LocationProperties.Contains(field.Identification))
                .ToDictionary(field => field.Identification, field => selectedDocumentEntity.FieldValues[field.SequenceNumber]);
            return new PdfDrawingRecord { DrawingDocumentForm = drawingForm, DrawingDoc = selectedDocumentEntity, SelectedPdf = selectedDrawing, Location = location };
        }

        public async Task HandlePdfPinAndLocation(PdfDrawingRecord selection, Func<PinScreenshots, Dictionary<string, string>, uint, Task> HandlePdfPinDelegate,
            INavigationService navigationService, uint pagesToPop)
        {
            var messageService = IoC.MessageService;
            messageService.Unsubscribe<PinScreenshots>(PinsChosenMessage);
            messageService.Subscribe<PinScreenshots>(PinsChosenMessage, async pins =>
            {
                messageService.Unsubscribe<PinScreenshots>(PinsChosenMessage);
                foreach (var (_, pin) in pins.Items)
                {
                    pin.PdfGlobalIdentificator = selection.DrawingDoc.GlobalID;
                }
                await HandlePdfPinDelegate(pins, selection.Location, pagesToPop);
            });
            var initialPin = _initialPin?.PdfGlobalIdentificator == selection.DrawingDoc.GlobalID ? _initialPin : null;
            await navigationService.GoToPdfViewerPageAsync(selection.SelectedPdf.Path, PdfViewerMode.PinManagement, initialPin);
        }
    }
}
