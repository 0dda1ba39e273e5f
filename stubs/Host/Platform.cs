// A stand-in for the phone's Xamarin.Forms platform: the services a platform head (MainActivity,
// FormsAppCompatActivity) supplies to Xamarin.Forms, here on a console with one UI thread.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Quality.Host
{
    /// <summary>What Device.PlatformServices answers on the phone, run on the host's UI thread.</summary>
    public class PlatformServices : IPlatformServices
    {
        private static readonly HttpClient _http = new HttpClient();
        private readonly UiThread _ui;
        private readonly TextWriter _log;

        public PlatformServices(UiThread ui, TextWriter log)
        {
            _ui = ui;
            _log = log;
        }

        public bool IsInvokeRequired => !_ui.IsCurrent;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public bool QuitRequested { get; private set; }

        public void BeginInvokeOnMainThread(Action action) => _ui.Post(action);

        public Ticker CreateTicker() => new UiTicker(_ui);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        public string GetMD5Hash(string input) => GetHash(input);

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 14, NamedSize.Medium => 17, NamedSize.Large => 22,
            NamedSize.Header => 96, NamedSize.Title => 24, NamedSize.Caption => 12, _ => 16,
        };

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => _http.GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("no isolated storage on the host");

        public void OpenUriAction(Uri uri) => _log?.WriteLine("(opened in the browser: " + uri + ")");

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => _ui.Post(() =>
            {
                if (callback())
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else
                    timer.Dispose();
            }), null, interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication() => QuitRequested = true;

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));
    }

    /// <summary>The animation clock: about 60 signals a second on the UI thread while animations run.</summary>
    public class UiTicker : Ticker
    {
        private readonly UiThread _ui;
        private Timer _timer;

        public UiTicker(UiThread ui)
        {
            _ui = ui;
        }

        protected override void EnableTimer() => _timer = new Timer(_ => _ui.Post(() => SendSignals(), quiet: true), null, 16, 16);

        protected override void DisableTimer() => _timer?.Dispose();
    }

    /// <summary>The system styles a platform registers; the host has none beyond Xamarin.Forms' own.</summary>
    public class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>A portrait phone screen of 360 x 640 at density 3.</summary>
    public class PhoneInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }
}
