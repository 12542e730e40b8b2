// Headless stand-in for the phone platform: the reusable set-up (UI thread and dispatcher, culture, Essentials,
// named font sizes, trivial handlers and MauiContext, alert answering, snackbars and popups) that the console host
// and tests share.
using System.Collections;
using System.Globalization;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Media;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace HeadlessHost;

public enum QuestionKind { Alert, ActionSheet, Prompt, MediaPicker }

/// <summary>What the app asks the user: an alert, an action sheet, a prompt or a file for the media picker.</summary>
public sealed record HeadlessQuestion(QuestionKind Kind, string Title, string Message, IReadOnlyList<string> Choices,
    string Cancel, string InitialValue);

/// <summary>
/// The phone platform without a phone. <see cref="Start"/> once, then build the app through its own
/// MauiProgram (on <see cref="Ui"/>), then <see cref="OpenWindow"/> to show its window.
/// </summary>
public static class HeadlessPlatform
{
    public static UiThread Ui { get; private set; }

    public static string DataFolder { get; private set; }

    /// <summary>The phone's network access (Connectivity): the internet by default; None puts the phone offline.</summary>
    public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;

    /// <summary>Where the phone's own messages go (what a launcher would open, …).</summary>
    public static Action<string> Output { get; set; } = Console.WriteLine;

    /// <summary>
    /// Answers the app's questions: the chosen button's text, the prompt's reply or a file path; null cancels.
    /// Runs on the UI thread. By default every question is cancelled at once.
    /// </summary>
    public static Func<HeadlessQuestion, Task<string>> Ask { get; set; } = _ => Task.FromResult<string>(null);

    internal static void Say(string text) => Output?.Invoke(text);

    internal static Task<string> AskAsync(HeadlessQuestion question) => Ask(question);

    /// <summary>
    /// Starts the UI thread with its dispatcher and gives MAUI Essentials their headless implementations.
    /// <paramref name="dataFolder"/> keeps preferences, secure storage, app data and cache;
    /// <paramref name="app"/> gives AppInfo its name and version.
    /// Environment: QUAVOVIK_HOST_PLATFORM (iOS by default, or Android), QUAVOVIK_HOST_LOCATION ("lat,lon").
    /// A phone always has a region: when the culture is the invariant one (e.g. LANG=C), the process gets
    /// <see cref="DefaultCulture"/>.
    /// The UI thread starts once per process; a later call only points the Essentials at another data folder.
    /// </summary>
    public static void Start(string dataFolder, Assembly app = null)
    {
        DataFolder = Directory.CreateDirectory(dataFolder).FullName;
        if (CultureInfo.CurrentCulture.Name == "")
        {
            var culture = new CultureInfo(DefaultCulture);
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = culture;
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = culture;
            culture.ClearCachedData(); // RegionInfo.CurrentRegion keeps the first region it was asked for
        }
        if (Ui == null)
        {
            Ui = new UiThread();
            var dispatcher = new HeadlessDispatcher(Ui);
            DispatcherProvider.SetCurrent(dispatcher);
            CallInternal(typeof(MainThread), "SetCustomImplementation",
                (Func<bool>)(() => Ui.IsCurrent), (Action<Action>)(a => dispatcher.Dispatch(a)));
            WatchOverlays();
#pragma warning disable CS0612 // Device.GetNamedSize's service, obsolete as the callers' API is
            DependencyService.RegisterSingleton<IFontNamedSizeService>(new NamedSizes());
#pragma warning restore CS0612
        }

        var launchers = new PrintingLaunchers();
        var platform = Environment.GetEnvironmentVariable("QUAVOVIK_HOST_PLATFORM") is { Length: > 0 } p
            ? DevicePlatform.Create(p)
            : DevicePlatform.iOS;
        CallInternal(typeof(Preferences), "SetDefault", new FilePreferences(Path.Combine(DataFolder, "preferences.json")));
        CallInternal(typeof(SecureStorage), "SetDefault", new FileSecureStorage(Path.Combine(DataFolder, "securestorage.json")));
        CallInternal(typeof(FileSystem), "SetCurrent", new HeadlessFileSystem(DataFolder));
        CallInternal(typeof(Launcher), "SetDefault", launchers);
        CallInternal(typeof(Browser), "SetDefault", launchers);
        CallInternal(typeof(Email), "SetDefault", launchers);
        CallInternal(typeof(PhoneDialer), "SetDefault", launchers);
        CallInternal(typeof(Share), "SetDefault", launchers);
        CallInternal(typeof(DeviceInfo), "SetCurrent", new HeadlessDeviceInfo(platform));
        CallInternal(typeof(AppInfo), "SetCurrent", new HeadlessAppInfo(app ?? Assembly.GetEntryAssembly()));
        CallInternal(typeof(Connectivity), "SetCurrent", new HeadlessConnectivity());
        CallInternal(typeof(Geolocation), "SetDefault",
            new HeadlessGeolocation(Environment.GetEnvironmentVariable("QUAVOVIK_HOST_LOCATION")));
        CallInternal(typeof(MediaPicker), "SetDefault", new TypedPathMediaPicker());
    }

    /// <summary>The culture of a phone whose culture is the invariant one: the apps' default language.</summary>
    public const string DefaultCulture = "en-GB";

    static void CallInternal(Type type, string method, params object[] args) =>
        type.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)!.Invoke(null, args);

    /// <summary>Builds the app through its MauiProgram.CreateMauiApp (found by reflection) on the UI thread.</summary>
    public static MauiApp CreateMauiApp(Assembly app)
    {
        var program = app.GetType(app.GetName().Name + ".MauiProgram")
                      ?? app.GetExportedTypes().FirstOrDefault(t => t.Name == "MauiProgram")
                      ?? throw new InvalidOperationException($"{app.GetName().Name} has no MauiProgram class");
        var create = program.GetMethod("CreateMauiApp", BindingFlags.Public | BindingFlags.Static, Type.EmptyTypes)
                     ?? throw new InvalidOperationException($"{program.FullName} has no static CreateMauiApp()");
        return Ui.Invoke(() => (MauiApp)create.Invoke(null, null));
    }

    /// <summary>
    /// Creates the app (IApplication from the built services, as MAUI does), gives it and its window trivial
    /// handlers and a MauiContext that answers alerts through <see cref="Ask"/>, and opens the window.
    /// </summary>
    public static Window OpenWindow(MauiApp mauiApp) => Ui.Invoke(() =>
    {
        var appContext = new MauiContext(new HostServices(mauiApp.Services));
        var application = mauiApp.Services.GetRequiredService<IApplication>();
        Attach(application, appContext);

        var scope = mauiApp.Services.CreateScope();
        foreach (var service in scope.ServiceProvider.GetServices<IMauiInitializeScopedService>())
            service.Initialize(scope.ServiceProvider);
        var windowContext = new MauiContext(new HostServices(scope.ServiceProvider));
        var window = (Window)application.CreateWindow(new ActivationState(windowContext));
        Attach(window, windowContext);
        ((IWindow)window).Created();
        ((IWindow)window).Activated();
        ((IWindow)window).Resumed();
        ShowPages(window);
        FollowPages(window);
        return window;
    });

    /// <summary>Calls <see cref="ShowPages"/> (once, on the UI thread) after each change of the window's pages.</summary>
    static void FollowPages(Window window)
    {
        var scheduled = 0;
        void Schedule()
        {
            if (Interlocked.Exchange(ref scheduled, 1) == 0)
                Ui.Post(_ =>
                {
                    scheduled = 0;
                    ShowPages(window);
                }, null);
        }
        Shell followed = null;
        void Follow()
        {
            if (window.Page is Shell shell && shell != followed)
            {
                (followed = shell).Navigated += (_, _) => Schedule();
            }
            Schedule();
        }
        window.DescendantAdded += (_, _) => Schedule();
        window.DescendantRemoved += (_, _) => Schedule();
        window.ModalPushed += (_, _) => Schedule();
        window.ModalPopped += (_, _) => Schedule();
        PopupsChanged += Schedule;
        window.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName == nameof(Window.Page))
                Follow();
        };
        Follow();
    }

    /// <summary>The snackbar on show, if any (see <see cref="WatchSnackbars"/>).</summary>
    public static object Snackbar { get; private set; }

    /// <summary>
    /// Listens to the static Shown/Dismissed events of the types named Snackbar or Toast (the CommunityToolkit.Maui
    /// stand-in raises them, sender = the snackbar with Text, ActionButtonText, Action): prints each one as it
    /// arrives and keeps the one on show for the screen. Likewise finds the types named Popup that keep their open
    /// popups in a static OpenPopups list (top one last) and follow their static Opened/Closed events: see <see cref="Popups"/>.
    /// </summary>
    public static void WatchOverlays()
    {
        if (!_watchingLoads)
        {
            _watchingLoads = true;
            AppDomain.CurrentDomain.AssemblyLoad += (_, e) => WatchOverlays([e.LoadedAssembly]);
        }
        WatchOverlays(AppDomain.CurrentDomain.GetAssemblies());
    }

    static void WatchOverlays(IEnumerable<Assembly> assemblies)
    {
        MethodInfo Handler(string name) => typeof(HeadlessPlatform).GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic)!;
        var types = assemblies
            .Where(a => !a.IsDynamic)
            .SelectMany(a =>
            {
                try { return a.GetExportedTypes(); }
                catch (Exception) { return []; }
            })
            .Where(t => t.Name is "Snackbar" or "Toast" or "Popup");
        foreach (var type in types)
        {
            if (type.Name == "Popup")
            {
                if (type.GetProperty("OpenPopups", BindingFlags.Public | BindingFlags.Static) is not { } open)
                    continue;
                lock (PopupLists)
                    if (!PopupLists.Contains(open))
                        PopupLists.Add(open);
            }
            var events = type.Name == "Popup"
                ? new[] { ("Opened", Handler(nameof(OnPopupsChanged))), ("Closed", Handler(nameof(OnPopupsChanged))) }
                : new[] { ("Shown", Handler(nameof(OnSnackbarShown))), ("Dismissed", Handler(nameof(OnSnackbarDismissed))) };
            foreach (var (name, handler) in events)
                if (type.GetEvent(name, BindingFlags.Public | BindingFlags.Static) is { } e && Watch(e))
                    e.AddEventHandler(null, Delegate.CreateDelegate(e.EventHandlerType!, handler));
        }
    }

    static readonly List<PropertyInfo> PopupLists = new();

    /// <summary>The popups open now (an overlay over the pages, off the navigation stacks), the top one last.</summary>
    public static IReadOnlyList<Element> Popups
    {
        get
        {
            lock (PopupLists)
                return PopupLists.SelectMany(p => ((IEnumerable)p.GetValue(null)).OfType<Element>()).ToList();
        }
    }

    /// <summary>Closes the popup with the result, as its own Close(result) does.</summary>
    public static void ClosePopup(Element popup, object result = null) =>
        popup.GetType().GetMethod("Close", BindingFlags.Public | BindingFlags.Instance, [typeof(object)])!.Invoke(popup, [result]);

    static event Action PopupsChanged;

    static void OnPopupsChanged(object sender, EventArgs e) => PopupsChanged?.Invoke();

    static readonly HashSet<EventInfo> Watched = new();
    static bool _watchingLoads;

    static bool Watch(EventInfo e)
    {
        lock (Watched)
            return Watched.Add(e);
    }

    static void OnSnackbarShown(object sender, EventArgs e)
    {
        Snackbar = sender;
        var action = ScreenReader.GetProperty(sender, "ActionButtonText") as string;
        Say($"!! {sender?.GetType().Name.ToLowerInvariant()}: {ScreenReader.GetProperty(sender, "Text")}{(string.IsNullOrEmpty(action) ? "" : $"   [ {action} ]")}");
    }

    static void OnSnackbarDismissed(object sender, EventArgs e)
    {
        if (Snackbar == sender)
            Snackbar = null;
    }

    internal static void DismissSnackbar(object snackbar)
    {
        if (Snackbar == snackbar)
            Snackbar = null;
        var dismiss = snackbar.GetType().GetMethod("Dismiss", BindingFlags.Public | BindingFlags.Instance, [typeof(CancellationToken)])
                      ?? snackbar.GetType().GetMethod("Dismiss", BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes);
        dismiss?.Invoke(snackbar, dismiss.GetParameters().Length == 1 ? [CancellationToken.None] : null);
    }

    /// <summary>
    /// Does what the platform does for the pages and popups on screen: gives the pages handlers (so alerts can show)
    /// and sends Loaded (Unloaded to those that left). Runs by itself after each change of the window's pages; call it
    /// on the UI thread to be sure before reading the screen.
    /// </summary>
    public static void ShowPages(Window window)
    {
        if (window?.Handler?.MauiContext is not { } context)
            return;
        var now = ScreenReader.PagesOnScreen(window).Distinct().Concat<Element>(Popups).ToList();
        var before = OnScreen.GetOrCreateValue(window);
        foreach (var gone in before.Except(now).ToList())
            SendUnloaded(gone);
        before.Clear();
        foreach (var shown in now)
        {
            Attach(shown, context);
            // web views on screen load their page (pages served on this machine) and answer scripts
            foreach (var web in shown.GetVisualTreeDescendants().OfType<WebView>().Where(w => w.Handler == null))
            {
                web.Handler = new HeadlessWebViewHandler();
                web.Handler.SetMauiContext(context);
            }
            SendLoaded(shown);
            before.Add(shown);
        }
    }

    static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Window, HashSet<Element>> OnScreen = new();

    static readonly MethodInfo SendUnloadedMethod = typeof(VisualElement).GetMethod("SendUnloaded",
        BindingFlags.Instance | BindingFlags.NonPublic, Type.EmptyTypes);

    /// <summary>Sends Unloaded to a page that left the screen, and to its elements.</summary>
    static void SendUnloaded(Element element)
    {
        foreach (var child in ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>())
            SendUnloaded(child);
        if (element is VisualElement visual && IsLoadedFired?.GetValue(visual) is true)
            SendUnloadedMethod?.Invoke(visual, null);
    }

    static readonly MethodInfo SendLoadedMethod = typeof(VisualElement).GetMethod("SendLoaded",
        BindingFlags.Instance | BindingFlags.NonPublic, Type.EmptyTypes);

    static readonly PropertyInfo IsLoadedFired = typeof(VisualElement).GetProperty("IsLoadedFired",
        BindingFlags.Instance | BindingFlags.NonPublic);

    /// <summary>Sends Loaded to the element and its descendants that have not had it yet.</summary>
    internal static void SendLoaded(Element element)
    {
        if (element is VisualElement visual && IsLoadedFired?.GetValue(visual) is false)
            SendLoadedMethod?.Invoke(visual, null);
        foreach (var child in ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>())
            SendLoaded(child);
    }

    internal static void Attach(IElement element, IMauiContext context)
    {
        if (element.Handler != null)
            return;
        IElementHandler handler = element switch
        {
            IWindow => new HeadlessWindowHandler(),
            IApplication => new HeadlessApplicationHandler(),
            IView => new HeadlessViewHandler(),
            _ => null,
        };
        if (handler == null)
            return;
        handler.SetMauiContext(context);
        element.Handler = handler;
    }

    /// <summary>The window's services plus the answers to DisplayAlert/ActionSheet/Prompt, which MAUI looks up by key.</summary>
    sealed class HostServices : IServiceProvider, IKeyedServiceProvider
    {
        readonly IServiceProvider _inner;

        public HostServices(IServiceProvider inner) => _inner = inner;

        public object GetService(Type serviceType) => _inner.GetService(serviceType);

        public object GetKeyedService(Type serviceType, object serviceKey) => serviceKey switch
        {
            "Microsoft.Maui.Controls.DisplayAlert" => (Func<Page, AlertArguments, Task<bool>>)AnswerAlert,
            "Microsoft.Maui.Controls.DisplayActionSheet" => (Func<Page, ActionSheetArguments, Task<string>>)AnswerActionSheet,
            "Microsoft.Maui.Controls.DisplayPrompt" => (Func<Page, PromptArguments, Task<string>>)AnswerPrompt,
            _ => (_inner as IKeyedServiceProvider)?.GetKeyedService(serviceType, serviceKey),
        };

        public object GetRequiredKeyedService(Type serviceType, object serviceKey) =>
            GetKeyedService(serviceType, serviceKey)
            ?? throw new InvalidOperationException($"No service {serviceType} under the key {serviceKey}");
    }

    static async Task<bool> AnswerAlert(Page page, AlertArguments a)
    {
        var answer = await AskAsync(new HeadlessQuestion(QuestionKind.Alert, a.Title, a.Message,
            new[] { a.Accept, a.Cancel }.Where(b => !string.IsNullOrEmpty(b)).ToList(), a.Cancel, null));
        return a.Accept != null && string.Equals(answer, a.Accept, StringComparison.OrdinalIgnoreCase);
    }

    static async Task<string> AnswerActionSheet(Page page, ActionSheetArguments a)
    {
        var choices = new[] { a.Destruction }.Concat(a.Buttons ?? []).Append(a.Cancel).Where(b => !string.IsNullOrEmpty(b)).ToList();
        var answer = await AskAsync(new HeadlessQuestion(QuestionKind.ActionSheet, a.Title, null, choices, a.Cancel, null));
        return answer ?? a.Cancel;
    }

    static Task<string> AnswerPrompt(Page page, PromptArguments a) =>
        AskAsync(new HeadlessQuestion(QuestionKind.Prompt, a.Title, a.Message,
            new[] { a.Accept, a.Cancel }.Where(b => !string.IsNullOrEmpty(b)).ToList(), a.Cancel, a.InitialValue));
}

/// <summary>A handler with no platform view: enough for MAUI to treat the element as shown.</summary>
sealed class HeadlessViewHandler : ViewHandler<IView, object>
{
    static readonly PropertyMapper<IView, HeadlessViewHandler> Mapper = new();

    static readonly CommandMapper<IView, HeadlessViewHandler> Commands = new()
    {
        // A NavigationPage with a handler waits for the platform to finish each navigation.
        [nameof(IStackNavigation.RequestNavigation)] = (handler, view, request) =>
            HeadlessPlatform.Ui.Post(_ => ((IStackNavigation)view).NavigationFinished(((NavigationRequest)request).NavigationStack), null),
        // A ScrollView with a handler waits for the platform to finish scrolling.
        [nameof(IScrollView.RequestScrollTo)] = (handler, view, request) =>
            HeadlessPlatform.Ui.Post(_ => (view as IScrollView)?.ScrollFinished(), null),
    };

    public HeadlessViewHandler() : base(Mapper, Commands) { }

    protected override object CreatePlatformView() => new();
}

// A web view: a page served on this machine (the app's own local server) is fetched and reported Navigated as a
// platform web view does; pages elsewhere (no internet here) stay unloaded. Scripts run nowhere and return nothing.
sealed class HeadlessWebViewHandler : ViewHandler<IView, object>
{
    static readonly System.Net.Http.HttpClient Http = new();
    static void Load(IView view)
    {
        if (view is WebView { Source: UrlWebViewSource { Url: { } url } } web && Uri.TryCreate(url, UriKind.Absolute, out var uri) && uri.IsLoopback)
            Task.Run(async () =>
            {
                bool ok;
                try { ok = (await Http.GetAsync(uri)).IsSuccessStatusCode; } catch (HttpRequestException) { ok = false; }
                HeadlessPlatform.Ui.Post(_ => ((IWebView)web).Navigated(WebNavigationEvent.NewPage, url, ok ? WebNavigationResult.Success : WebNavigationResult.Failure), null);
            });
    }
    static readonly PropertyMapper<IView, HeadlessWebViewHandler> Mapper = new() { [nameof(IWebView.Source)] = (h, v) => Load(v) };
    static readonly CommandMapper<IView, HeadlessWebViewHandler> Commands = new()
    {
        [nameof(IWebView.EvaluateJavaScriptAsync)] = (h, v, r) => ((EvaluateJavaScriptAsyncRequest)r).SetResult(null),
        [nameof(IWebView.Reload)] = (h, v, r) => Load(v),
    };
    public HeadlessWebViewHandler() : base(Mapper, Commands) { }
    protected override object CreatePlatformView() => new();
}

sealed class HeadlessWindowHandler : ElementHandler<IWindow, object>
{
    public HeadlessWindowHandler() : base(new PropertyMapper<IWindow, HeadlessWindowHandler>()) { }

    protected override object CreatePlatformElement() => new();
}

#pragma warning disable CS0612
/// <summary>Font sizes by name for Device.GetNamedSize, which a platform gives.</summary>
sealed class NamedSizes : IFontNamedSizeService
{
    public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
    {
        NamedSize.Micro => 10, NamedSize.Small => 12, NamedSize.Large => 22, _ => 16,
    };
}
#pragma warning restore CS0612

sealed class HeadlessApplicationHandler : ElementHandler<IApplication, object>
{
    public HeadlessApplicationHandler() : base(new PropertyMapper<IApplication, HeadlessApplicationHandler>()) { }

    protected override object CreatePlatformElement() => new();
}
