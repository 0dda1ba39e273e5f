// A stand-in for the phone's document scanner: the pictures the person names on the console
// (`scan <path> [<path> ...]`) are the scanned pages; as the scanner does, it makes an A4 PDF of
// them in the app's storage folder. A PDF named alone is taken as it is.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CoreServices;
using CoreServices.Base;
using CoreServices.Interfaces;
using SkiaSharp;

namespace Quality.Host
{
    public class DocumentScannerService : IDocumentScannerService
    {
        private TaskCompletionSource<string> _open;

        public DocumentScannerService()
        {
            if (Phone.Current != null)
                Phone.Current.Commands["scan"] = Scan;
        }

        public bool IsScannerSupported() => true;

        /// <summary>An empty path when the scan is cancelled.</summary>
        public Task<string> ScanDocument(BasePageViewModel viewModel = null)
        {
            _open = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            if (Phone.Current != null)
            {
                Phone.Current.Note("(the scanner is open: scan <path> [<path> ...] scans those pictures as pages, scan alone cancels)");
                Phone.Current.WaitsForUser = true;
            }
            return _open.Task;
        }

        private string Scan(string argument)
        {
            if (_open == null)
                return "the scanner is not open";
            var pages = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var missing = pages.FirstOrDefault(page => !File.Exists(page));
            if (missing != null)
                return "no picture at " + missing;
            var pdf = pages.Length == 0 ? string.Empty : FileStorageService.AbsolutePath($"scanned_document_{Guid.NewGuid()}.pdf");
            if (pages.Length == 1 && pages[0].EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
                FileStorageService.CopyFile(pages[0], pdf);
            else if (pages.Length > 0)
            {
                var images = pages.Select(SKImage.FromEncodedData).ToList();
                try
                {
                    if (images.Contains(null))
                        return "not a picture: " + pages[images.IndexOf(null)];
                    WritePdf(images, pdf);
                }
                finally
                {
                    images.ForEach(image => image?.Dispose());
                }
            }
            var open = _open;
            _open = null;
            Phone.Current.WaitsForUser = false;
            open.SetResult(pdf);
            return pdf.Length == 0 ? "(the scanner was closed)" : "(scanned " + pages.Length + " page(s) into " + Path.GetFileName(pdf) + ")";
        }

        private static void WritePdf(List<SKImage> images, string pdf)
        {
            const float width = 595, height = 842, margin = 20;
            using (var stream = File.Create(pdf))
            using (var document = SKDocument.CreatePdf(stream))
            {
                foreach (var image in images)
                {
                    var scale = Math.Min((width - 2 * margin) / image.Width, (height - 2 * margin) / image.Height);
                    var canvas = document.BeginPage(width, height);
                    canvas.DrawImage(image, SKRect.Create(margin, margin, image.Width * scale, image.Height * scale), new SKSamplingOptions(SKFilterMode.Linear));
                    document.EndPage();
                }
                document.Close();
            }
        }
    }
}
