// Stand-in for Xamarin.Forms.Platform.Android, which needs an Android device: Forms.Init gives
// Xamarin.Forms its platform services, and LoadApplication shows App.MainPage the way the
// renderers would. Each page that comes on screen gets its Appearing (and the one it covers its
// Disappearing), modal pages run through this platform, DisplayAlert and DisplayActionSheet are
// printed and stay open until Answer is called, and a view with an exported renderer gets it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Views;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new Platform.Android.PlatformServices();
            Device.Info = new Platform.Android.StandInDeviceInfo();
            DependencyService.Register<Platform.Android.SystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        public Platform Platform { get; private set; }

        protected void LoadApplication(Application application)
        {
            Platform = new Platform(this, application);
            application.SendStart();
        }
    }

    public class Platform : INavigation
    {
        static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();

        readonly Context context;
        readonly Application application;
        readonly List<Page> modalStack = new List<Page>();
        readonly ConditionalWeakTable<Page, object> watched = new ConditionalWeakTable<Page, object>();

        public Platform(Context context, Application application)
        {
            this.context = context;
            this.application = application;
            application.NavigationProxy.Inner = this;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) =>
            {
                Console.WriteLine("[alert] " + args.Title + ": " + args.Message + " [" + args.Accept + "/" + args.Cancel + "]");
                OpenDialogs.Add(args);
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) =>
            {
                Console.WriteLine("[action sheet] " + args.Title + ": " + string.Join(", ", args.Buttons) + " [" + args.Cancel + "]");
                OpenDialogs.Add(args);
            });
            Show(application.MainPage);
        }

        /// <summary>
        /// Alerts and action sheets on screen, oldest first.
        /// </summary>
        public List<object> OpenDialogs { get; } = new List<object>();

        /// <summary>
        /// The page a user sees: the top modal page, else the main page's current detail or
        /// navigation page.
        /// </summary>
        public Page CurrentPage
        {
            get
            {
                Page page = modalStack.LastOrDefault() ?? application.MainPage;
                while (page is FlyoutPage || page is NavigationPage)
                {
                    page = page is FlyoutPage flyout ? flyout.Detail : ((NavigationPage)page).CurrentPage;
                }
                return page;
            }
        }

        public static IVisualElementRenderer GetRenderer(VisualElement element)
        {
            return renderers.TryGetValue(element, out IVisualElementRenderer renderer) ? renderer : null;
        }

        /// <summary>
        /// Closes the oldest open dialog with the button a user taps.
        /// </summary>
        public void Answer(string button)
        {
            object dialog = OpenDialogs[0];
            OpenDialogs.RemoveAt(0);
            Console.WriteLine("[answer] " + button);
            if (dialog is AlertArguments alert)
                alert.SetResult(button == alert.Accept);
            else
                ((ActionSheetArguments)dialog).SetResult(button);
        }

        /// <summary>
        /// The screen as text: the page's title, then the texts of its visible labels, buttons and
        /// list rows.
        /// </summary>
        public static List<string> Describe(Page page)
        {
            var lines = new List<string> { "== " + page.Title + " ==" };
            Describe(page, lines);
            return lines;
        }

        static void Describe(Element element, List<string> lines)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            if (element is Label label)
                lines.Add(label.Text);
            else if (element is Button button)
                lines.Add("[" + button.Text + "]");
            else if (element is ListView list)
            {
                foreach (Cell cell in ((ITemplatedItemsView<Cell>)list).TemplatedItems)
                {
                    var texts = new List<string>();
                    if (cell is TextCell text)
                        texts.Add(text.Text);
                    else if (cell is ViewCell view)
                        Describe(view.View, texts);
                    lines.Add("- " + string.Join(" / ", texts));
                }
                return;
            }
            foreach (Element child in ((IElementController)element).LogicalChildren)
                Describe(child, lines);
        }

        void Show(Page page)
        {
            AddRenderers(page);
            page.SendAppearing();
            if (!watched.TryAdd(page, null))
                return;
            if (page is FlyoutPage flyout)
            {
                Page detail = flyout.Detail;
                flyout.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName != nameof(FlyoutPage.Detail) || detail == flyout.Detail)
                        return;
                    detail.SendDisappearing();
                    detail = flyout.Detail;
                    Show(detail);
                };
                Show(detail);
            }
            else if (page is NavigationPage navigation)
            {
                navigation.Pushed += (sender, e) =>
                {
                    navigation.Navigation.NavigationStack[navigation.Navigation.NavigationStack.Count - 2].SendDisappearing();
                    Show(e.Page);
                };
                navigation.Popped += (sender, e) =>
                {
                    e.Page.SendDisappearing();
                    Show(navigation.CurrentPage);
                };
                Show(navigation.CurrentPage);
            }
        }

        void AddRenderers(Element element)
        {
            if (element is VisualElement visual && GetRenderer(visual) == null)
            {
                visual.IsPlatformEnabled = true;
                var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(visual, context);
                if (renderer != null)
                {
                    renderer.SetElement(visual);
                    renderers.Add(visual, renderer);
                }
            }
            foreach (Element child in ((IElementController)element).LogicalChildren)
                AddRenderers(child);
        }

        public IReadOnlyList<Page> ModalStack
        {
            get { return modalStack; }
        }

        public Task PushModalAsync(Page page)
        {
            return PushModalAsync(page, true);
        }

        /// <summary>
        /// The animated flag is ignored and the returned task is already complete, unlike Android,
        /// where the task completes only after the push transition.
        /// </summary>
        public Task PushModalAsync(Page page, bool animated)
        {
            CurrentPage.SendDisappearing();
            modalStack.Add(page);
            Show(page);
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync()
        {
            return PopModalAsync(true);
        }

        public Task<Page> PopModalAsync(bool animated)
        {
            Page page = modalStack[modalStack.Count - 1];
            modalStack.Remove(page);
            page.SendDisappearing();
            Show(CurrentPage);
            return Task.FromResult(page);
        }

        // Page-to-page navigation stays inside each NavigationPage; the application-level
        // navigator takes only modal pages.
        public IReadOnlyList<Page> NavigationStack => throw new NotSupportedException();
        public void InsertPageBefore(Page page, Page before) => throw new NotSupportedException();
        public Task<Page> PopAsync() => throw new NotSupportedException();
        public Task<Page> PopAsync(bool animated) => throw new NotSupportedException();
        public Task PopToRootAsync() => throw new NotSupportedException();
        public Task PopToRootAsync(bool animated) => throw new NotSupportedException();
        public Task PushAsync(Page page) => throw new NotSupportedException();
        public Task PushAsync(Page page, bool animated) => throw new NotSupportedException();
        public void RemovePage(Page page) => throw new NotSupportedException();
    }

    public interface IVisualElementRenderer : IRegisterable
    {
        VisualElement Element { get; }

        void SetElement(VisualElement element);

        bool OnTouchEvent(MotionEvent e);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public class ImageRenderer : IVisualElementRenderer
    {
        public ImageRenderer(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public Image Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        /// <summary>
        /// Only stores the element and raises OnElementChanged, unlike Android's ImageRenderer,
        /// which also loads and draws the image source.
        /// </summary>
        public void SetElement(VisualElement element)
        {
            Image oldElement = Element;
            Element = (Image)element;
            OnElementChanged(new ElementChangedEventArgs<Image>(oldElement, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<Image> e)
        {
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            return false;
        }
    }

    class PlatformServices : IPlatformServices
    {
        /// <summary>
        /// Always false in this stub, so Forms never marshals a call, unlike Android, where it is
        /// true on any thread but the main one.
        /// </summary>
        public bool IsInvokeRequired => false;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Fixed at Light in this stub, unlike Android, where it follows the device's dark-theme
        /// setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action)
        {
            // Runs the action at once on the calling thread, unlike Android, which posts it to the
            // main looper to run later on the UI thread.
            action();
        }

        public Ticker CreateTicker()
        {
            return new StandInTicker();
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        }

        public string GetMD5Hash(string input)
        {
            return GetHash(input);
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            return new HttpClient().GetStreamAsync(uri, cancellationToken);
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new UserStore();
        }

        public void OpenUriAction(Uri uri)
        {
            // Only prints the URI, unlike Android, which starts a view activity for it.
            Console.WriteLine("[open] " + uri);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            // The callback runs on a thread-pool thread here, unlike Android, which runs it on the
            // UI thread; in both, returning false stops further ticks.
            timer = new Timer(state =>
            {
                if (!callback())
                    timer.Dispose();
            }, null, interval, interval);
        }

        public void QuitApplication()
        {
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // Always zero-sized in this stub, unlike Android, which measures the native view
            // within the given constraints.
            return new SizeRequest(Size.Zero);
        }
    }

    /// <summary>
    /// Drives animations at about 60 frames a second, as the display would.
    /// </summary>
    class StandInTicker : Ticker
    {
        Timer timer;

        protected override void EnableTimer()
        {
            timer = new Timer(state => SendSignals(), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    /// <summary>
    /// The app's private files (Forms keeps its image cache there), in a folder under the system
    /// temp folder.
    /// </summary>
    class UserStore : IIsolatedStorageFile
    {
        static readonly string root = Path.Combine(Path.GetTempPath(), "MyZenbevan-files");

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Path.Combine(root, path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path)
        {
            return Task.FromResult(Directory.Exists(Path.Combine(root, path)));
        }

        public Task<bool> GetFileExistsAsync(string path)
        {
            return Task.FromResult(File.Exists(Path.Combine(root, path)));
        }

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path)
        {
            return Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Path.Combine(root, path))));
        }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
        {
            return OpenFileAsync(path, mode, access, FileShare.Read);
        }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            return Task.FromResult<Stream>(new FileStream(Path.Combine(root, path), mode, access, share));
        }
    }

    class StandInDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// Fixed values for a 1080 by 1920 screen at scale 3, unlike Android, which reads the
        /// device's display metrics.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            // Returns an empty dictionary, unlike Android, whose provider supplies the system text
            // styles.
            return new ResourceDictionary();
        }
    }
}
