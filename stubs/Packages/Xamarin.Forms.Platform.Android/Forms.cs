// Stand-in for Xamarin.Forms' Android platform: Forms.Init puts a platform services object and the system
// resources in place, as the real platform does, so pages and controls work without a renderer.
// FormsApplicationActivity.LoadApplication makes the loaded application the one the host shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Activity activity, Bundle bundle)
        {
            Platform.Android.PlatformServices.MainThread = SynchronizationContext.Current;
            if (IsInitialized)
                return;
            Device.PlatformServices = new Platform.Android.PlatformServices();
            Device.Info = new Platform.Android.StandInDeviceInfo();
            // Always Phone here; Android picks the idiom from the device's configuration.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, Platform.Android.SystemResourcesProvider>();
            IsInitialized = true;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsApplicationActivity : Activity
    {
        public Application Application { get; private set; }

        protected void LoadApplication(Application application)
        {
            Application = application ?? throw new ArgumentNullException(nameof(application));
            Application.Current = application;
        }
    }

    public class FormsAppCompatActivity : FormsApplicationActivity
    {
    }

    class StandInDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// Fixed sizes here; the Android platform reads them from the display.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    public class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var dictionary = new ResourceDictionary();
            foreach (var name in new[] { "BodyStyle", "TitleStyle", "SubtitleStyle", "CaptionStyle", "ListItemTextStyle", "ListItemDetailTextStyle" })
                dictionary[name] = new Style(typeof(Label));
            return dictionary;
        }
    }

    public class PlatformServices : IPlatformServices
    {
        static readonly HttpClient Http = new HttpClient();

        /// <summary>
        /// The host's main thread, as it was when Forms.Init ran there.
        /// </summary>
        public static SynchronizationContext MainThread { get; set; }

        /// <summary>
        /// Always false here; the Android platform compares the current looper with the main one.
        /// </summary>
        public bool IsInvokeRequired => false;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Always Light here; Android derives it from the device's UI mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        /// <summary>
        /// Work for the main thread goes to the current synchronization context (the Device's), or runs
        /// at once where there is none.
        /// </summary>
        public void BeginInvokeOnMainThread(Action action)
        {
            if (MainThread == null)
                action();
            else
                MainThread.Post(_ => action(), null);
        }

        public Ticker CreateTicker() => new StandInTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            var bytes = MD5.HashData(Encoding.UTF8.GetBytes(input));
            return Convert.ToHexString(bytes).ToLowerInvariant();
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Large: return 22;
                case NamedSize.Header: return 24;
                case NamedSize.Title: return 20;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            return await Http.GetStreamAsync(uri, cancellationToken);
        }

        /// <summary>
        /// Throws here; on Android this returns the app's isolated storage.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        /// <summary>
        /// Does nothing here; on Android the URI is opened with an activity.
        /// </summary>
        public void OpenUriAction(Uri uri)
        {
        }

        public void QuitApplication()
        {
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // Sized from WidthRequest and HeightRequest, negatives becoming 0, instead of by a
            // native renderer as on Android.
            return new SizeRequest(new Size(view.WidthRequest < 0 ? 0 : view.WidthRequest, view.HeightRequest < 0 ? 0 : view.HeightRequest));
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var context = MainThread;
            Timer timer = null;
            timer = new Timer(_ =>
            {
                void Tick()
                {
                    if (!callback())
                        timer.Dispose();
                }
                if (context == null) Tick(); else context.Post(__ => Tick(), null);
            }, null, interval, interval);
        }
    }

    class StandInTicker : Ticker
    {
        Timer _timer;

        protected override void EnableTimer()
        {
            _timer = new Timer(_ => SendSignals(), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }
}
