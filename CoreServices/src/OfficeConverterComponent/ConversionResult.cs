/*
 * Holds a conversion's outcome and output path; UnhandledFormat returns a result with only that
 * status set and no file name.
 */
namespace CoreServices.OfficeConverterComponent
{
    public sealed class ConversionResult : IConversionResult
    {
        public ConversionStatus Status { get; set; }

        public string NewFileName { get; set; }

        public static ConversionResult UnhandledFormat()
        {
            return new ConversionResult
            {
                Status = ConversionStatus.UnhandledFormat
            };
        }
    }
}
