/*
 * Converts Word, Excel or PowerPoint files to PDF and reports the status and the new file name.
 */
namespace CoreServices.OfficeConverterComponent
{
    public interface IOfficeConverter
    {
        IConversionResult WordToPdf(string filePath);

        IConversionResult ExcelToPdf(string filePath);

        IConversionResult PowerpointToPdf(string filePath);
    }
}
