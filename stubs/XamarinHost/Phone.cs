// Stand-in for the phone that hosts the Xamarin.Forms app: Device.PlatformServices with a UI-thread queue, timers,
// named sizes and OpenUri (recorded and printed), the DependencyService entries Application needs, Application.Properties
// kept in a file between runs, the user's taps, and the layout of the app's page at the screen's size. It renders nothing.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    public static class Phone
    {
        private static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private static int uiThread;
        private static Page shown;

        public static readonly List<Uri> OpenedUris = new List<Uri>();
        public static string PropertiesFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BRIVINIX", "Properties.json");

        /// <summary>Makes the calling thread the UI thread and installs the platform.</summary>
        public static void Start()
        {
            uiThread = Thread.CurrentThread.ManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(new QueueContext());
            Device.PlatformServices = new Services();
            Device.Info = new ScreenInfo();
            DependencyService.Register<ISystemResourcesProvider, Resources>();
            DependencyService.Register<IDeserializer, PropertiesStore>();
        }

        /// <summary>Runs the UI queue on the calling thread until the condition holds or the time is up.</summary>
        public static bool Run(Func<bool> until, TimeSpan max)
        {
            var reloj = Stopwatch.StartNew();
            while (!until())
            {
                LayOut();
                TimeSpan resto = max - reloj.Elapsed;
                if (resto <= TimeSpan.Zero) return false;
                Action accion;
                if (queue.TryTake(out accion, resto < TimeSpan.FromMilliseconds(50) ? resto : TimeSpan.FromMilliseconds(50))) accion();
            }
            return true;
        }

        public static void Run(TimeSpan time) { Run(() => false, time); }

        /// <summary>Lays out the app's page at the screen's size, as the renderers do: each element that comes to it is
        /// made ready (IsPlatformEnabled), and Xamarin.Forms lays it out again as it changes.</summary>
        private static void LayOut()
        {
            Page page = Application.Current?.MainPage;
            if (page == null || page == shown) return;
            shown = page;
            page.DescendantAdded += (s, e) => Ready(e.Element);
            Ready(page);
            page.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
        }

        private static void Ready(Element element)
        {
            foreach (var visual in new[] { element }.Concat(element.Descendants()).OfType<VisualElement>()) visual.IsPlatformEnabled = true;
        }

        /// <summary>A touch: clicks a button, or raises the tap recognizers of any other view.</summary>
        public static void Tap(View view)
        {
            if (view is Button button) { button.SendClicked(); return; }
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) tap.SendTapped(view);
        }

        /// <summary>A touch on row <paramref name="index"/> of a list: its cell is made from the template and tapped.</summary>
        public static void Tap(ListView list, int index)
        {
            list.NotifyRowTapped(index, list.TemplatedItems[index]);
        }

        /// <summary>The page on screen: the current page of tabs, carousels and navigation stacks.</summary>
        public static Page Screen(Page page)
        {
            while (true)
            {
                if (page is NavigationPage nav) page = nav.CurrentPage;
                else if (page is TabbedPage tabs) page = tabs.CurrentPage;
                else if (page is CarouselPage carousel) page = carousel.CurrentPage;
                else return page;
            }
        }

        private class Services : IPlatformServices
        {
            public bool IsInvokeRequired { get { return Thread.CurrentThread.ManagedThreadId != uiThread; } }
            /// <summary>
            /// Always Light here, whereas a device reports the theme its system is set to.
            /// </summary>
            public OSAppTheme RequestedTheme { get { return OSAppTheme.Light; } }
            public string RuntimePlatform { get { return Device.Android; } }
            public void BeginInvokeOnMainThread(Action action) { queue.Add(action); }
            public Ticker CreateTicker() { return new QueueTicker(); }
            public Assembly[] GetAssemblies() { return AppDomain.CurrentDomain.GetAssemblies(); }
            public string GetHash(string input) { return GetMD5Hash(input); }

            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                    return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 12;
                    case NamedSize.Medium: return 16;
                    case NamedSize.Large: return 22;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name) { return Color.Default; }

            public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                using (var client = new System.Net.Http.HttpClient())
                {
                    var response = await client.GetAsync(uri, cancellationToken).ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode) return null;
                    return await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
                }
            }

            public IIsolatedStorageFile GetUserStoreForApplication() { return new AppStore(); }

            /// <summary>
            /// Only records and prints the URI here; on Android the device opens it in another app.
            /// </summary>
            public void OpenUriAction(Uri uri)
            {
                OpenedUris.Add(uri);
                Console.WriteLine("OpenUri: " + uri);
            }

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => queue.Add(() => { if (!callback()) timer.Dispose(); }), null, interval, interval);
            }

            public void QuitApplication() { }

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                // Every view measures as its constraints capped at 100 by 40, whereas a renderer
                // measures the native control. For example, an unbounded label asks for exactly
                // 100 by 40, whatever its text.
                return new SizeRequest(new Size(Math.Min(widthConstraint, 100), Math.Min(heightConstraint, 40)));
            }
        }

        /// <summary>The app's own storage (image cache), a folder beside the properties file.</summary>
        private class AppStore : IIsolatedStorageFile
        {
            private static string Full(string path) { return Path.Combine(Path.GetDirectoryName(PropertiesFile), "Store", path); }
            public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(Full(path)); return Task.CompletedTask; }
            public Task<bool> GetDirectoryExistsAsync(string path) { return Task.FromResult(Directory.Exists(Full(path))); }
            public Task<bool> GetFileExistsAsync(string path) { return Task.FromResult(File.Exists(Full(path))); }
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) { return Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path)))); }
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) { return OpenFileAsync(path, mode, access, FileShare.Read); }
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) { return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share)); }
        }

        private class QueueContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) { queue.Add(() => d(state)); }
        }

        private class QueueTicker : Ticker
        {
            private Timer timer;
            protected override void EnableTimer() { timer = new Timer(_ => queue.Add(() => SendSignals()), null, 16, 16); }
            protected override void DisableTimer() { timer?.Dispose(); }
        }

        /// <summary>The phone's screen: 360 x 640 device-independent units, two pixels each.</summary>
        private class ScreenInfo : DeviceInfo
        {
            /// <summary>
            /// Fixed sizes here, whereas a device reports its own screen and density.
            /// </summary>
            public override Size PixelScreenSize { get { return new Size(720, 1280); } }
            public override Size ScaledScreenSize { get { return new Size(360, 640); } }
            public override double ScalingFactor { get { return 2; } }
        }

        private class Resources : ISystemResourcesProvider
        {
            /// <summary>
            /// Empty here, so Device.Styles keys find nothing; the Android provider fills them with
            /// its system text styles.
            /// </summary>
            public IResourceDictionary GetSystemResources() { return new ResourceDictionary(); }
        }

        private class PropertiesStore : IDeserializer
        {
            /// <summary>
            /// Properties are kept as JSON here, so a stored whole number comes back as a long and
            /// objects come back as Json.NET types. Xamarin.Forms' own store gives back the types
            /// it wrote.
            /// </summary>
            public Task<IDictionary<string, object>> DeserializePropertiesAsync()
            {
                IDictionary<string, object> properties = File.Exists(PropertiesFile)
                    ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(PropertiesFile))
                    : new Dictionary<string, object>();
                return Task.FromResult(properties);
            }

            public Task SerializePropertiesAsync(IDictionary<string, object> properties)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(PropertiesFile));
                File.WriteAllText(PropertiesFile, JsonConvert.SerializeObject(properties));
                return Task.CompletedTask;
            }
        }
    }
}
