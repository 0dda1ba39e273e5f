using System;
using CoreServices;
using Xamarin.Forms;

namespace Quality.Views
{
    /// <summary>
    /// The camera's QR code reader: the first code it reads is handed on, and the page closes.
    /// </summary>
    public class QRCodeScanPage : ContentPage, IQRCodeScanStrategy
    {
        private readonly IQRCodeScanStrategy _reader;

        public QRCodeScanPage(IQRCodeScanStrategy reader)
        {
            _reader = reader;
            Title = "QR code";
        }

        public event Action<string> OnScanResult;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _reader.OnScanResult += Read;
        }

        protected override void OnDisappearing()
        {
            _reader.OnScanResult -= Read;
            base.OnDisappearing();
        }

        private async void Read(string text)
        {
            _reader.OnScanResult -= Read;
            await Navigation.PopAsync();
            OnScanResult?.Invoke(text);
        }
    }
}
