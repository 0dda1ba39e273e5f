/*
 * Shows messages to the user on Android: long snackbars attached to the current activity's root
 * content view, and long toasts on the main activity. One snackbar variant has a white action that
 * opens this app's system settings page.
 */
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Plugin.CurrentActivity;
using Quality.Interfaces;
using Xamarin.Essentials;

namespace Quality.Droid.Components
{
    public class Notifications:INotification
    {
        public void ShowSnackbar(string message)
        {
            var context = CrossCurrentActivity.Current.Activity;
            // The system content view is the activity's root layout, so a snackbar can attach to
            // any screen without knowing its layout.
            View contentView = context.FindViewById(Android.Resource.Id.Content);
            Google.Android.Material.Snackbar.Snackbar.Make(contentView, message, Google.Android.Material.Snackbar.Snackbar.LengthLong).Show();
        }

        public void ShowSnackbarWithSettings(string message, string settingsText)
        {
            var context = CrossCurrentActivity.Current.Activity;
            View contentView = context.FindViewById(Android.Resource.Id.Content);
            Google.Android.Material.Snackbar.Snackbar.Make(contentView, message, Google.Android.Material.Snackbar.Snackbar.LengthLong)
                .SetActionTextColor((int)Color.White)
                .SetAction(settingsText, obj => OpenAppSettings()).Show();
        }

        public void ShowToast(string message)
        {
            Toast.MakeText(MainActivity.Instance, message, ToastLength.Long).Show();
        }

        public void OpenAppSettings()
        {
            // Xamarin.Essentials opens the system settings screen for this app.
            AppInfo.ShowSettingsUI();
        }
    }
}
