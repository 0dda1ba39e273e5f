/*
 * Carries QR decoding output: string keys mapped to sequences of strings, plus an error value.
 */
using System.Collections.Generic;

namespace CoreServices.BusinnessLogic.QRCode
{
    public class QRCodeResult
    {
        public Dictionary<string, IEnumerable<string>> Data;

        public QRCodeError Error;
    }
}
