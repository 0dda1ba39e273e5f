// A stand-in for the phone's PDF renderer: 009's PdfScreenshotService (a PDF page to PNG, here through
// PDFtoImage) and the part of 009's PdfViewerPageRenderer that holds the pin: the person names the pin's
// page and point with `pin <page> <x> <y>` (page 1 is the first; x, y in PDF points from the page's top
// left), and the screenshot of that page marks the point.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using CoreServices;
using CoreServices.Utils;
using PDFtoImage;
using Quality.Views;
using SkiaSharp;

namespace Quality.Host
{
    public class PdfScreenshot : IPdfScreenshot
    {
        public void CreateScreenshot(string sourcePdfPath, string screenshotBitmapPath, int pdfPageNumber, int targetBitmapWidth, bool cropToSquare)
        {
            var pdf = File.ReadAllBytes(sourcePdfPath);
            using (var page = Conversion.ToImage(pdf, pdfPageNumber, options: new RenderOptions(Width: targetBitmapWidth, WithAspectRatio: true)))
            {
                var pin = PdfRenderer.Pin;
                if (pin != null && pin.PageNumber == pdfPageNumber && pin.PdfLocalPath == sourcePdfPath)
                {
                    using (var canvas = new SKCanvas(page))
                    using (var paint = new SKPaint { Color = SKColors.Red, IsAntialias = true })
                    {
                        canvas.DrawCircle(pin.pdfCoordinateX / pin.pdfWidth * page.Width, (1 - pin.pdfCoordinateY / pin.pdfHeight) * page.Height, page.Width / 60f, paint);
                    }
                }
                var side = Math.Min(page.Width, page.Height);
                using (var image = SKImage.FromBitmap(page))
                using (var shown = cropToSquare ? image.Subset(SKRectI.Create(0, 0, side, side)) : image)
                using (var png = shown.Encode(SKEncodedImageFormat.Png, 100))
                using (var file = File.Create(screenshotBitmapPath))
                {
                    png.SaveTo(file);
                }
            }
        }
    }

    /// <summary>What the renderer does for a shown PdfViewerPage: loads the drawing, and drops, puts, moves and locks its pin.</summary>
    public static class PdfRenderer
    {
        private static PdfViewerPage _page;

        /// <summary>The pin the renderer shows, in PDF units (origin bottom left, page index from 0).</summary>
        public static Pin Pin { get; private set; }

        public static void AddTo(Phone phone)
        {
            phone.App.PageAppearing += (_, page) =>
            {
                if (page is PdfViewerPage viewer && viewer != _page)
                {
                    Attach(viewer);
                }
            };
            phone.Commands["pin"] = argument => MovePin(phone, argument);
        }

        private static void Attach(PdfViewerPage page)
        {
            _page = page;
            Pin = null;
            if (!File.Exists(page.PdfFilePath))
            {
                page.PathFailed();
                return;
            }
            page.DropPinDelegate = () => Pin = PinAt(page, 0, null, null);
            page.PutInitialPinDelegate = initial => Pin = PinAt(page, initial.PageNumber, initial.normalisedX, initial.normalisedY);
            page.LockPinDelegate = () => Pin;
            page.OnDocumentLoaded();
        }

        private static string MovePin(Phone phone, string argument)
        {
            var parts = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (!(Screen.Shown(phone.App).LastOrDefault() is PdfViewerPage page) || page != _page)
                return "no drawing is open";
            if (parts.Length != 3 || !int.TryParse(parts[0], out var number)
                || !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var x)
                || !float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var y))
                return "pin <page> <x> <y>";
            var pageCount = Conversion.GetPageCount(File.ReadAllBytes(page.PdfFilePath));
            if (number < 1 || number > pageCount)
                return "the drawing has pages 1 to " + pageCount;
            var pin = PinAt(page, number - 1, null, null);
            pin.pdfCoordinateX = x;
            pin.pdfCoordinateY = pin.pdfHeight - y;
            Pin = pin;
            return "(pin on page " + number + " at " + x + ", " + y + " of " + pin.pdfWidth + " x " + pin.pdfHeight + ")";
        }

        /// <summary>A pin on the page, at the given fractions of its width and height from the top left, else in its middle.</summary>
        private static Pin PinAt(PdfViewerPage page, int pageNumber, float? fromLeft, float? fromTop)
        {
            var size = Conversion.GetPageSize(File.ReadAllBytes(page.PdfFilePath), pageNumber);
            return new Pin
            {
                PageNumber = pageNumber,
                pdfWidth = size.Width,
                pdfHeight = size.Height,
                pdfCoordinateX = (fromLeft ?? 0.5f) * size.Width,
                pdfCoordinateY = (1 - (fromTop ?? 0.5f)) * size.Height,
            };
        }
    }
}
