/*
 * Account tests drive the Teldabex app on the headless phone. One walks the whole sign-up wizard,
 * then checks the stored profile through the phone fixture. The other logs in, connects the
 * simulated sensor straight through the communicator, and logs out from the profile menu. Both
 * join the BluetoothGlueTests collection, so they never run beside tests sharing the BLE stack.
 */
using System.Reflection;
using Plugin.BLE.Simulation;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.App;
using QUAVOVIK.Tests;

namespace QUAVOVIK.Teldabex.Tests;

// One app per process, whose BLE stack the other tests share: one after the other.
[Collection(nameof(BluetoothGlueTests))]
public class AccountTests(TeldabexPhone phone) : IClassFixture<TeldabexPhone>
{
    /// <summary>
    /// The greeting on the main page, formatted with the first name; seeing it shows the user is
    /// in.
    /// </summary>
    private static string Hi(string firstname) => string.Format(CommonResources.DEVICE_LIST_HI_MESSAGE, firstname);

    [Fact]
    public async Task An_account_is_created_through_every_step_confirmed_with_the_mailed_code_and_opens_the_main_page()
    {
        await phone.NewPhone();
        await phone.Tap(CommonResources.CONNECTION_CREATE_ACCOUNT);
        await phone.See("English");
        await phone.Tap(CommonResources.GENERAL_NEXT);
        await phone.Type(CommonResources.ACCOUNT_FIRST_NAME_PLACEHOLDER, "Zoe");
        await phone.Type(CommonResources.ACCOUNT_LAST_NAME_PLACEHOLDER, "Martin");
        await phone.Type(CommonResources.ACCOUNT_COMPANY_PLACEHOLDER, "Doors Inc");
        await phone.Tap(CommonResources.GENERAL_NEXT);
        await phone.TapOver(CommonResources.ACCOUNT_UNIT_METERS);
        await phone.Tap(CommonResources.ACCOUNT_UNIT_INCHES);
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
        // The captcha text is read from the view model's private field and typed in lower case;
        // the confirmation goes through with it.
        await phone.Type(CommonResources.CAPTCHA_ENTRY_PLACEHOLDER, captcha!.ToLowerInvariant());
        await phone.Tap(CommonResources.GENERAL_CONFIRM);
        await phone.See(CommonResources.ACCOUNT_CONFIRMATION_CODE_SENT);
        // The confirmation code is the last word of the newest mail sent to the address.
        await phone.TypeId("NewAccountConfirmationPage_ConfirmationCode_Entry", phone.LastMailWord("zoe@example.com"));
        await phone.Tap(CommonResources.GENERAL_NEXT);

        await phone.See(Hi("Zoe"));
        var user = await phone.Profile("zoe@example.com", "Secret-1");
        // Inches, chosen earlier in the wizard, is stored as the Imperial unit system.
        Assert.Equal(("Zoe", "Martin", "Doors Inc", "Imperial"), (user.Firstname, user.Lastname, user.Company, user.UnitSystem.Name));
        // EndsWith, because the stored number may carry more in front of the typed digits.
        Assert.EndsWith("470123456", user.Phone);
        // The conditions toggle ticked in the wizard is stored as the PrivacyPolicyAccepted
        // parameter with the text True.
        Assert.Equal("True", user.Parameters.Single(p => p.Name == "PrivacyPolicyAccepted").Value);
    }

    [Fact]
    public async Task Login_opens_the_main_page_and_logging_out_disconnects_the_sensor()
    {
        await phone.SignUp("login@example.com", "Secret-1");
        await phone.NewPhone();
        await phone.LogIn("login@example.com", "Secret-1");
        // The greeting's name is the first name that the fixture's SignUp gives the account.
        await phone.See(Hi("Ann"));
        var sensor = DependencyResolver.Resolve<IBluetoothCommunicator>();
        // The sensor is connected directly rather than through the screens, so logging out is
        // checked against a live connection.
        Assert.True((await sensor.ConnectToDevice(SimulatedSensors.Teldabex.Id)).Success);

        await phone.Tap("menu_tab_icon");
        await phone.Tap(CommonResources.MENU_PROFILE);
        await phone.Tap(CommonResources.GENERAL_DISCONNECT);
        await phone.Tap(CommonResources.GENERAL_CONFIRM);

        await phone.See(CommonResources.CONNECTION_FORGOT_PASSWORD);
        // Logging out both drops the sensor and clears the stored user info.
        Assert.False(sensor.IsDeviceConnected());
        Assert.Null(CommonUserManager.GetUserInfo());
    }
}
