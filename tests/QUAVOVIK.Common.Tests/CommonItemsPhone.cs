/*
 * Hosts the shared diagnostics and favorites pages on a headless phone, with a real in-process
 * back end built over an in-memory store. InitializeAsync sets things up in this order: start the
 * server, register platform services and the culture, start the headless platform, build the MAUI
 * app on its UI thread with the small doubles below as services, point DependencyResolver at it,
 * and open the window. LogIn creates and signs in an account through the back end. Start returns
 * to Home and navigates to a page, and TapAfter picks a target by its position on screen.
 */
using System.Globalization;
using CommunityToolkit.Maui;
using CommunityToolkit.Mvvm.Messaging;
using EcosystemServer;
using HeadlessHost;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using QUAVOVIK.MAUI.CommonItems.Diagnostics;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.Domain;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.Logic;
using QUAVOVIK.MAUI.CommonItems.Favorites;
using QUAVOVIK.MAUI.CommonItems.Favorites.Domain;
using QUAVOVIK.MAUI.CommonItems.Favorites.Logic;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Domain;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Favorite;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.User;
using QUAVOVIK.MAUI.Ecosystem.Common.Logic;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Tests;
using Telerik.Maui.Controls.Compatibility;

namespace QUAVOVIK.Common.Tests;

/// <summary>
/// The 008 and 009 pages on the headless phone (stubs/HeadlessHost) against the back-end stand-in, joined as an app
/// joins them; the parts the apps give (report sender, local favorites, the ecosystem favorites manager, the
/// product's behaviours) are the small classes below.
/// </summary>
public sealed class CommonItemsPhone : PhoneScreen, IAsyncLifetime
{
    private WebApplication _server;
    private MauiApp _app;

    /// <summary>
    /// The server is created over this store, so LogIn can read a confirmation code straight from
    /// it under Store.Sync.
    /// </summary>
    internal EcosystemStore Store { get; } = new();
    public string Url { get; private set; }

    /// <summary>The reports handed to the app's sender.</summary>
    public sealed class ReportSender : IDiagnosticsReportSender, IDiagnosticsReportInitializer
    {
        /// <summary>
        /// Kept for the whole fixture, so tests compare counts relative to what was already there
        /// when they started.
        /// </summary>
        public readonly List<DiagnosticDataParameters> Sent = new();
        public Task<(bool IsSuccess, string ErrorMessage)> SendReport(DiagnosticDataParameters dataParameters, bool installerReport = false)
        {
            Sent.Add(dataParameters);
            // Every report counts as sent, with no error message.
            return Task.FromResult((true, (string)null));
        }
        public Task<string> GetSensorName() => Task.FromResult("Door sensor 7");
        public Task<string> GetTechnicalSupportMail() => Task.FromResult("support@example.com");
    }

    /// <summary>The favorites kept on the phone; applying one records the values sent to the sensor.</summary>
    public sealed class LocalFavorites : ILocalFavoriteManager
    {
        public readonly List<Favorite> Kept = new();
        public readonly List<Dictionary<int, string>> Applied = new();
        /// <summary>
        /// Always false, and nothing is stored.
        /// </summary>
        public Task<bool> CreateNewLocalFavorite(string name) => Task.FromResult(false);
        public List<Favorite> GetLocalFavorites() => Kept.ToList();
        public void AddFavorite(Favorite favorite) => Kept.Add(favorite);
        public bool UpdateLocalFavoriteName(long favoriteId, string newName) => false;
        /// <summary>
        /// Returns true only if at least one favorite with that id was removed.
        /// </summary>
        public bool DeleteLocalFavorite(long favoriteToDeleteId) => Kept.RemoveAll(f => f.Id == favoriteToDeleteId) > 0;
        /// <summary>
        /// Single throws if no kept favorite has the id, or if more than one does.
        /// </summary>
        public Task<ApplyFavoriteReport> ApplyLocalFavorite(long favoriteId) => ApplyFavorite(Kept.Single(f => f.Id == favoriteId));
        public Task<ApplyFavoriteReport> ApplyFavorite(Favorite favoriteToApply)
        {
            Applied.Add(favoriteToApply.FavoriteValues);
            // Sends one progress message marked completed before reporting success, so the apply
            // flow ends as it would after a real sensor write.
            WeakReferenceMessenger.Default.Send(new ApplyFavoriteProgressMessage(new ApplyFavoriteProgressionData { Completed = true }));
            return Task.FromResult(new ApplyFavoriteReport { Success = true });
        }
        public void ClearAllLocalFavorites() => Kept.Clear();
        public bool ReplaceLocalFavorite(Favorite favorite, long oldId)
        {
            // Returns true even when no favorite had the old id; the new one is added either way.
            DeleteLocalFavorite(oldId);
            Kept.Add(favorite);
            return true;
        }
    }

    /// <summary>The app's ecosystem favorites manager: offline favorites go online, online ones are kept on the phone.</summary>
    public sealed class AppFavorites(string url, LocalFavorites local) : FavoriteManager(url), IEcosystemFavoriteManager
    {
        public async Task<bool> CreateNewPreset(string name) =>
            (await CreatePresetAsync(new Favorite { Name = name, Preset = true, FavoriteValues = new() { [1] = "1" } })).Status == CalvinixReportStatus.Created;

        /// <summary>
        /// For example, with offline A (id 1) and online B (id 2): A is created on the back end and
        /// replaces id 1 locally under its new id, B is added locally, and the result is created A
        /// followed by B.
        /// </summary>
        public async Task<List<Favorite>> SynchronizeLocalAndOnlineFavorite(List<Favorite> offlineFavorites, List<Favorite> onlineFavorites)
        {
            var all = new List<Favorite>();
            // An id that exists in both lists is neither created nor added; it is only returned in
            // the online part.
            foreach (var offline in offlineFavorites.Where(f => onlineFavorites.All(o => o.Id != f.Id)))
            {
                var created = await CreateFavoriteAsync(offline);
                local.ReplaceLocalFavorite(created.Data, offline.Id);
                all.Add(created.Data);
            }
            foreach (var online in onlineFavorites.Where(o => offlineFavorites.All(f => f.Id != o.Id)))
                local.AddFavorite(online);
            all.AddRange(onlineFavorites);
            return all;
        }
    }

    public sealed class Behaviors : ISpecificFavoritesBehaviors
    {
        public bool CanCreatePreset => true;
        /// <summary>
        /// Version 3, the firmware version FavoritesTests gives the favorites it saves.
        /// </summary>
        public ushort CurrentFirmwareVersion => 3;
        public Task ShowLoadingPopup() => Task.CompletedTask;
        public Task AfterApplyingFavorite(bool success) => Task.CompletedTask;
    }

    public ReportSender Reports { get; } = new();
    public LocalFavorites Local { get; } = new();
    public Behaviors Behavior { get; } = new();
    public AppFavorites Favorites { get; private set; }

    /// <summary>The app-wide resources the pages name, as plain values.</summary>
    private sealed class TestApp : Application
    {
        /// <summary>
        /// Each key the pages look up gets a white brush, a grey colour or an empty style, so
        /// resource lookups resolve without the apps' themes.
        /// </summary>
        public TestApp()
        {
            foreach (var key in new[] { "PrimaryBackground", "SecondaryBackground" })
                Resources[key] = new SolidColorBrush(Colors.White);
            foreach (var key in new[] { "GreyColor", "GreyDarkColor", "GreyLightColor", "BlueLightColor", "BlueDarkColor", "SecondaryBackgroundColor" })
                Resources[key] = Colors.Gray;
            foreach (var key in new[] { "EntryBorderStyle", "PrimaryButton", "SecondaryButton", "SecondaryTitleLabelStyle", "TitleLabelStyle",
                         "LightTitleLabelStyle", "LightTextLabelStyle", "LighterTextLabelStyle", "ValueTextStyle", "LabelTextStyle",
                         "SettingsCollectionListItemStyle", "ListGridBorderBaseStyle", "LoadMoreOnDemandLabelStyle", "BusyIndicatorLoadingStyle",
                         "HeaderLabelStyleAlternative", "RightArrowSettingStyle" })
                Resources[key] = new Style(typeof(VisualElement));
        }

        /// <summary>
        /// A shell with a single Home route, the place Start navigates back to with "//Home".
        /// </summary>
        protected override Window CreateWindow(IActivationState activationState) =>
            new(new Shell { Items = { new ShellContent { Route = "Home", Title = "Home", Content = new ContentPage { Title = "Home" } } } });
    }

#pragma warning disable CS0612 // Device.GetNamedSize's service, obsolete as the callers' API is
    private sealed class NamedSizes : Microsoft.Maui.Controls.Internals.IFontNamedSizeService
    {
        /// <summary>
        /// Small is 12 and every other named size is 16.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size == NamedSize.Small ? 12 : 16;
    }
#pragma warning restore CS0612

    /// <summary>The file the user picks when the phone asks for a photo.</summary>
    public string PhotoToPick { get; set; }

    public async Task InitializeAsync()
    {
        // Port 0 lets the system pick a free port; the actual address is read back from the server
        // once it has started.
        _server = ServerApp.Create(["--urls", "http://127.0.0.1:0"], Store);
        await _server.StartAsync();
        Url = _server.Urls.First();
#pragma warning disable CS0612
        DependencyService.RegisterSingleton<Microsoft.Maui.Controls.Internals.IFontNamedSizeService>(new NamedSizes());
#pragma warning restore CS0612
        // Both default cultures are fixed so formatted texts are the same on every machine.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-BE");
        // A fresh folder named by a new Guid for each fixture, so runs never share app files.
        HeadlessPlatform.Start(Path.Combine(Path.GetTempPath(), "quavovik-items-tests", Guid.NewGuid().ToString("N")), GetType().Assembly);
        HeadlessPlatform.Output = _ => { };
        // Only media-picker questions are answered, with whatever PhotoToPick holds at that
        // moment; every other question gets null.
        HeadlessPlatform.Ask = q => Task.FromResult(q.Kind == QuestionKind.MediaPicker ? PhotoToPick : null);
        // Created before the builder because the same instance is registered as
        // IEcosystemFavoriteManager and is also used directly by tests.
        Favorites = new AppFavorites(Url, Local);
        // The app is built on the headless UI thread, the thread its pages will run on.
        _app = HeadlessPlatform.Ui.Invoke(() =>
        {
            var builder = MauiApp.CreateBuilder();
            builder.UseMauiApp<TestApp>().UseMauiCommunityToolkit().UseTelerik();
            builder.Services.AddSingleton<IDiagnosticsReportSender>(Reports);
            builder.Services.AddSingleton<IDiagnosticsReportInitializer>(Reports);
            builder.Services.AddSingleton<ILocalFavoriteManager>(Local);
            builder.Services.AddSingleton<IEcosystemFavoriteManager>(Favorites);
            builder.Services.AddSingleton<ISpecificFavoritesBehaviors>(Behavior);
            DataCollectDependencyRecorder.Register(builder, Url);
            CommonDiagnosticsInitializer.RegisterDependencyInjection(builder, Url);
            CommonFavoritesInitializer.RegisterDependencyInjection(builder, Url);
            var app = builder.Build();
            // Routes are registered after the build, so later Start calls can navigate to the
            // pages by name.
            CommonDiagnosticsInitializer.InitializeShellRouting();
            CommonFavoritesInitializer.InitializeShellRouting();
            return app;
        });
        DependencyResolver.SetServiceProvider(_app.Services);
        _window = HeadlessPlatform.OpenWindow(_app);
    }

    public async Task DisposeAsync() => await _server.DisposeAsync();

    /// <summary>An account registered, confirmed and logged in on the phone (the favorites manager holds its token).</summary>
    public async Task LogIn(string email)
    {
        // The back end requires these steps in order: register, confirm with the code from the
        // store, then log on to obtain a token.
        var users = new Users(Url);
        await users.RegisterUser(new User { Email = email, Password = "Secret-1", Firstname = "Ann", Lastname = "Lee", CountryIsoCode = "BE" });
        string code;
        // Taken under the store's lock because the server's request threads use the same store.
        lock (Store.Sync)
            code = Store.FindByEmail(email).ConfirmationCode;
        await users.TrustUser(email, code);
        var token = (await users.LogonUser(email, "Secret-1")).Data.WebToken;
        CommonUserManager.SaveUserInfo(new UserInfo { Email = email, Token = token });
        // Both the user manager and the favorites manager get the token; the favorites manager
        // sends it with its back-end calls.
        Favorites.SetUserToken(token);
        // Clears the previous account's favorites on the phone, so each login starts with none.
        Local.ClearAllLocalFavorites();
    }

    /// <summary>
    /// Only a concrete UserManager bound to the server's URL.
    /// </summary>
    private class Users(string url) : UserManager(url);

    /// <summary>Back to the first page with these services (other tests hand DependencyResolver their own), then to the route.</summary>
    public async Task Start(string route, Dictionary<string, object> parameters = null)
    {
        DependencyResolver.SetServiceProvider(_app.Services);
        await HeadlessPlatform.Ui.InvokeAsync(async () =>
        {
            // Modals are popped first, without animation, so the absolute Home route can replace
            // whatever page a previous test left open.
            while (Shell.Current.Navigation.ModalStack.Count > 0)
                await Shell.Current.Navigation.PopModalAsync(false);
            await Shell.Current.GoToAsync("//Home", false);
            // An empty dictionary is passed when none is given.
            await Shell.Current.GoToAsync(route, parameters ?? new());
            return true;
        });
    }

    /// <summary>Taps the first target named <paramref name="text"/> that comes after the line showing <paramref name="after"/>.</summary>
    public async Task TapAfter(string after, string text)
    {
        // See waits until the text is shown; the first line containing it marks where the search
        // for the target starts.
        var screen = await See(after);
        var line = screen.Text.Split('\n').First(l => l.Contains(after));
        var from = screen.Text.IndexOf(line, StringComparison.Ordinal);
        // Targets are found by their "#N " marker in the screen text. With two favorites each
        // showing the same More icon, the one after the named favorite's line is tapped.
        Do(screen.Targets.FirstOrDefault(t => t.Text == text && screen.Text.IndexOf($"#{t.Number} ", StringComparison.Ordinal) > from), UserActions.Tap);
    }
}
