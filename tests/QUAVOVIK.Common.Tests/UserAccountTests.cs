using System.Globalization;
using System.Reflection;
using HeadlessHost;
using Microsoft.Extensions.DependencyInjection;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.UserAccount;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Domain;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.User;
using QUAVOVIK.MAUI.Ecosystem.Common.Logic;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.Common.Tests;

/// <summary>
/// The 012 pages and view models on the headless phone (stubs/HeadlessHost), against the back-end stand-in: a Shell
/// with 012's routes and dependency registrations, as an app joins them.
/// </summary>
public sealed class AccountPhone : IAsyncLifetime
{
    private readonly EcosystemServerFixture _server = new();
    private MauiApp _app;
    private Window _window;

    public string Url => _server.Url;

    /// <summary>The app's part of the login page: what it is handed after a successful login.</summary>
    public sealed class AppLogin : LoginViewModel
    {
        public UserInfo LoggedIn { get; private set; }
        public override Task AfterSuccessfulLogin(UserInfo user) => Task.FromResult(LoggedIn = user);
        public override Task OpenNavigationMenuAction() => Task.CompletedTask;
    }

    /// <summary>The app's language filter: the ecosystem languages that CommonResources has.</summary>
    private sealed class ResxLanguages : LanguageAggregatorHelper
    {
        public override List<Language> ManageLanguageBetweenEcosystemAndResx(List<Language> ecosystemLanguages) =>
            ecosystemLanguages.Where(l => LanguageExistanceHelper.GetAvailableLanguagesByResourceManager(CommonResources.ResourceManager).Contains(l.Code)).ToList();
    }

    /// <summary>The app-wide resources the pages name, as plain values.</summary>
    private sealed class TestApp : Application
    {
        public TestApp()
        {
            foreach (var key in new[] { "PrimaryBackground", "SecondaryBackground" })
                Resources[key] = new SolidColorBrush(Colors.White);
            foreach (var key in new[] { "GreyColor", "GreyDarkColor", "GreyLightColor", "BlueLightColor", "BlueDarkColor", "SecondaryBackgroundColor" })
                Resources[key] = Colors.Gray;
            foreach (var key in new[] { "EntryBorderStyle", "PrimaryButton", "SecondaryButton", "SecondaryTitleLabelStyle", "TitleLabelStyle",
                         "LightTitleLabelStyle", "LightTextLabelStyle", "ValueTextStyle", "LabelTextStyle", "SensorImageStyle", "RightArrowSettingStyle",
                         "SettingsCollectionListItemStyle", "ListGridBorderBaseStyle", "LoadMoreOnDemandLabelStyle", "BusyIndicatorLoadingStyle",
                         "HeaderLabelStyleAlternative", "CustomToolsPopupBasePathStyle", "CustomToolsHelpButtonInfoPathStyle" })
                Resources[key] = new Style(typeof(VisualElement));
            Resources["InvertedBoolConverter"] = new CommunityToolkit.Maui.Converters.InvertedBoolConverter();
        }

        protected override Window CreateWindow(IActivationState activationState) =>
            new(new Shell { Items = { new ShellContent { Route = "Home", Title = "Home", Content = new ContentPage { Title = "Home" } } } });
    }

    /// <summary>The e-mails the back end sends (it writes them on the console).</summary>
    private sealed class Mailbox(TextWriter console) : StringWriter
    {
        public readonly List<string> Mails = new();
        public TextWriter Console => console;

        public override void WriteLine(string value)
        {
            if (value?.StartsWith("[e-mail to ") == true)
                lock (Mails)
                    Mails.Add(value);
            console.WriteLine(value);
        }
    }

    private readonly Mailbox _mailbox = new(Console.Out);

    /// <summary>The last word of the last e-mail sent to the address (the code or password it gives).</summary>
    public string LastMailWord(string email)
    {
        lock (_mailbox.Mails)
            return _mailbox.Mails.Last(m => m.StartsWith($"[e-mail to {email}]")).Split(' ')[^1];
    }

    public async Task InitializeAsync()
    {
        Console.SetOut(_mailbox);
        await _server.InitializeAsync();
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-BE");
        HeadlessPlatform.Start(Path.Combine(Path.GetTempPath(), "quavovik-account-tests", Guid.NewGuid().ToString("N")), GetType().Assembly);
        HeadlessPlatform.Output = _ => { };
        _app = HeadlessPlatform.Ui.Invoke(() =>
        {
            var builder = MauiApp.CreateBuilder();
            builder.UseMauiApp<TestApp>();
            CommonUserAccountInitializer.RegisterDependencyInjection(builder, _server.Url);
            builder.Services.AddSingleton<LanguageAggregatorHelper, ResxLanguages>();
            builder.Services.AddSingleton<LoginViewModel, AppLogin>();
            var app = builder.Build();
            CommonUserAccountInitializer.InitializeShellRouting();
            CommonUserAccountInitializer.InitializeDisconnectionAction(() => Task.FromResult(LoggedOut = true));
            return app;
        });
        DependencyResolver.SetServiceProvider(_app.Services);
        _window = HeadlessPlatform.OpenWindow(_app);
    }

    public async Task DisposeAsync()
    {
        await _server.DisposeAsync();
        Console.SetOut(_mailbox.Console);
    }

    public bool LoggedOut { get; set; }

    public AppLogin Login => (AppLogin)DependencyResolver.Resolve<LoginViewModel>();

    /// <summary>Back to the first page with the app's services (other tests hand DependencyResolver their own), then to the route.</summary>
    public async Task Start(string route)
    {
        DependencyResolver.SetServiceProvider(_app.Services);
        await HeadlessPlatform.Ui.InvokeAsync(async () =>
        {
            foreach (var popup in HeadlessPlatform.Popups)
                HeadlessPlatform.ClosePopup(popup);
            while (Shell.Current.Navigation.ModalStack.Count > 0)
                await Shell.Current.Navigation.PopModalAsync(false);
            await Shell.Current.GoToAsync("//Home", false);
            await Shell.Current.GoToAsync(route);
            return true;
        });
    }

    public Screen Read() => HeadlessPlatform.Ui.Invoke(() =>
    {
        HeadlessPlatform.ShowPages(_window);
        return ScreenReader.Read(_window);
    });

    /// <summary>Waits until the screen shows the text (10 s at most) and returns it.</summary>
    public async Task<Screen> See(string text)
    {
        for (var i = 0; i < 100; i++)
        {
            var screen = Read();
            if (screen.Text.Contains(text))
                return screen;
            await Task.Delay(100);
        }
        throw new Xunit.Sdk.XunitException($"\"{text}\" not seen on the screen:\n{Read().Text}");
    }

    public async Task Type(string entry, string text) =>
        Do(UserActions.Find((await See(entry)).Targets, entry, TargetKind.Entry), t => UserActions.Type(t, text));

    public async Task Tap(string text) =>
        Do(UserActions.Find((await See(text)).Targets, text, TargetKind.Button, TargetKind.Tappable, TargetKind.Item), UserActions.Tap);

    /// <summary>Toggles the first check box or switch on the screen that shows the text.</summary>
    public async Task ToggleFirst(string text) =>
        Do((await See(text)).Targets.FirstOrDefault(t => t.Kind == TargetKind.Toggle), UserActions.Toggle);

    /// <summary>Types into the entry with the automation id (an entry without placeholder or label).</summary>
    public async Task TypeId(string automationId, string text)
    {
        for (var i = 0; i < 100 && !Read().Targets.Any(t => t.Element is Entry e && e.AutomationId == automationId); i++)
            await Task.Delay(100);
        Do(Read().Targets.FirstOrDefault(t => t.Element is Entry e && e.AutomationId == automationId), t => UserActions.Type(t, text));
    }

    /// <summary>Taps the tap area over the entry that shows the text (the form's pickers).</summary>
    public async Task TapOver(string entryText)
    {
        var targets = (await See(entryText)).Targets.ToList();
        var entry = targets.FindIndex(t => t.Element is Entry e && e.Text == entryText);
        Do(targets.Skip(entry + 1).First(t => t.Kind == TargetKind.Tappable), UserActions.Tap);
    }

    private static void Do(Target target, Func<Target, string> action)
    {
        Assert.NotNull(target);
        HeadlessPlatform.Ui.Invoke(() => action(target));
    }

    /// <summary>The view model of the page on top.</summary>
    public object ViewModel => HeadlessPlatform.Ui.Invoke(() => Read().Page.BindingContext);

    /// <summary>An account registered and confirmed on the back end.</summary>
    public async Task SignUp(string email, string password)
    {
        var users = new Users(Url);
        await users.RegisterUser(new User { Email = email, Password = password, Firstname = "Ann", Lastname = "Lee", CountryIsoCode = "BE", Phone = "+32470000000" });
        await users.TrustUser(email, LastMailWord(email));
    }

    /// <summary>The profile the back end keeps, read with the account's own login.</summary>
    public async Task<User> Profile(string email, string password)
    {
        var users = new Users(Url);
        users.SetUserToken((await users.LogonUser(email, password)).Data.WebToken);
        return (await users.GetUser(email)).Data;
    }

    private class Users(string url) : UserManager(url);

    /// <summary>Logs in on the login page as the user does.</summary>
    public async Task LogIn(string email, string password)
    {
        await Start("LoginPage");
        await Type(CommonResources.ACCOUNT_EMAIL_ADDRESS_PLACEHOLDER, email);
        await Type(CommonResources.ACCOUNT_PASSWORD, password);
        await Tap(CommonResources.GENERAL_LOGIN);
    }
}

[Collection(nameof(DependencyResolver))]
public class UserAccountTests(AccountPhone phone) : IClassFixture<AccountPhone>
{
    private static async Task Until(Func<bool> condition)
    {
        for (var i = 0; i < 100 && !condition(); i++)
            await Task.Delay(100);
        Assert.True(condition());
    }

    [Fact]
    public async Task A_wrong_password_is_refused_with_the_apps_message_and_the_right_one_logs_in()
    {
        await phone.SignUp("login@example.com", "Secret-1");

        await phone.LogIn("login@example.com", "wrong");
        await phone.See("(snackbar) " + CommonResources.LOGIN_FAILED + Environment.NewLine);
        await phone.Type(CommonResources.ACCOUNT_PASSWORD, "Secret-1");
        await phone.Tap(CommonResources.GENERAL_LOGIN);

        await Until(() => phone.Login.LoggedIn?.Email == "login@example.com");
        var saved = CommonUserManager.GetUserInfo();
        Assert.Equal("Ann", saved.Firstname);
        Assert.False(string.IsNullOrEmpty(saved.Token));
    }

    [Fact]
    public async Task An_account_is_created_through_every_step_confirmed_with_the_mailed_code_and_logs_in()
    {
        await phone.Start("LoginPage");
        await phone.Tap(CommonResources.CONNECTION_CREATE_ACCOUNT);
        await phone.See("English");
        await phone.Tap(CommonResources.GENERAL_NEXT);
        await phone.Type(CommonResources.ACCOUNT_FIRST_NAME_PLACEHOLDER, "Zoe");
        await phone.Type(CommonResources.ACCOUNT_LAST_NAME_PLACEHOLDER, "Martin");
        await phone.Type(CommonResources.ACCOUNT_COMPANY_PLACEHOLDER, "Doors Inc");
        await phone.Tap(CommonResources.GENERAL_NEXT);
        await phone.TapOver(CommonResources.ACCOUNT_UNIT_METERS);
        await phone.Tap(CommonResources.ACCOUNT_UNIT_INCHES);
        await phone.See("\"Belgium\"");
        await phone.Tap(CommonResources.GENERAL_NEXT);
        await phone.Type(CommonResources.ACCOUNT_EMAIL_ADDRESS_PLACEHOLDER, "zoe@example.com");
        await phone.Type("123456", "470123456");
        await phone.ToggleFirst(CommonResources.ACCOUNT_CONFIRM_CONDITIONS_USE_HYPERLINK);
        await phone.Tap(CommonResources.GENERAL_NEXT);
        await phone.Type(CommonResources.ACCOUNT_PASSWORD_PLACEHOLDER, "Secret-1");
        await phone.Type(CommonResources.ACCOUNT_CONFIRM_PASSWORD_PLACEHOLDER, "Secret-1");
        await phone.Tap(CommonResources.GENERAL_NEXT);
        await phone.See(CommonResources.CAPTCHA_ENTRY_PLACEHOLDER);
        // The user reads the text off the captcha picture.
        var captcha = (string)phone.ViewModel.GetType().GetField("_captchaText", BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(phone.ViewModel);
        await phone.Type(CommonResources.CAPTCHA_ENTRY_PLACEHOLDER, captcha.ToLowerInvariant());
        await phone.Tap(CommonResources.GENERAL_CONFIRM);
        await phone.See(CommonResources.ACCOUNT_CONFIRMATION_CODE_SENT);
        await phone.TypeId("NewAccountConfirmationPage_ConfirmationCode_Entry", phone.LastMailWord("zoe@example.com"));
        await phone.Tap(CommonResources.GENERAL_NEXT);
        await phone.See("(snackbar) " + CommonResources.ACCOUNT_CREATION_SUCCESS);
        await phone.See("[//Home]");
        Assert.Equal("zoe@example.com", CommonUserManager.GetUserInfo().Email);
        var user = await phone.Profile("zoe@example.com", "Secret-1");
        Assert.Equal(("Zoe", "Martin", "Doors Inc", "BE", "+32470123456"), (user.Firstname, user.Lastname, user.Company, user.CountryIsoCode, user.Phone));
        Assert.Equal(("en-GB", "Imperial"), (user.Language.Code, user.UnitSystem.Name));
        Assert.Equal("True", user.Parameters.Single(p => p.Name == "PrivacyPolicyAccepted").Value);

        await phone.LogIn("zoe@example.com", "Secret-1");
        await Until(() => phone.Login.LoggedIn?.Email == "zoe@example.com");
        Assert.Equal(UserUnitsSystem.Imperial, phone.Login.LoggedIn.UserUnitsSystem);
    }

    [Fact]
    public async Task The_profile_is_shown_edited_and_read_back_from_the_back_end_then_the_user_logs_out()
    {
        await phone.SignUp("profile@example.com", "Secret-1");
        await phone.LogIn("profile@example.com", "Secret-1");
        await Until(() => phone.Login.LoggedIn?.Email == "profile@example.com");

        await phone.Start("UserProfilePage");
        await phone.Tap(CommonResources.ACCOUNT_FIRST_NAME);
        await phone.TypeId("EditDataPage_NavigationTitle_Entry", "Anna");
        await phone.Tap(CommonResources.GENERAL_CONFIRM);
        await phone.Tap(CommonResources.ACCOUNT_PHONE_NUMBER);
        await phone.Type("123456", "471999999");
        await phone.Tap(CommonResources.GENERAL_CONFIRM);
        await phone.See("+32471999999");
        await phone.Tap(CommonResources.PROFILE_UPDATE_PROFILE);
        await phone.See("(snackbar) " + CommonResources.GENERAL_OPERATION_SUCCEEDED);
        var profile = await phone.Profile("profile@example.com", "Secret-1");
        Assert.Equal(("Anna", "+32471999999"), (profile.Firstname, profile.Phone));

        await phone.Tap(CommonResources.PROFILE_CHANGE_PASSWORD);
        await phone.TypeId("EditPasswordPage_OldPassword_Entry", "Secret-1");
        await phone.TypeId("EditPasswordPage_NewPassword_Entry", "Secret-22");
        await phone.TypeId("EditPasswordPage_ConfirmNewPassword_Entry", "Secret-22");
        await phone.Tap(CommonResources.GENERAL_CONFIRM);
        await phone.See(CommonResources.GENERAL_DISCONNECT);
        Assert.Equal("Anna", (await phone.Profile("profile@example.com", "Secret-22")).Firstname);

        await phone.Tap(CommonResources.GENERAL_DISCONNECT);
        await phone.Tap(CommonResources.GENERAL_CONFIRM);
        await Until(() => phone.LoggedOut);
        Assert.Null(CommonUserManager.GetUserInfo());
    }

    [Fact]
    public async Task A_forgotten_password_is_reset_and_the_mailed_one_logs_in()
    {
        await phone.SignUp("reset@example.com", "Secret-1");

        await phone.Start("LoginPage");
        await phone.Type(CommonResources.ACCOUNT_EMAIL_ADDRESS_PLACEHOLDER, "reset@example.com");
        await phone.Tap(CommonResources.CONNECTION_FORGOT_PASSWORD);
        await phone.Tap(CommonResources.GENERAL_CONTINUE);
        await phone.Tap(CommonResources.POPUP_EMAIL_CHECK_MAIL_BACK_SIGN_IN);
        await phone.See(CommonResources.CONNECTION_FORGOT_PASSWORD);
        await phone.Type(CommonResources.ACCOUNT_PASSWORD, phone.LastMailWord("reset@example.com"));
        await phone.Tap(CommonResources.GENERAL_LOGIN);

        await Until(() => phone.Login.LoggedIn?.Email == "reset@example.com");
    }
}
