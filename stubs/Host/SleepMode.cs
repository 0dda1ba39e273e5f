// A stand-in for the phone's keep-the-screen-on switch: there is no screen to keep on, so it only
// records whether the app asked for it, and says so.
using CoreServices;

namespace Quality.Host
{
    public class SleepMode : ISleepMode
    {
        public bool ScreenKeptOn { get; private set; }

        public void AcquireWakeLock() => Set(true);

        public void ReleaseWakeLock() => Set(false);

        private void Set(bool on)
        {
            if (ScreenKeptOn != on)
                Phone.Current?.Note(on ? "(the screen stays on)" : "(the screen may turn off)");
            ScreenKeptOn = on;
        }
    }
}
