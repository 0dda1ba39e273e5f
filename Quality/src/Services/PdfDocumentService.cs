using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.Utils;
using LocalServices.Strategies;

namespace Quality.Services
{
    /// <summary>
    /// Documents from drawings: the drawings of the current project open in the drawing filter, and
    /// the drawing picked there goes through PdfDocumentHelper to the pin and the delegate.
    /// </summary>
    public class PdfDocumentService : IPdfDocumentService
    {
        public Task CreateDocumentFromDrawings(string parentDocumentFormId, Func<PinScreenshots, Dictionary<string, string>, uint, Task> createDocumentDelegate)
        {
            return AddDrawingToDocument(parentDocumentFormId, null, null, createDocumentDelegate);
        }

        /// <summary>
        /// The filter starts at the document's location (the chosen codes of each location field, by its identification),
        /// put on the drawing form's location field of the same identification; its drawing opens with its pin.
        /// </summary>
        public async Task AddDrawingToDocument(string parentDocumentFormId, Pin currentPdfPin, IDictionary<string, List<string>> initialFilter,
            Func<PinScreenshots, Dictionary<string, string>, uint, Task> AddDrawingScreenshotDelegate)
        {
            var project = await IoC.BusinessLogic.GetCurrentProjectWithChildrenAsync();
            var drawingForm = await IoC.BusinessLogic.GetDocumentFormWithChildren(project.DocumentFormEntityList.First(form => form.IsDrawingForm()).GlobalID);
            var filter = initialFilter == null ? null : drawingForm.FieldTypeEntityList
                .Where(field => drawingForm.LocationProperties.Contains(field.Identification) && initialFilter.ContainsKey(field.Identification))
                .ToDictionary(field => field.GlobalID, field => initialFilter[field.Identification]);
            var strategy = new ProcessPdfSelectionStrategy(new PdfDocumentHelper(currentPdfPin), parentDocumentFormId, AddDrawingScreenshotDelegate);
            await IoC.NavigationService.GoToDrawingFilterPage(drawingForm.GlobalID, strategy, new GoBackDrawingStrategy(), filter);
        }
    }
}
