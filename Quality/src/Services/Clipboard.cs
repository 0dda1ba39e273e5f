using System.Threading.Tasks;
using CoreServices.Interfaces;
using Xamarin.Forms;

namespace Quality.Services
{
    /// <summary>
    /// Xamarin.Forms has no clipboard: the text is kept here and sent through MessagingCenter
    /// (TextSetSignalName, sender object, argument the text) for the platform to take.
    /// </summary>
    public class Clipboard : IClipboard
    {
        public const string TextSetSignalName = "Quality.Clipboard.TextSet";

        public string Text { get; private set; }

        public Task SetTextAsync(string text)
        {
            Text = text;
            MessagingCenter.Send<object, string>(this, TextSetSignalName, text);
            return Task.CompletedTask;
        }
    }
}
