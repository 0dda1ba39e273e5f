/*
 * Declares a helper that turns a chosen downloaded document and drawing into a PdfDrawingRecord,
 * then handles the pin and location for that record through a caller delegate. The record carries
 * the drawing's form, document, PDF and location between the two calls.
 */
using CoreServices;
using CoreServices.StorageService.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LocalServices.Interfaces
{
    public interface IPdfDocumentHelper
    {
        Task<PdfDrawingRecord> PrepareDrawingRecord(string currentDocumentFormId, DownloadedDocumentEntity selectedDocumentEntity, AttachementStruct selectedDrawing);
        Task HandlePdfPinAndLocation(PdfDrawingRecord selection, 
            Func<PinScreenshots, Dictionary<string, string>, uint, Task> HandlePdfPinDelegate,
            INavigationService navigationService, uint pagesToPop);
    }

    public class PdfDrawingRecord
    { 
        public DocumentFormEntity DrawingDocumentForm;
        public DownloadedDocumentEntity DrawingDoc;
        public AttachementStruct SelectedPdf;
        public Dictionary<string, string> Location;
    }
}
