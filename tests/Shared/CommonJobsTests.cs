/*
 * Runs the jobs both apps share as a user would, on the headless phone the AppPhone fixture
 * supplies, with a derived class giving the simulated sensor, menu texts, expected screen values
 * and ways to read and change two sensor settings. A test signs an account up on the back end,
 * starts a new phone through LoggedIn and, for sensor jobs, prepares the sensor and connects
 * through Connected. It then taps, types and waits on the screen, and checks the outcome in the
 * back end's Store, through its API, or in the platform output lines gathered in Said. The app and
 * DependencyResolver are shared across test classes, so DisposeAsync leaves the sensor
 * disconnected.
 */
using System.Net.Http.Json;
using System.Text.Json;
using HeadlessHost;
using Plugin.BLE.Simulation;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth;
using QUAVOVIK.MAUI.Ecosystem.Common.Logic;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using EcosystemServer;
using SkiaSharp;

namespace QUAVOVIK.Tests;

/// <summary>
/// The jobs both apps give through the shared libraries (favorites, diagnostics, notifications, user feedback, help),
/// each run as the user runs it in the app on the headless phone, with the simulated sensor and the back-end stand-in.
/// </summary>
public abstract class CommonJobsTests(AppPhone phone) : IAsyncLifetime
{
    /// <summary>
    /// Nothing per test: the AppPhone fixture has already built the app and started the back end.
    /// </summary>
    public Task InitializeAsync() => Task.CompletedTask;

    /// <summary>The tests after this one (of any class: the app is shared) find the sensor not connected.</summary>
    public async Task DisposeAsync()
    {
        // Only asks for a disconnect when a device is connected.
        if (DependencyResolver.Resolve<IBluetoothCommunicator>().IsDeviceConnected())
            await DependencyResolver.Resolve<IBluetoothCommunicator>().DisconnectFromDevice();
    }

    /// <summary>
    /// Name of the icon button on each favorite's row; TapAfter uses it to pick the row of a given
    /// favorite.
    /// </summary>
    protected const string More = "fav_more_horizontal_icon";
    /// <summary>
    /// Lines the headless platform outputs once LoggedIn hooks it, such as the phone actions the
    /// app asks for; each add is taken under its lock.
    /// </summary>
    protected readonly List<string> Said = new();

    /// <summary>
    /// Its Name is the text tapped on the search page to connect.
    /// </summary>
    protected abstract SimulatedSensor Sensor { get; }
    protected abstract string NotificationsItem { get; }
    /// <summary>
    /// Menu item tapped to open the favorites page.
    /// </summary>
    protected abstract string FavoritesItem { get; }
    /// <summary>
    /// URLs the help page must ask the phone to open for the usage conditions and the privacy
    /// policy.
    /// </summary>
    protected abstract (string Conditions, string Privacy) Legal { get; }

    /// <summary>Two settings of the sensor a favorite carries and its teach-in state, read through the app; other values set for the two.</summary>
    protected abstract Task<object> Setting();
    /// <summary>
    /// Writes the value straight onto the simulated sensor, not through the app, so the favorites
    /// test can make the sensor differ from a saved favorite.
    /// </summary>
    protected abstract void ChangeSetting(short millimetres);

    /// <summary>What the general, settings and log tabs show of the sensor.</summary>
    protected abstract (string General, string Setting, string Event) Shown { get; }

    /// <summary>The sensor as the user finds it (a Barracuda one is installed already).</summary>
    protected virtual void PrepareSensor()
    {
    }

    /// <summary>Logged in on a new phone: the main page.</summary>
    protected async Task LoggedIn(string email)
    {
        // Every account uses the password Secret-1, which Favorites also logs in with.
        await phone.SignUp(email, "Secret-1");
        await phone.NewPhone();
        // NewPhone only gives a fresh data folder and shell; the app's services and any connection
        // from an earlier test remain, so the sensor is freed before logging in.
        if (DependencyResolver.Resolve<IBluetoothCommunicator>().IsDeviceConnected())
            await DependencyResolver.Resolve<IBluetoothCommunicator>().DisconnectFromDevice();
        // From here on each line the platform outputs is kept in Said for the help and
        // notification checks.
        HeadlessPlatform.Output = line => { lock (Said) Said.Add(line); };
        await phone.LogIn(email, "Secret-1");
        // The search button's text shows once the login has reached the main page.
        await phone.See(CommonResources.DEVICE_LIST_SEARCH_SENSOR);
    }

    /// <summary>Logged in and connected to the sensor from the search page: the sensor's home.</summary>
    protected async Task Connected(string email)
    {
        await LoggedIn(email);
        // Set before the tap so the app finds the prepared state when it connects.
        PrepareSensor();
        await phone.Tap(CommonResources.DEVICE_LIST_SEARCH_SENSOR);
        await phone.Tap(Sensor.Name);
        await phone.See(CommonResources.GENERAL_DISCONNECT);
        // the connection ends with its loader: a tab chosen before then is turned back to the sensor's home
        await AppPhone.Until(() => !phone.Read().Text.Contains("~~ popup LoaderPopupPage"));
    }

    /// <summary>Disconnected from the sensor's home and connected again (whatever page the sensor's state opens).</summary>
    protected async Task Reconnect()
    {
        // Tapped twice: the second tap expects another target with the same text that the first
        // one brings up.
        await phone.Tap(CommonResources.GENERAL_DISCONNECT);
        await phone.Tap(CommonResources.GENERAL_DISCONNECT);
        await phone.Tap(CommonResources.DEVICE_LIST_SEARCH_SENSOR);
        await phone.Tap(Sensor.Name);
        // Waits on the connection and the loader rather than on a page text, since the page opened
        // depends on the sensor's state.
        await AppPhone.Until(() => DependencyResolver.Resolve<IBluetoothCommunicator>().IsDeviceConnected() && !phone.Read().Text.Contains("~~ popup LoaderPopupPage"));
    }

    protected Task OpenMenu() => phone.Tap("menu_tab_disabled_icon");

    /// <summary>The phone's back button, once the page shown has settled (a back during its navigation is lost).</summary>
    protected async Task Back()
    {
        await Task.Delay(500);
        await HeadlessPlatform.Ui.InvokeAsync(() => UserActions.Back(Application.Current!.Windows[0]));
    }

    /// <summary>
    /// Asserting the target first makes a missing one fail as a test assertion instead of as a null
    /// error inside the action, which runs on the UI thread.
    /// </summary>
    protected static void Do(Target target, Func<Target, string> action)
    {
        Assert.NotNull(target);
        HeadlessPlatform.Ui.Invoke(() => action(target));
    }

    /// <summary>
    /// See waits until the text shows; the target is then matched by text and kind together, so a
    /// label with the same text is not taken for the toggle or picker.
    /// </summary>
    protected async Task Act(string text, Func<Target, string> action, TargetKind kind) =>
        Do(UserActions.Find((await phone.See(text)).Targets, text, kind), action);

    /// <summary>Taps the first target named <paramref name="text"/> after the line showing <paramref name="after"/>.</summary>
    protected async Task TapAfter(string after, string text)
    {
        var screen = await phone.See(after);
        // Character offset where the first line containing after starts; a target counts as after
        // it when its #number marker occurs later in the screen text.
        var from = screen.Text.IndexOf(screen.Text.Split('\n').First(l => l.Contains(after)), StringComparison.Ordinal);
        // E.g. with Gate A's button marked #3 and Gate B's #7, TapAfter("Gate B", More) skips #3,
        // whose marker lies before Gate B's line, and taps #7.
        Do(screen.Targets.FirstOrDefault(t => t.Text == text && screen.Text.IndexOf($"#{t.Number} ", StringComparison.Ordinal) > from), UserActions.Tap);
    }

    protected async Task Choose(string favorite, string action)
    {
        // Opens the favorite's own more menu, picks the action and confirms it.
        await TapAfter(favorite, More);
        await phone.Tap(action);
        await phone.Tap(CommonResources.GENERAL_CONFIRM);
    }

    /// <summary>Names a new configuration; the dump of the sensor runs with its progression popup, closed at its end.</summary>
    protected async Task SaveConfiguration(string button, string name)
    {
        await phone.Tap(button);
        // The name entry has no placeholder or label, so it is found by automation id.
        await phone.TypeId("EditParameterPopup_ParameterValue_Entry", name);
        await phone.Tap(CommonResources.GENERAL_CONFIRM);
        await phone.See("(progress");
        Button close = null;
        // Waits for a visible button three parents below a DumpProgressionPopup, the popup's close
        // button at the end of the dump, and clicks it through IButton on the UI thread.
        await AppPhone.Until(() => (close = phone.Read().Targets.Select(t => t.Element).OfType<Button>()
            .FirstOrDefault(b => b.Parent?.Parent?.Parent?.GetType().Name == "DumpProgressionPopup" && b.IsVisible)) != null);
        HeadlessPlatform.Ui.Invoke(() => ((IButton)close).Clicked());
    }

    private sealed class Users(string url) : UserManager(url);

    private sealed class FavoritesOf(string url) : FavoriteManager(url);

    /// <summary>The names of the account's favorites (or of the presets) the back end holds.</summary>
    protected async Task<List<string>> Favorites(string email, bool presets = false)
    {
        // Lists through the back-end API with the account's own login, not through the app, so the
        // checks see what reached the back end; a null Data reads as no favorites.
        var favorites = new FavoritesOf(phone.Url);
        favorites.SetUserToken((await new Users(phone.Url).LogonUser(email, "Secret-1")).Data.WebToken);
        return ((presets ? await favorites.GetPresets() : await favorites.ListFavoritesAsync()).Data ?? []).Select(f => f.Name).ToList();
    }

    [Fact]
    public async Task Favorites_are_saved_from_the_sensor_listed_applied_back_shared_deleted_and_presets_published_and_imported()
    {
        const string author = AppPhone.PresetAuthor, friend = "friend.of.the.author@example.com";
        await phone.SignUp(friend, "Secret-1");
        await Connected(author);
        // In the Teldabex class this writes 2500 to the right width and -2500 to the left.
        ChangeSetting(2500);
        // Read through the app after the change, so the favorites saved next carry these values.
        var saved = await Setting();
        await phone.Tap(FavoritesItem);
        await SaveConfiguration(CommonResources.FAVORITES_SAVE_CONFIG, "Gate A");
        await SaveConfiguration(CommonResources.FAVORITES_SAVE_CONFIG, "Gate B");
        await phone.See("Gate B");
        // Ordered because the test does not rely on the order the back end lists them in.
        await AppPhone.Until(() => Favorites(author).Result.Order().SequenceEqual(["Gate A", "Gate B"]));

        // Applied on a sensor holding other values, the favorite's are there once connected again, the teach-in as it was
        ChangeSetting(4000);
        // Proves the sensor now differs, so equality after applying shows the favorite was written
        // to it.
        Assert.NotEqual(saved, await Setting());
        await Choose("Gate A", CommonResources.GENERAL_APPLY);
        await phone.See(CommonResources.FAVORITES_APPLY_IN_PROGRESS);
        await phone.See("Configuration applied successfully.");
        // Two backs leave the apply pages for the sensor's home, where Reconnect starts; the
        // settings are read only after reconnecting.
        await Back();
        await Back();
        await Reconnect();
        Assert.Equal(saved, await Setting());

        await phone.Tap(FavoritesItem);
        // Deleting Gate B must leave only Gate A on the back end.
        await Choose("Gate B", CommonResources.GENERAL_DELETE);
        await AppPhone.Until(() => Favorites(author).Result.SequenceEqual(["Gate A"]));
        await TapAfter("Gate A", More);
        await phone.Tap(CommonResources.GENERAL_SHARE);
        await phone.Type(CommonResources.ACCOUNT_EMAIL_ADDRESS_PLACEHOLDER, friend);
        await phone.Tap(CommonResources.GENERAL_SHARE);
        await phone.See("(snackbar) " + CommonResources.GENERAL_OPERATION_SUCCEEDED);
        await phone.Tap(CommonResources.FAVORITES_PRESETS);
        // The author is the account the back end lets publish presets.
        await SaveConfiguration(CommonResources.FAVORITES_CREATE_PRESET, "Factory gate");
        await AppPhone.Until(() => Favorites(author, presets: true).Result.Contains("Factory gate"));

        // The friend is told of the shared configuration, finds it, and imports the preset among theirs
        await Connected(friend);
        // A new phone logged in as the friend; the shared Gate A is reached from the
        // notifications.
        await phone.Tap("notification_icon");
        await phone.Tap("Gate A");
        // The creator's name is the first and last name SignUp registers for every account.
        await phone.See(string.Format(CommonResources.FAVORITES_CREATED_BY, "Ann Lee"));
        await Choose("Gate A", CommonResources.GENERAL_IMPORT_APPLY);
        await phone.See("Configuration applied successfully.");
        await Back();
        await phone.Tap(CommonResources.FAVORITES_PRESETS);
        await TapAfter("Factory gate", More);
        await phone.Tap(CommonResources.GENERAL_IMPORT);
        // The friend's own favorites now hold the imported Gate A and the preset.
        await AppPhone.Until(() => Favorites(friend).Result.Order().SequenceEqual(["Factory gate", "Gate A"]));
    }

    protected async Task AddPhoto()
    {
        // Any media picker question is answered with this photo, every other question with null.
        var photo = PhoneScreen.Photo();
        HeadlessPlatform.Ask = q => Task.FromResult(q.Kind == QuestionKind.MediaPicker ? photo : null);
        await phone.Tap(CommonResources.GENERAL_ADD_PHOTO);
        await phone.Tap(CommonResources.GENERAL_PHOTO_GALLERY);
    }

    [Fact]
    public async Task Diagnostics_show_the_sensors_values_settings_and_log_and_a_report_with_a_photo_reaches_support()
    {
        await Connected("diagnostics@example.com");
        await phone.Tap(CommonResources.MENU_DIAGNOSTIC);
        await phone.See(Shown.General);
        await phone.Tap(CommonResources.DIAGNOSTICS_ALL_SETTINGS);
        await phone.See(Shown.Setting);
        await phone.Tap(CommonResources.DIAGNOSTICS_EVENT_LOGS);
        await phone.Tap(Shown.Event);
        await phone.See(CommonResources.DIAGNOSTICS_EVENT_DETAILS_TITLE);
        await Back();

        // Counted before sending, so the new report is the one at that index.
        var sent = phone.Store.Reports.Count;
        await phone.Tap(CommonResources.DIAGNOSTICS_SEND_REPORT);
        await phone.FillReport();
        await AddPhoto();
        await phone.See("1/5");
        await phone.Tap(CommonResources.GENERAL_SEND);
        // Reports are read under Store.Sync, the lock of the back end's store.
        await AppPhone.Until(() => { lock (phone.Store.Sync) return phone.Store.Reports.Count > sent; });

        DiagnosticsReportRecord report;
        lock (phone.Store.Sync)
            report = phone.Store.Reports[sent];
        // The report carries the installer's account, the support address of the region, and as
        // CanNumber the value the general tab showed.
        Assert.Equal(("diagnostics@example.com", "support.europe@example.com", Shown.General), (report.Fields["InstallerEMail"], report.Fields["SupportTeamEMail"], report.Fields["CanNumber"]));
        Assert.Contains("Hall B", report.Fields["SupportReportJson"]);
        using var photo = SKBitmap.Decode(Assert.Single(report.Pictures));
        Assert.Equal((1440, 1080), (photo.Width, photo.Height));
    }

    /// <summary>
    /// Posts a notification straight to the back end's back-office endpoint; the response is not
    /// checked.
    /// </summary>
    private Task Publish(int category, string title, string content, string data = null) =>
        new HttpClient().PostAsJsonAsync(phone.Url + "/backoffice/notification", new { categoryId = category, title, content, data });

    [Fact]
    public async Task Notifications_are_counted_listed_and_opened_and_their_settings_kept_on_the_back_end()
    {
        await phone.SignUp("notified@example.com", "Secret-1");
        // The first carries its link as content, opened as a web page in the app; the second
        // carries it as data, which the app hands to the phone to open.
        await Publish(2, "Winter tips", "https://news.example/winter");
        await Publish(5, "New manual", "Download the manual", "https://news.example/manual.pdf");
        await Connected("notified@example.com");
        // Both unread notifications are counted; opening each brings the badge to 0.
        await phone.See("(badge 2)");
        await phone.Tap("notification_icon");
        await phone.Tap("Winter tips");
        await phone.See("(web page https://news.example/winter)");
        await Back();
        await phone.Tap("New manual");
        await AppPhone.Until(() => Said.Contains("[phone] would open https://news.example/manual.pdf"));
        await Back();
        await phone.See("(badge 0)");

        await OpenMenu();
        await phone.Tap(CommonResources.MENU_NOTIFICATIONS_SETTINGS);
        await phone.See($"[x] {CommonResources.NOTIFICATION_SETTINGS_NEWS_AND_TIPS}");
        // Unchecks news and tips; after confirming, the back end must hold NOTIFICATION_NEWS_TIPS
        // as False, and the settings page reopened shows the change kept and the favorites setting
        // still on.
        await Act(CommonResources.NOTIFICATION_SETTINGS_NEWS_AND_TIPS, UserActions.Toggle, TargetKind.Toggle);
        await phone.Tap(CommonResources.GENERAL_CONFIRM);
        await phone.See(NotificationsItem);
        await AppPhone.Until(() => phone.Profile("notified@example.com", "Secret-1").Result.Parameters.Single(p => p.Name == "NOTIFICATION_NEWS_TIPS").Value == "False");
        await phone.Tap(CommonResources.MENU_NOTIFICATIONS_SETTINGS);
        await phone.See($"[ ] {CommonResources.NOTIFICATION_SETTINGS_NEWS_AND_TIPS}");
        await phone.See($"[x] {CommonResources.NOTIFICATION_SETTINGS_FAVORITES}");
    }

    [Fact]
    public async Task User_feedback_goes_from_sharing_the_experience_through_the_form_to_thank_you_with_the_sensors_data()
    {
        await Connected("feedback@example.com");
        await OpenMenu();
        await phone.Tap(CommonResources.USERFEEDBACK_TITLE);
        await phone.Tap(CommonResources.GENERAL_START);
        // The form page opens with the English language parameter.
        await phone.See($"(web page {phone.Url}/feedback?lang=en)");

        // The form posts the answers; the page's script catches the response's id and goes to maui://idExtracted
        var answer = await new HttpClient().PostAsync(phone.Url + "/feedback/responses", new FormUrlEncodedContent([new("text", "Easy to set up")]));
        var id = JsonDocument.Parse(await answer.Content.ReadAsStringAsync()).RootElement.GetProperty("id").GetString();
        HeadlessPlatform.Ui.Invoke(() => UserActions.Web(Application.Current!.Windows[0], $"maui://idExtracted?id={id}"));

        await phone.See(CommonResources.GENERAL_THANK_YOU);
        await AppPhone.Until(() =>
        {
            // The whole store is serialized, fields included, and searched for the id as
            // freeIdentifier, which shows the app sent its feedback record under that id.
            lock (phone.Store.Sync)
                return JsonSerializer.Serialize<object>(phone.Store.Data, new JsonSerializerOptions { IncludeFields = true }).Contains($"\"freeIdentifier\":\"{id}\"");
        });
        await phone.Tap(CommonResources.GENERAL_FINISH);
        // Finish must return to the main tabbed page.
        await AppPhone.Until(() => phone.Read().Page.GetType().Name == "MainTabbedPage");
    }

    [Fact]
    public async Task Help_gives_each_regions_support_phone_and_mail_the_user_guide_faq_and_the_legal_documents()
    {
        // Only logged in: the help jobs need no sensor.
        await LoggedIn("help@example.com");
        await phone.Tap("menu_tab_icon");
        await phone.Tap(CommonResources.HELP_NAVIGATION_TITLE);
        await phone.See("North America");
        // The region chosen here decides the support phone and mail asked for next.
        await Act(CommonResources.HELP_SELECT_REGION, t => UserActions.Pick(t, "North America"), TargetKind.Picker);
        await phone.Tap(CommonResources.MENU_CONTACT_SUPPORT);
        await phone.Tap(CommonResources.MENU_SEND_EMAIL);
        // No call or e-mail is made; the platform outputs what it would do, gathered in Said.
        await AppPhone.Until(() => Said.Contains("[phone] would call +1 000 000 0000")
                                   && Said.Any(s => s.StartsWith("[phone] would write an e-mail to support.americas@example.com")));
        await phone.Tap(CommonResources.MENU_USER_GUIDE);
        await phone.See("(web page http");
        await Back();
        await Back();

        await phone.Tap(CommonResources.MENU_FAQ);
        await phone.See("(web page http");
        await Back();
        await phone.Tap(CommonResources.MENU_USAGE_CONDITIONS);
        await phone.Tap(CommonResources.MENU_DATA_PRIVACY_POLICY);
        // Both legal links must have been handed to the phone with the URLs the derived class
        // gives.
        await AppPhone.Until(() => Said.Contains("[phone] would open " + Legal.Conditions) && Said.Contains("[phone] would open " + Legal.Privacy));
    }
}
