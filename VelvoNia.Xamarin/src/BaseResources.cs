using VelvoNia.Xamarin.Services;
using Xamarin.Forms;

namespace VelvoNia.Xamarin
{
    /// <summary>
    /// A part's resources, merged into the application's resources: the normal colours (with the dark
    /// ones over them in the dark theme) and the sizes of the device type it runs on.
    /// </summary>
    public abstract class BaseResources : ResourceDictionary
    {
        protected readonly IResourceService _resourceService;

        protected BaseResources(IResourceService resourceService)
        {
            _resourceService = resourceService;

            MergedDictionaries.Add(GetNormalColors());
            if (Application.Current?.RequestedTheme == OSAppTheme.Dark)
            {
                MergedDictionaries.Add(GetDarkColors());
            }

            var isIOS = Device.RuntimePlatform == Device.iOS;
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                MergedDictionaries.Add(isIOS ? GetIPadSizes() : GetAndroidTabletSizes());
            }
            else
            {
                MergedDictionaries.Add(isIOS ? GetIPhoneSizes() : GetAndroidPhoneSizes());
            }
        }

        protected abstract ResourceDictionary GetNormalColors();
        protected abstract ResourceDictionary GetDarkColors();
        protected abstract ResourceDictionary GetAndroidPhoneSizes();
        protected abstract ResourceDictionary GetIPhoneSizes();
        protected abstract ResourceDictionary GetAndroidTabletSizes();
        protected abstract ResourceDictionary GetIPadSizes();
    }
}
