/*
 * Outcome of an office-to-PDF conversion; Unsuccessful, not Successful, is the zero default.
 */
namespace CoreServices.OfficeConverterComponent
{
    public enum ConversionStatus
    {
        Unsuccessful,
        Successful,
        OpenFailed,
        ConversionFailed,
        SaveFailed,
        UnhandledFormat
    }
}
