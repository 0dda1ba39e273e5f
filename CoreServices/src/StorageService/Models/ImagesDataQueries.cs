/*
 * Declares enums for document check state, file class and picture field identification, each
 * numbered from zero in declaration order.
 */
namespace CoreServices.StorageService.Models
{
    public enum DocumentStatus
    {
        /// <summary>
        /// None is zero, so an unset DocumentStatus reads as None.
        /// </summary>
        None,
        CheckOk,
        CheckNoOk
    }

    public enum MimeClass
    {
        Image,
        PdfDocument,     
        Office,
        Unknown

    }

    public enum IdentificationEnum
    {
        TpPicUnidentified,
        TpPicLongitude,
        TpPicLatitude,
        TpPicAttachment,
        TpPicDate,
        TpPicTime,
        TpPicTitle,
        TpPicDescription
    }
}
