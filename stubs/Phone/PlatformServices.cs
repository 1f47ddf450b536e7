// Stands in for the Android head's Xamarin.Forms platform services (Forms.Init): runtime platform, the UI
// thread, timers, named sizes, OpenUri (printed), hashes, assemblies, the animation ticker, the device
// info and the system resources.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    /// <summary>
    /// Answers Xamarin.Forms' platform queries for the host: work, timer callbacks and the 16 ms
    /// animation ticker all run on the one UI thread, and the image store sits beside the database
    /// in PhoneDatabase.Folder.
    /// </summary>
    public class PhonePlatformServices : IPlatformServices
    {
        readonly UiThread ui;
        static readonly HttpClient streamClient = new HttpClient();

        public PhonePlatformServices(UiThread ui) => this.ui = ui;

        public event Action<Uri> UriOpened;

        public bool IsInvokeRequired => !ui.IsCurrent;

        /// <summary>
        /// The theme is always Light, where Android reports the system's light or dark setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform =>
            string.Equals(Environment.GetEnvironmentVariable("PHONE_PLATFORM"), "iOS", StringComparison.OrdinalIgnoreCase)
                ? Device.iOS
                : Device.Android;

        public void BeginInvokeOnMainThread(Action action) => ui.Post(action);

        public Ticker CreateTicker() => new PhoneTicker(ui);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                var sb = new StringBuilder();
                foreach (var b in md5.ComputeHash(Encoding.UTF8.GetBytes(input)))
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        /// <summary>
        /// Every name gives Color.Default, where Android resolves platform color names.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await streamClient.GetAsync(uri, cancellationToken).ConfigureAwait(false);
            return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync().ConfigureAwait(false) : null;
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new PhoneStorage(Path.Combine(PhoneDatabase.Folder, "store"));

        public void OpenUriAction(Uri uri)
        {
            UriOpened?.Invoke(uri);
        }

        // Running timers, kept referenced so that the collector leaves them alone.
        static readonly ConcurrentDictionary<Timer, bool> timers = new ConcurrentDictionary<Timer, bool>();

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => ui.Post(() =>
            {
                if (callback())
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else if (timers.TryRemove(timer, out bool _))
                    timer.Dispose();
            }), null, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
            timers[timer] = true;
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication()
        {
        }

        /// <summary>
        /// Every native view measures zero by zero here, where Android measures the real view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(0, 0));
    }

    class PhoneTicker : Ticker
    {
        readonly UiThread ui;
        Timer timer;

        public PhoneTicker(UiThread ui) => this.ui = ui;

        protected override void EnableTimer()
        {
            timer = new Timer(_ => ui.Post(() => SendSignals()), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    // The app's private storage (image cache of UriImageSource), a folder beside the database.
    class PhoneStorage : IIsolatedStorageFile
    {
        readonly string root;

        public PhoneStorage(string root) => this.root = root;

        string Full(string path) => Path.Combine(root, path);

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) =>
            Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
            OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
            return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }

    class PhoneDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    class PhoneSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
