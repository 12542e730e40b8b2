/*
 * Drives the Barracuda app's account screens through the shared headless phone, tapping and typing
 * by resource text as a user would. It then checks the screen, the saved user info or the back-end
 * profile. Each test makes its own account with SignUp, then calls NewPhone to start from a fresh
 * install before logging in. This lets the tests of the "App" collection run one after another on
 * the same app without depending on each other's login.
 */
using Plugin.BLE.Simulation;
using QUAVOVIK.Barracuda.App;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Domain;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Tests;

namespace QUAVOVIK.Barracuda.Tests;

[Collection("App")]
public class AccountTests(BarracudaPhone phone)
{
    /// <summary>
    /// Builds the main page's greeting from the same format resource the app uses, so Hi("Ann")
    /// matches the text shown once a user named Ann is logged in.
    /// </summary>
    private static string Hi(string firstname) => string.Format(CommonResources.DEVICE_LIST_HI_MESSAGE, firstname);

    [Fact]
    public async Task The_first_run_shows_the_onboarding_then_login_later_runs_skip_it_and_a_kept_login_opens_the_main_page()
    {
        // With onBoardingSeen: false this is a first run, so two onboarding pages come before the
        // login page, which is recognised by its forgot-password link.
        await phone.NewPhone(onBoardingSeen: false);
        await phone.See(AppResources.ONBOARDING_EASE_CONFIG);
        await phone.Tap(CommonResources.GENERAL_CONTINUE);
        await phone.See(AppResources.ONBOARDING_SMART_TEACHIN);
        await phone.Tap(CommonResources.GENERAL_CONTINUE);
        await phone.See(CommonResources.CONNECTION_FORGOT_PASSWORD);

        await phone.Restart();
        // After a restart the login page must appear directly, and its screen text must not
        // contain the onboarding page's name.
        Assert.DoesNotContain("OnBoardingPage", (await phone.See(CommonResources.CONNECTION_FORGOT_PASSWORD)).Text);

        // A user saved with a token valid for one more day is a kept login, so the next restart
        // skips the login page and greets the user.
        CommonUserManager.SaveUserInfo(new UserInfo { Firstname = "Ann", Email = "ann@example.com", Token = "kept", TokenMaxValidityDate = DateTime.UtcNow.AddDays(1) });
        await phone.Restart();
        await phone.See(Hi("Ann"));
    }

    [Fact]
    public async Task Empty_fields_and_a_wrong_password_are_refused_with_the_apps_messages_and_the_right_one_opens_the_main_page()
    {
        // The accounts signed up here greet as Ann, the name the main page is later expected to
        // show.
        await phone.SignUp("login@example.com", "Secret-1");
        await phone.NewPhone();

        await phone.Tap(CommonResources.GENERAL_LOGIN);
        // Tapping login with both fields empty must show the required-field validation.
        await phone.See(CommonResources.VALIDATION_REQUIRED);
        await phone.LogIn("login@example.com", "wrong");
        // Snackbar messages appear in the screen text prefixed with "(snackbar) ".
        await phone.See("(snackbar) " + CommonResources.LOGIN_FAILED);
        await phone.LogIn("login@example.com", "Secret-1");

        await phone.See(Hi("Ann"));
        Assert.Equal("login@example.com", CommonUserManager.GetUserInfo().Email);
    }

    [Fact]
    public async Task A_forgotten_password_is_reset_and_the_mailed_one_logs_in()
    {
        await phone.SignUp("reset@example.com", "Secret-1");
        await phone.NewPhone();

        await phone.Type(CommonResources.ACCOUNT_EMAIL_ADDRESS_PLACEHOLDER, "reset@example.com");
        await phone.Tap(CommonResources.CONNECTION_FORGOT_PASSWORD);
        await phone.Tap(CommonResources.GENERAL_CONTINUE);
        await phone.Tap(CommonResources.POPUP_EMAIL_CHECK_MAIL_BACK_SIGN_IN);
        // The new password is the last word of the latest mail sent to the address, so logging in
        // with it shows the reset reached the back end.
        await phone.LogIn("reset@example.com", phone.LastMailWord("reset@example.com"));

        await phone.See(Hi("Ann"));
    }

    [Fact]
    public async Task The_profile_is_edited_and_read_back_from_the_back_end_and_the_mail_change_logs_out_disconnecting_the_sensor()
    {
        await phone.SignUp("profile@example.com", "Secret-1");
        await phone.NewPhone();
        await phone.LogIn("profile@example.com", "Secret-1");
        await phone.See(Hi("Ann"));
        var sensor = DependencyResolver.Resolve<IBluetoothCommunicator>();
        // The sensor is connected through the app's own Bluetooth communicator, so the later mail
        // change can be checked to disconnect it.
        Assert.True((await sensor.ConnectToDevice(SimulatedSensors.Barracuda.Id)).Success);

        await phone.Tap("menu_tab_icon");
        await phone.Tap(CommonResources.MENU_PROFILE);
        await phone.Tap(CommonResources.ACCOUNT_FIRST_NAME);
        await phone.TypeId("EditDataPage_NavigationTitle_Entry", "Anna");
        await phone.Tap(CommonResources.GENERAL_CONFIRM);
        await phone.Tap(CommonResources.ACCOUNT_PHONE_NUMBER);
        // The phone entry is found by its shown "123456" text, and the nine digits typed come back
        // from the back end with "+32" in front.
        await phone.Type("123456", "471999999");
        await phone.Tap(CommonResources.GENERAL_CONFIRM);
        await phone.Tap(CommonResources.PROFILE_UPDATE_PROFILE);
        await phone.See("(snackbar) " + CommonResources.GENERAL_OPERATION_SUCCEEDED);
        // Profile reads the account from the back end with the given credentials, so the check
        // covers what was stored rather than what the page shows.
        var profile = await phone.Profile("profile@example.com", "Secret-1");
        Assert.Equal(("Anna", "+32471999999"), (profile.Firstname, profile.Phone));

        await phone.Tap(CommonResources.PROFILE_CHANGE_PASSWORD);
        await phone.TypeId("EditPasswordPage_OldPassword_Entry", "Secret-1");
        await phone.TypeId("EditPasswordPage_NewPassword_Entry", "Secret-22");
        await phone.TypeId("EditPasswordPage_ConfirmNewPassword_Entry", "Secret-22");
        await phone.Tap(CommonResources.GENERAL_CONFIRM);
        await phone.See(CommonResources.GENERAL_DISCONNECT);
        // Reading the profile with the new password shows the change reached the back end and kept
        // the edited first name.
        Assert.Equal("Anna", (await phone.Profile("profile@example.com", "Secret-22")).Firstname);

        await phone.Tap(CommonResources.ACCOUNT_EMAIL_ADDRESS);
        await phone.TypeId("EditMailPage_DataValue_Entry", "anna@example.com");
        await phone.Tap(CommonResources.GENERAL_APPLY);
        await phone.Tap(CommonResources.PROFILE_UPDATE_PROFILE);
        // Confirming the mail change logs the user out: the login page returns, the sensor is
        // disconnected, no user info is kept, and a mail to the new address holds a link.
        await phone.Tap(CommonResources.GENERAL_UNDERSTAND);
        await phone.See(CommonResources.CONNECTION_FORGOT_PASSWORD);
        Assert.False(sensor.IsDeviceConnected());
        Assert.Null(CommonUserManager.GetUserInfo());
        Assert.StartsWith("http", phone.LastMailWord("anna@example.com"));
    }

    [Fact]
    public async Task A_profile_without_a_phone_number_gets_one()
    {
        // phone: null signs the account up with no phone number, so the profile page has to add
        // one rather than change it.
        await phone.SignUp("nophone@example.com", "Secret-1", phone: null);
        await phone.NewPhone();
        await phone.LogIn("nophone@example.com", "Secret-1");
        await phone.See(Hi("Ann"));

        await phone.Tap("menu_tab_icon");
        await phone.Tap(CommonResources.MENU_PROFILE);
        await phone.Tap(CommonResources.ACCOUNT_PHONE_NUMBER);
        await phone.Type("123456", "471999999");
        await phone.Tap(CommonResources.GENERAL_CONFIRM);
        await phone.Tap(CommonResources.PROFILE_UPDATE_PROFILE);
        await phone.See("(snackbar) " + CommonResources.GENERAL_OPERATION_SUCCEEDED);
        Assert.Equal("+32471999999", (await phone.Profile("nophone@example.com", "Secret-1")).Phone);
    }
}
