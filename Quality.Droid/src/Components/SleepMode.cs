/*
 * Keeps the screen on, or lets it turn off again, by setting or clearing the keep-screen-on flag
 * on the main activity's window. That window is captured when the instance is created.
 */
using Android.App;
using Android.Views;
using CoreServices;

namespace Quality.Droid.Components
{
    // see https://forums.xamarin.com/discussion/135160/android-keep-screen-on
    public class SleepMode : ISleepMode
    {
        MainActivity _mainActivity;

        public SleepMode()
        {
            _mainActivity = MainActivity.Instance;
        }

        public void AcquireWakeLock()
        {

            // No system wake lock is taken; the flag holds only while this window is visible.
            _mainActivity.Window.SetFlags(
                WindowManagerFlags.KeepScreenOn, 
                WindowManagerFlags.KeepScreenOn
            );
        }

        public void ReleaseWakeLock()
        {
            _mainActivity.Window.ClearFlags(WindowManagerFlags.KeepScreenOn);
        }
    }
}
