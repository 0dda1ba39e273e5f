/*
 * Renders one page of a PDF to a bitmap file at a target width, optionally cropped to a square.
 */
namespace CoreServices
{
    public interface IPdfScreenshot
    {
        void CreateScreenshot(string sourcePdfPath, string screenshotBitmapPath, int pdfPageNumber, int targetBitmapWidth, bool cropToSquare);
    }
}
