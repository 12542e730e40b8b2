/*
 * View model for the page that changes the sensor's Bluetooth password. Confirm validates the
 * form, asks for confirmation and writes the typed password. Reset to default reads the factory
 * password from the device dump and writes that instead, without validating the form. Both paths
 * share UpdatePassword, which shows a loader, sends the UpdatePasswordBLE command, waits for the
 * device, then disconnects and navigates away. The other members toggle the show/hide icons and
 * the masking of the two password entries, and show the password rules.
 */
using System.ComponentModel.DataAnnotations;
using QUAVOVIK.Barracuda.App.Enums;
using QUAVOVIK.Barracuda.App.Notifiers;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Domain.Dump;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.Barracuda.Logic.Logger;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.GUI.Common.LoaderPopup;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Devices;
using MvvmHelpers.Commands;
using Telerik.Maui.Controls;
using Command = MvvmHelpers.Commands.Command;

namespace QUAVOVIK.Barracuda.App.ViewModels
{
	public class ChangeBluetoothPasswordViewModel : BleCommonBaseViewModel
	{
		private readonly IBluetoothCommunicator _bluetoothCommunicator;
		private readonly IDumpFetcher _dumpFetcher;
		private string _password;
		private string _confirmPassword;
		private bool _isVisiblePasswordIconVisible;
		private bool _isHiddenPasswordIconVisible;
		private bool _isPasswordEntryPasswordType;
		private bool _isVisibleConfirmPasswordIconVisible;
		private bool _isHiddenConfirmPasswordIconVisible;
		private bool _isConfirmPasswordEntryPasswordType;

		/// <summary>
		/// Assigned from outside. ConfirmCommandAction calls ValidateChanges on it, so it must be
		/// set before the confirm command runs.
		/// </summary>
		public RadDataForm DataForm { get; set; }

		public Command PreviousCommand { get; set; }

		public AsyncCommand ConfirmCommand { get; set; }

		public AsyncCommand ResetToDefaultCommand { get; set; }

		public Command ShowPasswordCommand { get; set; }

		public Command HidePasswordCommand { get; set; }

		public Command ShowConfirmPasswordCommand { get; set; }

		public Command HideConfirmPasswordCommand { get; set; }

		public AsyncCommand PasswordRulesInfoCommand { get; set; }

		public ChangeBluetoothPasswordViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter, IBluetoothCommunicator bluetoothCommunicator, IDumpFetcher dumpFetcher) : base(commandFetcher, commandWriter)
		{
			_bluetoothCommunicator = bluetoothCommunicator;
			_dumpFetcher = dumpFetcher;
			// Start state: both entries are masked and each shows its "visible" icon; the
			// show/hide commands then swap these.
			ShowVisiblePasswordIcon();
			IsPasswordEntryPasswordType = true;
			ShowVisibleConfirmPasswordIcon();
			IsConfirmPasswordEntryPasswordType = true;

			PreviousCommand = new Command(Previous);
			ConfirmCommand = new AsyncCommand(ConfirmCommandAction);
			ResetToDefaultCommand = new AsyncCommand(ResetToDefaultCommandAction);
			ShowPasswordCommand = new Command(ShowPassword);
			HidePasswordCommand = new Command(HidePassword);
			ShowConfirmPasswordCommand = new Command(ShowConfirmPassword);
			HideConfirmPasswordCommand = new Command(HideConfirmPassword);
			PasswordRulesInfoCommand = new AsyncCommand(PasswordRulesInfo);
		}

		/// <summary>
		/// The pattern accepts exactly six digits whose first digit is not zero: "123456" passes,
		/// while "023456" and "12345" fail. The largest accepted value, 999999, fits the uint that
		/// UpdatePassword parses the password into.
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
		/// Compare makes the form reject a confirmation that differs from Password.
		/// </summary>
		[Required(ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = nameof(CommonResources.VALIDATION_REQUIRED))]
		[Compare(nameof(Password), ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = nameof(CommonResources.VALIDATION_FIELDS_DIFFERENT))]
		[Display(Name = nameof(AppResources.PASSWORD_CONFIRM_NEW_PASSWORD), ResourceType = typeof(AppResources))]
		public string ConfirmPassword
		{
			get => _confirmPassword;
			set => SetProperty(ref _confirmPassword, value);
		}

		public bool IsVisiblePasswordIconVisible
		{
			get => _isVisiblePasswordIconVisible;
			set => SetProperty(ref _isVisiblePasswordIconVisible, value);
		}

		public bool IsHiddenPasswordIconVisible
		{
			get => _isHiddenPasswordIconVisible;
			set => SetProperty(ref _isHiddenPasswordIconVisible, value);
		}

		public bool IsPasswordEntryPasswordType
		{
			get => _isPasswordEntryPasswordType;
			set => SetProperty(ref _isPasswordEntryPasswordType, value);
		}

		public bool IsVisibleConfirmPasswordIconVisible
		{
			get => _isVisibleConfirmPasswordIconVisible;
			set => SetProperty(ref _isVisibleConfirmPasswordIconVisible, value);
		}

		public bool IsHiddenConfirmPasswordIconVisible
		{
			get => _isHiddenConfirmPasswordIconVisible;
			set => SetProperty(ref _isHiddenConfirmPasswordIconVisible, value);
		}

		public bool IsConfirmPasswordEntryPasswordType
		{
			get => _isConfirmPasswordEntryPasswordType;
			set => SetProperty(ref _isConfirmPasswordEntryPasswordType, value);
		}

		public void Previous()
		{
			GoToPreviousPage();
		}

		public async Task ConfirmCommandAction()
		{
			// A failed form validation stops here, before any popup or device write.
			if (!DataForm.ValidateChanges())
				return;

			string confirmMessage = AppResources.POPUP_MESSAGE_CHANGE_BLE_PASSWORD_CONFIRMATION;
			// On iOS an extra paragraph is appended to the message after a blank line.
			if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
				confirmMessage += $"\n\n{AppResources.POPUP_MESSAGE_CHANGE_BLE_PASSWORD_IOS}";

			var popup = new MessagePopup
			(
				confirmMessage,
				EnumAlertLevel.Request.ToString(),
				true,
				CommonResources.GENERAL_CONFIRM,
				CommonResources.GENERAL_CANCEL,
				CommonResources.POPUP_MESSAGE_ARE_YOU_SURE
			);
			// Only a true result from the popup goes on to the write; any other result leaves the
			// device untouched.
			var result = await PopupGenerator.Show(popup);
			if (!result)
				return;

			await UpdatePassword();
		}

		public async Task ResetToDefaultCommandAction()
		{
			string confirmMessage = AppResources.POPUP_MESSAGE_CHANGE_BLE_PASSWORD_CONFIRMATION;
			if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
				confirmMessage += $"\n\n{AppResources.POPUP_MESSAGE_CHANGE_BLE_PASSWORD_IOS}";

			var popup = new MessagePopup
			(
				confirmMessage,
				EnumAlertLevel.Request.ToString(),
				true,
				CommonResources.GENERAL_CONFIRM,
				CommonResources.GENERAL_CANCEL,
				AppResources.POPUP_MESSAGE_ARE_YOU_SURE_DEFAULT_VALUE
			);
			var result = await PopupGenerator.Show(popup);
			if (!result)
				return;

			// Reset does not validate the form, because UpdatePassword takes the password to write
			// from the device.
			await UpdatePassword(true);
		}

		private async Task UpdatePassword(bool resetToDefaultPassword = false)
		{
			// The loader is shown without being awaited and is closed on every exit path below.
			var loader = new LoaderPopupPage(CommonResources.GENERAL_PLEASE_WAIT);
			Shell.Current.ShowPopupAsync(loader);

			if (resetToDefaultPassword)
			{
				// A null dump value means the factory password is unknown. An error is logged, a
				// failure snackbar is shown, and nothing is written.
				var pinCodePassword = await _dumpFetcher.GetCurrentDumpValue(UserParameter.PasswordBLE);

				if (pinCodePassword == null)
				{
					DigitalLogger.LogError(DigitalError.CanntUpdatePasswordBLEDefaultValue);
					SnackBarNotifier.Notify(SnackBarType.KO, CommonResources.GENERAL_OPERATION_FAILED);

					loader.Close();
					return;
				}

				// Overwriting Password raises a change notification, and this factory value is
				// what gets written below.
				Password = pinCodePassword.FactoryValue.ToString();
			}

			// uint.Parse turns the digit string into the command value, for example "123456" into
			// 123456. Only KO_NoAckFromSensor is handled as a failure; any other status continues
			// to the success path.
			var reportPassword = await CommandWriter.Write(CommandType.UpdatePasswordBLE, uint.Parse(Password));
			if (reportPassword.Status == MessageReportStatus.KO_NoAckFromSensor)
			{
				DigitalLogger.LogError(DigitalError.CantUpdateBluetoothPassword);
				SnackBarNotifier.Notify(SnackBarType.KO, CommonResources.GENERAL_OPERATION_FAILED);
				loader.Close();
				return;
			}

			// Wait for the device to switch state
			await Task.Delay(2500);

			SnackBarNotifier.Notify(SnackBarType.OK, CommonResources.GENERAL_OPERATION_SUCCEEDED, 2d);

			loader.Close();
			// After a write that did not fail, the loader closes, the sensor is disconnected and
			// GoToSearchDevicePage runs.
			await SensorDisconnector.DisconnectFromSensor();
			GoToSearchDevicePage();
		}

		/// <summary>
		/// Each show/hide method sets the two icon flags together so exactly one icon is visible,
		/// and it switches the masking of its entry.
		/// </summary>
		private void ShowPassword()
		{
			ShowHiddenPasswordIcon();
			IsPasswordEntryPasswordType = false;
		}

		private void HidePassword()
		{
			ShowVisiblePasswordIcon();
			IsPasswordEntryPasswordType = true;
		}

		private void ShowConfirmPassword()
		{
			ShowHiddenConfirmPasswordIcon();
			IsConfirmPasswordEntryPasswordType = false;
		}

		private void HideConfirmPassword()
		{
			ShowVisibleConfirmPasswordIcon();
			IsConfirmPasswordEntryPasswordType = true;
		}

		/// <summary>
		/// Public so that callers can empty both fields; it sets them to null rather than to empty
		/// strings.
		/// </summary>
		public void ResetValues()
		{
			Password = null;
			ConfirmPassword = null;
		}

		private void ShowVisiblePasswordIcon()
		{
			IsVisiblePasswordIconVisible = true;
			IsHiddenPasswordIconVisible = false;
		}

		private void ShowHiddenPasswordIcon()
		{
			IsVisiblePasswordIconVisible = false;
			IsHiddenPasswordIconVisible = true;
		}

		private void ShowVisibleConfirmPasswordIcon()
		{
			IsVisibleConfirmPasswordIconVisible = true;
			IsHiddenConfirmPasswordIconVisible = false;
		}

		private void ShowHiddenConfirmPasswordIcon()
		{
			IsVisibleConfirmPasswordIconVisible = false;
			IsHiddenConfirmPasswordIconVisible = true;
		}

		/// <summary>
		/// Checks the rules by hand: both fields filled, at least six characters, no leading zero,
		/// both parse as uint, and both equal. For example, "123456" with "123456" gives true,
		/// while "012345" or "12a456" gives false.
		/// </summary>
		private bool IsPasswordValid()
		{
			if (string.IsNullOrWhiteSpace(Password) || string.IsNullOrWhiteSpace(ConfirmPassword))
				return false;

			if (Password.Length < 6 || ConfirmPassword.Length < 6)
				return false;

			if (Password[0] == '0')
				return false;

			if (!uint.TryParse(Password, out _) || !uint.TryParse(ConfirmPassword, out _))
				return false;

			if (Password != ConfirmPassword)
				return false;

			return true;
		}

		private async Task PasswordRulesInfo()
		{
			// Info popup with no message body and a single button. Its content is the list of two
			// rules passed as the last argument.
			var popup = new MessagePopup
			(
				null,
				EnumAlertLevel.Info.ToString(),
				true,
				CommonResources.GENERAL_UNDERSTAND,
				null,
				CommonResources.RULES_PASSWORD_TITLE,
				null,
				[
					CommonResources.RULES_6_DIGITS,
					CommonResources.RULES_NOT_START_WITH_0
				]
			);
			await PopupGenerator.Show(popup);
		}
	}
}
