using System;
using VelvoNia.Xamarin;
using VelvoNia.Xamarin.Services;
using Xamarin.Forms;

namespace Quality.Services
{
    /// <summary>
    /// The app's theme values for the VelvoNia parts' resources.
    /// </summary>
    public class ResourceService : IResourceService
    {
        public object GetValue(TpColors color)
        {
            switch (color)
            {
                case TpColors.MainColor6:
                    return Color.FromHex("#1F4E79");
                default:
                    throw new ArgumentOutOfRangeException(nameof(color), color, null);
            }
        }

        public object GetValue(TpFontSizes fontSize)
        {
            switch (fontSize)
            {
                case TpFontSizes.sizenormal:
                    return Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                default:
                    throw new ArgumentOutOfRangeException(nameof(fontSize), fontSize, null);
            }
        }
    }
}
