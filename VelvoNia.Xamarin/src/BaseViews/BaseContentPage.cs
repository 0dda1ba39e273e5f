using System;
using System.Linq;
using VelvoNia.Xamarin.BaseViewModels;
using Xamarin.Forms;

namespace VelvoNia.Xamarin.BaseViews
{
    /// <summary>
    /// Page of the framework: checks its resources before the derived page loads its XAML, and lets
    /// its view model handle the hardware back button.
    /// </summary>
    public class BaseContentPage : ContentPage
    {
        public BaseContentPage(IBasePageServices services)
        {
            AreResourcesAreLoaded();
        }

        /// <summary>
        /// Runs before the derived page's InitializeComponent; a page whose XAML looks up static
        /// resources checks here that their BaseResources are registered.
        /// </summary>
        protected virtual void AreResourcesAreLoaded()
        {
        }

        protected void ThrowIfResourceIsNotRegistered(Type resourceType)
        {
            var resources = Application.Current?.Resources;
            if (resources == null || !resources.MergedDictionaries.Any(resourceType.IsInstanceOfType))
            {
                throw new InvalidOperationException($"{resourceType.Name} is not registered in the application's resources.");
            }
        }

        protected override bool OnBackButtonPressed()
        {
            return BindingContext is BasePageViewModel viewModel && viewModel.OnBackButtonPressed() || base.OnBackButtonPressed();
        }
    }
}
