using CoreServices;
using CoreServices.Base.Components.ToolBar;
using Xamarin.Forms;

namespace Quality.Services
{
    /// <summary>
    /// Font Awesome 5 families: an asset file with its font on Android, the font's name on iOS.
    /// </summary>
    public class FontService : IFontService
    {
        public string GetFontName(FontAwesomeStyle style)
        {
            var isIOS = Device.RuntimePlatform == Device.iOS;
            switch (style)
            {
                case FontAwesomeStyle.Brands:
                    return isIOS ? "FontAwesome5Brands-Regular" : "FontAwesome5Brands.otf#Regular";
                case FontAwesomeStyle.Regular:
                    return isIOS ? "FontAwesome5Free-Regular" : "FontAwesome5Regular.otf#Regular";
                case FontAwesomeStyle.Solid:
                    return isIOS ? "FontAwesome5Free-Solid" : "FontAwesome5Solid.otf#Regular";
                default:
                    return null;
            }
        }
    }
}
