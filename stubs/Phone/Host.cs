// Stands in for the Android head (MainActivity with Forms.Init, LoadApplication and the renderers) as a
// text phone: it sets the platform services, creates the app, sends Appearing/Disappearing as pages come
// and go, shows alerts and prints the page on top, and carries out the commands a person would give.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Tracing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    /// <summary>
    /// Runs the app on a single UI thread as a text phone: InitPlatform sets Xamarin.Forms'
    /// services once per process, Start builds the app and shows its main page, and Run carries out
    /// one command and returns Screen's text. Each command first waits in WaitIdle until the UI
    /// thread, HTTP calls, Task.Delay waits begun on the UI thread and thread-pool work have been
    /// quiet for a while. Render numbers the elements it prints into actions, and Execute resolves
    /// "tap N", "type N text" and "pick N index" against that list, so the numbers hold only for
    /// the screen last rendered. Only one host is Current at a time; starting another disposes the
    /// previous one.
    /// </summary>
    public class Host : IDisposable
    {
        static readonly object initLock = new object();

        /// <summary>The one UI thread of the phone.</summary>
        public static UiThread Ui { get; private set; }

        public static PhonePlatformServices Services { get; private set; }

        /// <summary>The host whose app is running now.</summary>
        public static Host Current { get; private set; }

        readonly List<Element> actions = new List<Element>();
        readonly List<AlertArguments> alerts = new List<AlertArguments>();
        readonly ConcurrentQueue<string> notes = new ConcurrentQueue<string>();
        readonly Dictionary<(ItemsView, object), View> itemViews = new Dictionary<(ItemsView, object), View>();
        readonly HashSet<NavigationPage> hooked = new HashSet<NavigationPage>();
        Page shownMain;
        Page shownTop;

        public Application App { get; private set; }

        /// <summary>Exceptions that escaped the app's work on the UI thread (a phone would crash).</summary>
        public List<Exception> Errors { get; } = new List<Exception>();

        /// <summary>The page the person sees: the current page of the main page.</summary>
        public Page TopPage => Ui.Invoke(() => Top(App?.MainPage));

        /// <summary>The alert on screen, if any.</summary>
        public AlertArguments Alert => Ui.Invoke(() => alerts.FirstOrDefault());

        /// <summary>Sets Xamarin.Forms' platform services and the app's dependencies, once per process.</summary>
        public static void InitPlatform()
        {
            lock (initLock)
            {
                if (Ui != null)
                    return;
                Ui = new UiThread();
                Ui.Crashed += ex =>
                {
                    var host = Current;
                    if (host != null)
                        host.Crash(ex);
                    else
                        Console.Error.WriteLine("!! " + ex);
                };
                Services = new PhonePlatformServices(Ui);
                Services.UriOpened += uri => Current?.OnUriOpened(uri);
                Device.PlatformServices = Services;
                Device.Info = new PhoneDeviceInfo();
                // The idiom is always Phone here, whatever the screen size, where the Android head
                // picks Tablet or Phone from the device's screen.
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.Register<ISystemResourcesProvider, PhoneSystemResources>();
                DependencyService.Register<DrasaVel.Data.dbinterface, PhoneDatabase>();
                HttpWatch.Start();
                DelayWatch.Start();
            }
        }

        /// <summary>Starts the app as the Android head does: new App() becomes Application.Current and its MainPage is shown.</summary>
        public void Start(Func<Application> createApp = null)
        {
            InitPlatform();
            var api = Environment.GetEnvironmentVariable("COUNSEL_API");
            if (string.IsNullOrEmpty(api))
                api = "http://127.0.0.1:5080/";
            if (!api.EndsWith("/"))
                api += "/";
            DrasaVel.Models.restservice.URI = api;
            DrasaVel.Models.restservice.imguri = api.TrimEnd('/');

            Current?.Dispose();
            Current = this;
            // Alerts are kept as data and answered by the ok, cancel and back commands, where the
            // Android renderers show a native dialog; while one is open, tap, type and pick are
            // refused.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => Ui.Post(() => alerts.Add(args)));
            Ui.Invoke(() =>
            {
                App = createApp != null ? createApp() : new DrasaVel.App();
                Application.Current = App;
                App.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(Application.MainPage))
                        Ui.Post(Sync);
                };
                Sync();
                App.SendStart();
            });
            WaitIdle();
        }

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            if (Current == this)
                Current = null;
        }

        void Crash(Exception ex)
        {
            Errors.Add(ex);
            notes.Enqueue("!! crash: " + ex);
        }

        void OnUriOpened(Uri uri)
        {
            notes.Enqueue("opened: " + uri);
        }

        static Page Top(Page page)
        {
            while (page is IPageContainer<Page> container && container.CurrentPage != null && container.CurrentPage != page)
                page = container.CurrentPage;
            return page;
        }

        static void Enable(Page page)
        {
            for (var p = page; p != null; p = p.Parent as Page)
                p.IsPlatformEnabled = true;
        }

        // What the renderers do as pages come and go: the page left gets Disappearing, the page shown
        // Appearing.
        void Sync()
        {
            var main = App.MainPage;
            if (main != shownMain)
            {
                if (shownMain != null)
                    ((IPageController)shownMain).SendDisappearing();
                shownMain = main;
                shownTop = Top(main);
                if (main == null)
                    return;
                Hook(main);
                Enable(shownTop);
                ((IPageController)main).SendAppearing();
                return;
            }
            var top = Top(main);
            if (top == shownTop)
                return;
            if (shownTop != null)
                ((IPageController)shownTop).SendDisappearing();
            shownTop = top;
            if (top != null)
            {
                Enable(top);
                ((IPageController)top).SendAppearing();
            }
        }

        void Hook(Page page)
        {
            if (page is NavigationPage nav && hooked.Add(nav))
            {
                var controller = (INavigationPageController)nav;
                EventHandler<NavigationRequestedEventArgs> changed = (s, e) =>
                {
                    if (Current == this)
                        Ui.Post(Sync);
                };
                controller.PushRequested += changed;
                controller.PopRequested += changed;
                controller.PopToRootRequested += changed;
                controller.RemovePageRequested += changed;
                controller.InsertPageBeforeRequested += changed;
            }
        }

        /// <summary>Waits until the app is quiet: no UI work, no HTTP call, no Task.Delay running and no queued work for quietMs.</summary>
        public bool WaitIdle(int quietMs = 300, int timeoutMs = 60000)
        {
            var start = Environment.TickCount64;
            var lastBusy = start;
            while (true)
            {
                var now = Environment.TickCount64;
                if (!Ui.IsIdle || HttpWatch.InFlight > 0 || DelayWatch.Pending || ThreadPool.PendingWorkItemCount > 0)
                    lastBusy = now;
                if (now - Math.Max(lastBusy, Ui.LastActivity) >= quietMs)
                    return true;
                if (now - start > timeoutMs)
                    return false;
                Thread.Sleep(10);
            }
        }

        /// <summary>The screen once the app is quiet: the page on top, its elements in order, acting ones numbered.</summary>
        public string Screen()
        {
            WaitIdle();
            return Ui.Invoke(Render);
        }

        /// <summary>Carries out one command and returns the new screen.</summary>
        public string Run(string command)
        {
            WaitIdle();
            string error = null;
            Ui.Invoke(() =>
            {
                try
                {
                    error = Execute(command);
                }
                catch (Exception ex)
                {
                    Crash(ex);
                }
            });
            if (error != null)
                notes.Enqueue("?? " + error);
            return Screen();
        }

        string Render()
        {
            actions.Clear();
            var sb = new StringBuilder();
            while (notes.TryDequeue(out var note))
                sb.AppendLine(note);
            var top = Top(App?.MainPage);
            if (top == null)
            {
                sb.AppendLine("== (no page)");
                return sb.ToString();
            }
            sb.AppendLine("== " + top.Title + " [" + top.GetType().FullName + "]");
            Walk(top, sb, false);
            var loading = LoadingText();
            if (loading != null)
                sb.AppendLine("... " + loading);
            var alert = alerts.FirstOrDefault();
            if (alert != null)
            {
                sb.AppendLine("-- alert: " + alert.Title);
                if (!string.IsNullOrEmpty(alert.Message))
                    sb.AppendLine(alert.Message);
                if (alert.Accept != null)
                    sb.AppendLine("[ok] " + alert.Accept);
                if (alert.Cancel != null)
                    sb.AppendLine("[cancel] " + alert.Cancel);
            }
            return sb.ToString();
        }

        int Number(Element element)
        {
            actions.Add(element);
            return actions.Count;
        }

        static IEnumerable<Element> Children(Element element) =>
            ((IElementController)element).LogicalChildren;

        static IList<TapGestureRecognizer> Taps(Element element) =>
            element is View view ? view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList() : new List<TapGestureRecognizer>();

        static PropertyInfo CheckProperty(Element element) =>
            element.GetType().GetProperty("IsChecked") is PropertyInfo p && p.PropertyType == typeof(bool) ? p : null;

        void Walk(Element element, StringBuilder sb, bool inTappable)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            switch (element)
            {
                case Label label:
                    if (Taps(label).Count > 0)
                        sb.AppendLine("[" + Number(label) + "] > " + LabelText(label));
                    else if (!inTappable && !string.IsNullOrEmpty(LabelText(label)))
                        sb.AppendLine(LabelText(label));
                    if (label.FormattedText != null)
                        foreach (var span in label.FormattedText.Spans)
                            if (span.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                                sb.AppendLine("[" + Number(span) + "] > " + span.Text);
                    return;
                case Button button:
                    sb.AppendLine("[" + Number(button) + "] (" + button.Text + ")");
                    return;
                case Entry entry:
                    sb.AppendLine("[" + Number(entry) + "] entry " + entry.Placeholder + ": " +
                        (entry.IsPassword ? new string('*', (entry.Text ?? "").Length) : entry.Text));
                    return;
                case Editor editor:
                    sb.AppendLine("[" + Number(editor) + "] editor " + editor.Placeholder + ": " + editor.Text);
                    return;
                case Picker picker:
                    sb.AppendLine("[" + Number(picker) + "] picker " + picker.Title + ": " +
                        (picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : ""));
                    sb.AppendLine("    " + string.Join(" | ", picker.Items.Select((item, i) => i + " " + item)));
                    return;
                case WebView web:
                    sb.AppendLine("web: " + (web.Source is UrlWebViewSource url ? url.Url : web.Source is HtmlWebViewSource html ? "(html) " + HtmlText(html.Html) : ""));
                    return;
            }
            var check = CheckProperty(element);
            if (check != null)
            {
                var text = element.GetType().GetProperty("Text")?.GetValue(element) as string;
                sb.AppendLine("[" + Number(element) + "] [" + ((bool)check.GetValue(element) ? "x" : " ") + "] " + text);
                return;
            }
            if (Taps(element).Count > 0)
            {
                sb.AppendLine("[" + Number(element) + "] > " + Summary(element));
                inTappable = true;
            }
            if (element is ItemsView items)
            {
                foreach (var view in ItemViews(items))
                    Walk(view, sb, inTappable);
                return;
            }
            foreach (var child in Children(element).ToList())
                Walk(child, sb, inTappable);
        }

        // The text a web view shows for an HTML source, without tags.
        static string HtmlText(string html) =>
            System.Text.RegularExpressions.Regex.Replace(System.Text.RegularExpressions.Regex.Replace(html ?? "", "<[^>]*>", " "), "\\s+", " ").Trim();

        static string LabelText(Label label) =>
            label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;

        // The texts inside a tappable view, or the image it shows.
        static string Summary(Element element)
        {
            var texts = new List<string>();
            void Collect(Element e)
            {
                if (e is VisualElement v && !v.IsVisible)
                    return;
                if (e is Label l && !string.IsNullOrEmpty(LabelText(l)))
                    texts.Add(LabelText(l));
                else if (e is Button b && !string.IsNullOrEmpty(b.Text))
                    texts.Add(b.Text);
                else
                {
                    var source = e.GetType().GetProperty("Source")?.GetValue(e);
                    var name = source is FileImageSource file ? file.File : source is UriImageSource uri ? uri.Uri?.ToString() : source as string;
                    if (!string.IsNullOrEmpty(name))
                        texts.Add("(image " + ImageName(name) + ")");
                }
                foreach (var child in Children(e).ToList())
                    Collect(child);
            }
            Collect(element);
            if (texts.Count == 0 && element.Parent?.Parent is IndicatorView indicators)
                texts.Add("(indicator " + (Children(element.Parent).ToList().IndexOf(element) + 1) + (indicators.Position == Children(element.Parent).ToList().IndexOf(element) ? " *" : "") + ")");
            return texts.Count > 0 ? string.Join(" | ", texts) : "(" + element.GetType().Name + ")";
        }

        // The file name of an image: "resource://DrasaVel.SvgImages.login.svg" gives "login.svg".
        static string ImageName(string source)
        {
            var name = source.TrimEnd('/');
            name = name.Substring(name.LastIndexOf('/') + 1);
            var parts = name.Split('.');
            return parts.Length > 2 ? parts[parts.Length - 2] + "." + parts[parts.Length - 1] : name;
        }

        // What the CollectionView/CarouselView renderers do: one view per item from ItemTemplate.
        IEnumerable<View> ItemViews(ItemsView items)
        {
            // Unlike the Android renderers, which create views only for items on screen and
            // recycle them, every item gets its own view here. That view is cached per items view
            // and item for the host's life, so its state survives between renders.
            if (items.ItemsSource == null || items.ItemTemplate == null)
                yield break;
            foreach (var item in items.ItemsSource.Cast<object>().ToList())
            {
                if (!itemViews.TryGetValue((items, item), out var view))
                {
                    var template = items.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, items) : items.ItemTemplate;
                    view = template.CreateContent() as View;
                    if (view == null)
                        continue;
                    view.BindingContext = item;
                    items.AddLogicalChild(view);
                    itemViews[(items, item)] = view;
                }
                yield return view;
            }
        }

        // The text UserDialogs shows while loading, if the stand-in is loaded and shows one.
        static string LoadingText()
        {
            var type = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType("Acr.UserDialogs.UserDialogs"))
                .FirstOrDefault(t => t != null);
            var instance = type?.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static)?.GetValue(null);
            var property = instance?.GetType().GetProperty("LoadingText");
            return property?.GetValue(instance) as string;
        }

        // Returns a message when the command cannot be carried out.
        string Execute(string command)
        {
            var parts = command.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return null;
            Element Target()
            {
                if (parts.Length < 2 || !int.TryParse(parts[1], out var n) || n < 1 || n > actions.Count)
                    throw new ArgumentException("no element " + (parts.Length > 1 ? parts[1] : ""));
                return actions[n - 1];
            }
            var verb = parts[0].ToLowerInvariant();
            if (alerts.Count > 0 && (verb == "tap" || verb == "type" || verb == "pick"))
                return "an alert is open: ok or cancel";
            try
            {
                switch (verb)
                {
                    case "tap":
                        return Tap(Target());
                    case "type":
                        var text = parts.Length > 2 ? parts[2] : "";
                        switch (Target())
                        {
                            case Entry entry:
                                ((IElementController)entry).SetValueFromRenderer(Entry.TextProperty, text);
                                return null;
                            case Editor editor:
                                ((IElementController)editor).SetValueFromRenderer(Editor.TextProperty, text);
                                return null;
                        }
                        return "not a text field";
                    case "pick":
                        if (Target() is Picker picker && parts.Length > 2 && int.TryParse(parts[2], out var index))
                        {
                            ((IElementController)picker).SetValueFromRenderer(Picker.SelectedIndexProperty, index);
                            return null;
                        }
                        return "pick N index: not a picker or no index";
                    case "back":
                        if (alerts.Count > 0)
                            return Answer(false);
                        if (!App.MainPage.SendBackButtonPressed())
                            return "back: at the first page (the phone would close the app)";
                        return null;
                    case "ok":
                        return Answer(true);
                    case "cancel":
                        return Answer(false);
                    default:
                        return "unknown command: " + parts[0];
                }
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }

        string Answer(bool accept)
        {
            var alert = alerts.FirstOrDefault();
            if (alert == null)
                return "no alert open";
            alerts.RemoveAt(0);
            alert.SetResult(accept && alert.Accept != null);
            return null;
        }

        string Tap(Element element)
        {
            switch (element)
            {
                case Button button:
                    ((IButtonController)button).SendClicked();
                    return null;
                case Span span:
                    foreach (var tap in span.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        tap.SendTapped((View)span.Parent?.Parent);
                    return null;
            }
            var check = CheckProperty(element);
            if (check != null)
            {
                // Every element with a bool IsChecked is flipped, so tapping a checked RadioButton
                // unchecks it here, where a phone leaves a checked radio button checked.
                check.SetValue(element, !(bool)check.GetValue(element));
                return null;
            }
            var taps = Taps(element);
            if (taps.Count == 0)
                return "not tappable";
            foreach (var tap in taps)
                tap.SendTapped((View)element);
            return null;
        }
    }

    // Counts HTTP calls in flight (any HttpClient in the process), so the screen waits for them.
    static class HttpWatch
    {
        static int inFlight;

        public static int InFlight => Volatile.Read(ref inFlight);

        public static void Start() => DiagnosticListener.AllListeners.Subscribe(new ListenerObserver());

        class ListenerObserver : IObserver<DiagnosticListener>
        {
            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    listener.Subscribe(new EventObserver(), (name, a, b) => true);
            }

            public void OnCompleted() { }

            public void OnError(Exception error) { }
        }

        class EventObserver : IObserver<KeyValuePair<string, object>>
        {
            public void OnNext(KeyValuePair<string, object> e)
            {
                if (e.Key == "System.Net.Http.HttpRequestOut.Start")
                    Interlocked.Increment(ref inFlight);
                else if (e.Key == "System.Net.Http.HttpRequestOut.Stop")
                    Interlocked.Decrement(ref inFlight);
            }

            public void OnCompleted() { }

            public void OnError(Exception error) { }
        }
    }

    // Tracks the app's running Task.Delay waits started on the UI thread (the pages time their loaders
    // with them), through the task library's event source; waits older than ten seconds count as
    // background.
    sealed class DelayWatch : EventListener
    {
        static readonly ConcurrentDictionary<int, long> pending = new ConcurrentDictionary<int, long>();
        static DelayWatch instance;

        public static void Start() => instance = new DelayWatch();

        public static bool Pending
        {
            get
            {
                var now = Environment.TickCount64;
                return pending.Values.Any(started => now - started < 10000);
            }
        }

        protected override void OnEventSourceCreated(EventSource source)
        {
            if (source.Name == "System.Threading.Tasks.TplEventSource")
                EnableEvents(source, EventLevel.Informational, (EventKeywords)8);
        }

        protected override void OnEventWritten(EventWrittenEventArgs e)
        {
            if (e.EventName == "TraceOperationBegin" && e.Payload.Count > 1 && e.Payload[1] as string == "Task.Delay" && Host.Ui?.IsCurrent == true)
                pending[(int)e.Payload[0]] = Environment.TickCount64;
            else if (e.EventName == "TraceOperationEnd" && e.Payload.Count > 0)
                pending.TryRemove((int)e.Payload[0], out _);
        }
    }
}
