/*
 * Supplies the bio auth page's resource entries to the BaseResources base class, one new
 * ResourceDictionary per override, with each value looked up by key through the resource service.
 * The normal color set maps the auth button text color and the activity indicator color to the
 * same theme color, and the four device-size overrides all give the auth button the same normal
 * font size.
 */
using VelvoNia.Xamarin;
using VelvoNia.Xamarin.BaseViewModels;
using VelvoNia.Xamarin.Services;
using Xamarin.Forms;

namespace VelvoNia.BioAuthenticationPage
{
    public sealed class BioAuthResources : BaseResources
    {
        /// <summary>
        /// Hands the resource service to the base class; the overrides read values through the
        /// inherited _resourceService.
        /// </summary>
        public BioAuthResources(IResourceService resourceService) : base(resourceService)
        {
        }

        protected override ResourceDictionary GetNormalColors() => new ResourceDictionary()
        {
            {  "BioAuthPageAuthButtonTextColor", _resourceService.GetValue(TpColors.MainColor6) },
            {  "BioAuthPageActivityIndicatorColor", _resourceService.GetValue(TpColors.MainColor6) }
        };

        protected override ResourceDictionary GetDarkColors() => new ResourceDictionary()
        {
            { "BioAuthPageAuthButtonFontSize", _resourceService.GetValue(TpFontSizes.sizenormal) }
        };

        protected override ResourceDictionary GetAndroidPhoneSizes() => new ResourceDictionary()
        {
            { "BioAuthPageAuthButtonFontSize", _resourceService.GetValue(TpFontSizes.sizenormal) }
        };

        protected override ResourceDictionary GetIPhoneSizes() => new ResourceDictionary()
        {
            { "BioAuthPageAuthButtonFontSize", _resourceService.GetValue(TpFontSizes.sizenormal) }
        };

        protected override ResourceDictionary GetAndroidTabletSizes() => new ResourceDictionary()
        {
            { "BioAuthPageAuthButtonFontSize", _resourceService.GetValue(TpFontSizes.sizenormal) }
        };

        protected override ResourceDictionary GetIPadSizes() => new ResourceDictionary()
        {
            {"BioAuthPageAuthButtonFontSize", _resourceService.GetValue(TpFontSizes.sizenormal) }
        };
    }
}
