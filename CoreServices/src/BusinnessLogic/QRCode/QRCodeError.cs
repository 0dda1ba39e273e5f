/*
 * Outcome of reading a QR code; Ok is the zero default, and the other members name failure
 * reasons.
 */
namespace CoreServices.BusinnessLogic.QRCode
{
    public enum QRCodeError
    {
        Ok,
        ParsingError,
        Empty,
        WrongProjectOrDocumentType
    }
}
