/*
 * Four PDF viewer modes; Preview is zero and thus the default.
 */
namespace CoreServices.Utils
{
    public enum PdfViewerMode
    {
        Preview,
        PinManagement,
        EditDocument,
        Crop,
    }
}
