/*
 * Builds a document from drawings, or adds a drawing to one, by handing the pin screenshots to a
 * caller-supplied async delegate along with a string-to-string map and a uint.
 * AddDrawingToDocument also starts from a pin and an initial filter.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CoreServices.Utils;

namespace CoreServices
{
    public interface IPdfDocumentService
    {
        Task CreateDocumentFromDrawings(string parentDocumentFormId, Func<PinScreenshots, Dictionary<string, string>, uint, Task> createDocumentDelegate);
        Task AddDrawingToDocument(string parentDocumentFormId, Pin currentPdfPin, IDictionary<string, List<string>> initialFilter, Func<PinScreenshots, Dictionary<string, string>, uint, Task> AddDrawingScreenshotDelegate);
    }
}
