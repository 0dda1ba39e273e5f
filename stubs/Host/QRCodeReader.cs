// A stand-in for the phone's QR code reader (its camera): the text the person gives on the console
// (`qr <text>`, lines split by ';' as the code's lines) is the code read.
using System;
using CoreServices;

namespace Quality.Host
{
    public class QRCodeReader : IQRCodeScanStrategy
    {
        public QRCodeReader()
        {
            if (Phone.Current != null)
                Phone.Current.Commands["qr"] = Read;
        }

        public event Action<string> OnScanResult;

        private string Read(string text)
        {
            if (OnScanResult == null)
                return "the QR code reader is not open";
            OnScanResult(text);
            return "(QR code read)";
        }
    }
}
