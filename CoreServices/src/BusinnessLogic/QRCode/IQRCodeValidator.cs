/*
 * Checks the lines read from a QR code and returns only a bool, not a QRCodeError.
 */
using CoreServices.BusinnessLogic.QRCode;
using CoreServices.StorageService.Models;
using System.Collections.Generic;

namespace CoreServices.BusinnessLogic.QRCode
{
    public interface IQRCodeValidator
    {
        bool Validate(IEnumerable<string> QRCodeLines);
    }
}
