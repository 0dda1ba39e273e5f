/*
 * Drawing action that hands the selection to an IPdfDocumentHelper in two steps. First it builds a
 * drawing record from the parent document form id, the chosen document and the chosen drawing.
 * Then it passes that record, together with the stored delegate, the navigation service and the
 * pages-to-pop count, to the helper's pin and location handling.
 */
using System;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.StorageService.Models;
using LocalServices.Interfaces;

namespace LocalServices.Strategies
{
    public class ProcessPdfSelectionStrategy : IDrawingActionStrategy
    {
        private Func<PinScreenshots, System.Collections.Generic.Dictionary<string, string>, uint, Task>
            _ProcessPdfDelegate;
        private IPdfDocumentHelper _DocumentHelper;
        string _parentDocumentFormId = null;

        public ProcessPdfSelectionStrategy(IPdfDocumentHelper documentHelper,
            string parentDocumentFormId,
            Func<PinScreenshots, System.Collections.Generic.Dictionary<string, string>, uint, Task> processPdfDelegate)
        {
            _parentDocumentFormId = parentDocumentFormId;
            _ProcessPdfDelegate = processPdfDelegate;
            _DocumentHelper = documentHelper;
        }

        public async Task ExecuteAsync(DownloadedDocumentEntity selectedDocumentEntity, AttachementStruct selectedDrawingPath, INavigationService navigationService,
            uint pagesToPop)
        {
            var selection = await _DocumentHelper.PrepareDrawingRecord(_parentDocumentFormId, selectedDocumentEntity, selectedDrawingPath);
            // Runs only after the record is ready, because the record is this step's input. An
            // exception while preparing it skips this step.
            await _DocumentHelper.HandlePdfPinAndLocation(selection, _ProcessPdfDelegate, navigationService, pagesToPop);
        }

    }
}
