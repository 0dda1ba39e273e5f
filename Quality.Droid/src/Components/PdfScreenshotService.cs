using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.Views;
using CoreServices;
using FFImageLoading;
using FFImageLoading.Forms.Platform;
using Java.IO;
using EvviRa.Configuration.Rendering;
using EvviRa.Document;
using EvviRa.Utils;

namespace Quality.Droid.Components
{
    /// <summary>
    /// Renders one PDF page to a PNG file; all calls share one lock, so only one document is open
    /// and rendered at a time.
    /// </summary>
    public class PdfScreenshotService : IPdfScreenshot {
        readonly object thisLock = new object();
        
        public void CreateScreenshot(string sourcePdfPath, string screenshotBitmapPath, int pdfPageNumber, int targetBitmapWidth, bool crop) {
            lock (thisLock) {
                var file = new Java.IO.File(sourcePdfPath);
                file.SetReadable(true);
                var androidURI = Android.Net.Uri.FromFile(file);

                var document = PdfDocumentLoader.OpenDocument(Android.App.Application.Context, androidURI);
                Size pageSize = document.GetPageSize(pdfPageNumber);
                // Covers the whole page in PDF coordinates, where y grows upward: top is the page
                // height and bottom is 0, so Height() comes out negative.
                RectF pdfCoordinates = new RectF(0, pageSize.Height, pageSize.Width, 0F);

                RenderPageRegionToBitmap(Android.App.Application.Context, document, pdfPageNumber, pageSize, pdfCoordinates, screenshotBitmapPath, targetBitmapWidth, crop);

                // Disposed only on the success path; if rendering throws, the document and file
                // are left to the finalizer.
                document.Dispose();
                file.Dispose();
            }
        }
        
        /// <summary>
        /// Render the selected region (use pdfcoordinates) to the image
        /// <para> Render the selected region (using pdf coordinates) to an image using the specified parameters.</para>
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="document">Document to capture image from</param>
        /// <param name="pageNumber">Page number to print</param>
        /// <param name="pageSize">Page size</param>
        /// <param name="partToRenderInPdfCoordinates">Region to capture image for. Note: The coordinates must be specified in PDF coordinate system</param>
        /// <param name="bitmapPath">Path to save the bitmap</param>
        /// <param name="targetBitmapWidth">targeted image width</param>
        /// <param name="cropToBox">Boolean for croping final image using the box</param>
        /// <returns>Path of the resulting file</returns>
        public static string RenderPageRegionToBitmap(Context context, IPdfDocument document, int pageNumber, Size pageSize, RectF partToRenderInPdfCoordinates, string bitmapPath,
            int targetBitmapWidth, bool cropToBox) {
            // Both ratios are 1 for a full-page region; a smaller region gives ratios above 1,
            // which enlarge the rendered page so the region fills the bitmap.
            float pdfCoordinatesWidthRatio = pageSize.Width / partToRenderInPdfCoordinates.Width();
            // The region height is negated because PDF rectangles have top above bottom, so
            // Height() is negative.
            float pdfCoordinatesHeightRatio = (pageSize.Height / (-partToRenderInPdfCoordinates.Height()));
            int width = targetBitmapWidth;
            // Keeps the region's aspect ratio, e.g. a 600x800 page at width 1200 gives height
            // 1600.
            int height = (int)(-partToRenderInPdfCoordinates.Height() * width / partToRenderInPdfCoordinates.Width());
            float widthScaled = width * pdfCoordinatesWidthRatio;
            float heightScaled = height * pdfCoordinatesHeightRatio;
            // Offsets are negative so the region's corner lands at the bitmap origin; both are 0
            // for a full-page region.
            float topScaled = (-1 * partToRenderInPdfCoordinates.Left * widthScaled) / pageSize.Width;
            float leftScaled = (-1 * (pageSize.Height - partToRenderInPdfCoordinates.Top) * heightScaled) / pageSize.Height;

            PageRenderConfiguration pageRenderConfiguration = new PageRenderConfiguration.Builder()
                .Region((int) topScaled, (int) leftScaled,
                    (int) widthScaled, (int) heightScaled).Build();
            // Set after Build so the region given to the builder is actually applied when
            // rendering.
            pageRenderConfiguration.RenderRegion = true;


            Bitmap bitmap = document?.RenderPageToBitmap(context, pageNumber, width, height, pageRenderConfiguration);


            try {
                if (cropToBox) {
                    // Takes the largest square from the top-left corner, e.g. 1200x1600 becomes
                    // 1200x1200.
                    int maxSquareSize = bitmap.Width > bitmap.Height ? bitmap.Height : bitmap.Width;
                    bitmap = Bitmap.CreateBitmap(bitmap, 0, 0, maxSquareSize, maxSquareSize);
                }
                
                if (bitmap != null) {
                    // Write the bitmap to the folder specified.
                    var result = SaveBitmap(bitmapPath, bitmap);
                    return result;
                }

                return null;
            }
            finally {
                // Disposes the cropped bitmap; when cropping made a new bitmap, the uncropped one
                // is not disposed here.
                bitmap.TryDispose();
                pageRenderConfiguration.TryDispose();
            }
        }

        /// <summary>
        /// Write the bitmap to the folder specified.
        /// </summary>
        /// <param name="bitmapPath">Path</param>
        /// <param name="bitmap">Bitmap to save</param>
        /// <returns>Path of the resulting file</returns>
        public static string SaveBitmap(string bitmapPath, Bitmap bitmap) {
            // FileMode.Create overwrites any existing file at the path.
            using (var os = new FileStream(bitmapPath, FileMode.Create)) {
                var result = bitmap.Compress(Bitmap.CompressFormat.Png, 100, os); // Not doing anything with this boolean currently.
                // Returns the path even when Compress reports failure.
                return bitmapPath;
            }
        }
    }
}
