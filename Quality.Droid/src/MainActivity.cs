/*
 * Boots the Android side of the Forms app and passes platform events to shared code. OnCreate
 * initializes the UI and plugin libraries, loads App, and sets shared static values on App (OS
 * version, density scale, status bar height). The two intent filters accept callback URIs on
 * either host. Because LaunchMode is SingleTask, those intents reach the running instance through
 * OnNewIntent, which hands the URI to ActivityMediator. Touch events keep App.EPointerCount
 * current, and permission results are passed to Essentials and ZXing before the base handler runs.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Auth0.OidcClient;
using Plugin.Fingerprint;
using VelvoNia.Common;
using VelvoNia.Xamarin.Android;
using VelvoNia.Xamarin.StartPage;
using Xamarin.Essentials;
using Xamarin.Android.Net;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using App = Quality.App;

namespace Quality.Droid
{
    [Activity(
        Icon = "@drawable/icon_quality",
        Theme = "@style/MyTheme",
        LaunchMode = LaunchMode.SingleTask,
        ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation,
        ScreenOrientation = ScreenOrientation.Portrait
    )]
    [IntentFilter(new[] { Android.Content.Intent.ActionView },
        Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
        DataScheme = "com.example.quality", DataHost = "id.vendor.example",
        DataPathPrefix = "/android/com.example.quality/callback")]
    [IntentFilter(new[] { Android.Content.Intent.ActionView },
        Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
        DataScheme = "com.example.quality", DataHost = "id-intern.vendor.example",
        DataPathPrefix = "/android/com.example.quality/callback")]
    public class MainActivity : FormsAppCompatActivity
    {
        // Assigned in OnCreate, so it refers to the most recently created instance.
        public static MainActivity Instance;

        protected override void OnCreate(Bundle bundle)
        {
            // The package list must be loaded through EnsureAssembliesAreLoaded before Forms and
            // App are created further down.
            var packages = new List<IPackage> { new StartPagePackage() };

            App.EnsureAssembliesAreLoaded(packages);
            Instance = this;

            // Set before base.OnCreate so the AppCompat base uses these layouts when it builds its
            // chrome.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            // If base.OnCreate throws, the error is only written to the console and startup
            // continues.
            try
            {
                base.OnCreate(bundle);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message + ex.StackTrace);
            }

            CarouselView.FormsPlugin.Android.CarouselViewRenderer.Init();
            FFImageLoading.Forms.Platform.CachedImageRenderer.Init(true);
            // The fast-renderer flag is applied only on API 24 and above, and it must be set
            // before Forms.Init for Forms to honour it.
            if ((int)Build.VERSION.SdkInt >= 24)
                Forms.SetFlags(new string[1] { "FastRenderers_Experimental" });
            Forms.Init(this, bundle);
            ZXing.Net.Mobile.Forms.Android.Platform.Init();
            MR.Gestures.Android.Settings.LicenseKey = "YOUR_MRGESTURES_LICENSE_KEY";
            Quality.Interfaces.CrossplatformDependencies.CrossHttpClientHandler = new AndroidClientHandler();
            App.OSVersion = Build.VERSION.Release;

            LoadApplication(new App());
            Microsoft.AppCenter.AppCenter.Start("YOUR_APPCENTER_APP_SECRET",
                typeof(Microsoft.AppCenter.Analytics.Analytics), typeof(Microsoft.AppCenter.Crashes.Crashes));

            // DensityScale must be assigned before getStatusBarHeight runs, because that method
            // divides by it.
            App.DensityScale = Resources.DisplayMetrics.Density;
            App.StatusBarHeight = getStatusBarHeight();
            Xamarin.Essentials.Platform.Init(this, bundle);
            TpXamarin.Init(this);

            CrossFingerprint.SetCurrentActivityResolver(() => { return this; });
        }

        // Looks up the platform status_bar_height dimension and converts it from pixels to
        // density-independent units, for example 72 px / 3.0 = 24. If the resource is not found,
        // it returns 0.
        public int getStatusBarHeight()
        {
            float result = 0;
            int resourceId = Resources.GetIdentifier("status_bar_height", "dimen", "android");
            if (resourceId > 0) result = Resources.GetDimensionPixelSize(resourceId);
            return (int)(result / App.DensityScale);
        }

        private void UnregisterManagers()
        {
        }

        protected override void OnPause()
        {
            base.OnPause();
            UnregisterManagers();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            UnregisterManagers();
        }

        // When App.MultitouchEnbled is false and two or more fingers are down, the count is
        // recorded and false is returned without calling base. Otherwise the count is recorded and
        // the event is passed on normally.
        public override bool OnTouchEvent(MotionEvent e)
        {
            if (!App.MultitouchEnbled && e.PointerCount > 1)
            {
                App.EPointerCount = e.PointerCount;
                return false;
            }

            App.EPointerCount = e.PointerCount;
            return base.OnTouchEvent(e);
        }

        // Each library checks the results for its own request codes, and the base handler runs
        // last.
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions,
            [GeneratedEnum] Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            ZXing.Net.Mobile.Android.PermissionsHandler.OnRequestPermissionsResult(requestCode, permissions,
                grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        // The full callback URI string is forwarded to whatever is listening on ActivityMediator.
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            ActivityMediator.Instance.Send(intent.DataString);
        }
    }
}
