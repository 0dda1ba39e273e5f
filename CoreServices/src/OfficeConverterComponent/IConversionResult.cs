/*
 * Conversion status plus the name of the file the conversion produced.
 */
namespace CoreServices.OfficeConverterComponent
{
    public interface IConversionResult
    {
        ConversionStatus Status { get; set; }

        string NewFileName { get; set; }
    }
}
