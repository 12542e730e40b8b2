/*
 * Changes the sensor's Bluetooth password, in the shape of the Barracuda app's page whose texts this app's resources
 * hold: six digits not starting with 0, typed twice (the form refuses any other value), or the factory password read
 * from the sensor's dump. After a confirmation popup the password is written; the sensor then asks for it, so the app
 * disconnects and goes back to its first page.
 */
using System.ComponentModel.DataAnnotations;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.GUI.Common.LoaderPopup;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using QUAVOVIK.Teldabex.App.Helpers;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.App.ViewModels.Common;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Domain.Dump;
using QUAVOVIK.Teldabex.Dump.Logic.Interface;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.Teldabex.Logic.ServiceMode;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using MvvmHelpers.Commands;
using Telerik.Maui.Controls;

namespace QUAVOVIK.Teldabex.App.ViewModels.Others;

[ObservableObject]
public partial class ChangeBluetoothPasswordViewModel : BleCommonBaseViewModel
{
    /// <summary>
    /// Used only by the reset path, to read the factory password from the sensor's dump.
    /// </summary>
    private readonly IDumpFetcher _dumpFetcher;
    private string _password;
    private string _confirmPassword;

    /// <summary>
    /// Set from the view. ConfirmCommandAction calls ValidateChanges on it, so it must be assigned
    /// before ConfirmCommand runs.
    /// </summary>
    public RadDataForm DataForm { get; set; }

    public AsyncCommand ConfirmCommand { get; set; }

    public AsyncCommand ResetToDefaultCommand { get; set; }

    public AsyncCommand PasswordRulesInfoCommand { get; set; }

    public ChangeBluetoothPasswordViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter, IDumpFetcher dumpFetcher) : base(commandFetcher, commandWriter)
    {
        _dumpFetcher = dumpFetcher;
        ConfirmCommand = new AsyncCommand(ConfirmCommandAction);
        ResetToDefaultCommand = new AsyncCommand(ResetToDefaultCommandAction);
        PasswordRulesInfoCommand = new AsyncCommand(PasswordRulesInfo);
    }

    /// <summary>
    /// The pattern accepts exactly six digits with a first digit from 1 to 9. For example, "123456"
    /// passes, while "012345" and "12345" fail.
    /// </summary>
    [Required(ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = nameof(CommonResources.VALIDATION_REQUIRED))]
    [RegularExpression("^[1-9]{1}[0-9]{5}$", ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = nameof(CommonResources.VALIDATION_INCORRECT_FORMAT))]
    [Display(Name = nameof(AppResources.PASSWORD_NEW_PASSWORD), ResourceType = typeof(AppResources))]
    public string Password
    {
        get => _password;
        set => SetProperty(ref _password, value);
    }

    /// <summary>
    /// These annotations are checked only through DataForm validation, so the reset path never
    /// checks them.
    /// </summary>
    [Required(ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = nameof(CommonResources.VALIDATION_REQUIRED))]
    [Compare(nameof(Password), ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = nameof(CommonResources.VALIDATION_FIELDS_DIFFERENT))]
    [Display(Name = nameof(AppResources.PASSWORD_CONFIRM_NEW_PASSWORD), ResourceType = typeof(AppResources))]
    public string ConfirmPassword
    {
        get => _confirmPassword;
        set => SetProperty(ref _confirmPassword, value);
    }

    private async Task ConfirmCommandAction()
    {
        // Validation runs first, so an invalid form never reaches the confirmation popup.
        if (!DataForm.ValidateChanges() || !await Confirm(CommonResources.POPUP_MESSAGE_ARE_YOU_SURE))
            return;

        await UpdatePassword();
    }

    private async Task ResetToDefaultCommandAction()
    {
        // Reset skips form validation because the password is taken from the dump, not typed.
        if (await Confirm(AppResources.POPUP_MESSAGE_ARE_YOU_SURE_DEFAULT_VALUE))
            await UpdatePassword(true);
    }

    /// <summary>
    /// Only the title varies between the two callers. On iOS an extra paragraph is appended to the
    /// message. The popup's result is the user's confirmation.
    /// </summary>
    private async Task<bool> Confirm(string title)
    {
        string confirmMessage = AppResources.POPUP_MESSAGE_CHANGE_BLE_PASSWORD_CONFIRMATION;
        if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
            confirmMessage += $"\n\n{AppResources.POPUP_MESSAGE_CHANGE_BLE_PASSWORD_IOS}";

        return await PopupGenerator.Show(new MessagePopup(confirmMessage, EnumAlertLevel.Request.ToString(), true,
            CommonResources.GENERAL_CONFIRM, CommonResources.GENERAL_CANCEL, title));
    }

    private async Task UpdatePassword(bool resetToDefaultPassword = false)
    {
        var loader = new LoaderPopupPage(CommonResources.GENERAL_PLEASE_WAIT);
        // The loader is shown without awaiting, since awaiting would block until it closes. Every
        // exit path below closes it explicitly.
        _ = Shell.Current.ShowPopupAsync(loader);

        if (resetToDefaultPassword)
        {
            // A null dump value aborts with an error. Otherwise Password is overwritten with the
            // factory value, which also updates the bound field before the write.
            var factoryPassword = await _dumpFetcher.GetCurrentDumpValue(UserParameter.UserPassword);
            if (factoryPassword == null)
            {
                SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
                loader.Close();
                return;
            }

            Password = factoryPassword.FactoryValue.ToString();
        }

        // Parsing relies on Password holding digits only, which the regex guarantees on the
        // confirm path. Any non-success report aborts, and the connection is left as it was.
        var report = await CommandWriter.Write(CommandType.UserPassword, uint.Parse(Password));
        if (report.Status != MessageReportStatus.Success)
        {
            SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
            loader.Close();
            return;
        }

        // Wait for the device to switch state
        await Task.Delay(2500);

        SnackBarNotifier.Notify(SnackBarType.Success, CommonResources.GENERAL_OPERATION_SUCCEEDED, 2);
        loader.Close();

        // Only after a successful write and the wait is the watcher stopped and the sensor
        // disconnected.
        ServiceModeWatcher.Stop();
        await SensorDisconnector.DisconnectFromSensor();
        GoToRootPage(true);
    }

    private async Task PasswordRulesInfo()
    {
        // Lists the same two rules that the Password regex enforces.
        await PopupGenerator.Show(new MessagePopup(null, EnumAlertLevel.Info.ToString(), true, CommonResources.GENERAL_UNDERSTAND, null,
            CommonResources.RULES_PASSWORD_TITLE, null, [CommonResources.RULES_6_DIGITS, CommonResources.RULES_NOT_START_WITH_0]));
    }
}
