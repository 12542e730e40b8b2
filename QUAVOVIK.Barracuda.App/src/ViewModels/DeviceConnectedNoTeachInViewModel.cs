/*
 * Lets the user rename a connected device before going on to the output logic page. DeviceName
 * arrives as a Shell query parameter, and its first value is kept as the current name. NextCommand
 * writes a new name to the device only when it differs and matches the allowed pattern.
 */
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System.Text.RegularExpressions;

namespace QUAVOVIK.Barracuda.App.ViewModels
{
	[QueryProperty(nameof(DeviceName), nameof(DeviceName))]
	public class DeviceConnectedNoTeachInViewModel : BleCommonBaseViewModel
	{
		private string _currentDeviceName;
		private string _nameLengthText;
		private string _deviceName;
		/// <summary>
		/// True until DeviceName is first set, so only that first value is recorded in
		/// _currentDeviceName.
		/// </summary>
		private bool _init = true;

		public int MaxNameLength { get; set; } = 20;

		public DeviceConnectedNoTeachInViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter) : base(commandFetcher, commandWriter)
		{
			NextCommand = new AsyncCommand(NextCommandAction);
			NameRulesInfoCommand = new AsyncCommand(NameRulesInfo);
		}

		public string NameLengthText
		{
			get => _nameLengthText;
			set => SetProperty(ref _nameLengthText, value);
		}

		public string DeviceName
		{
			get => _deviceName;
			set
			{
				if (_init)
				{
					_currentDeviceName = value;
					_init = false;
				}

				SetProperty(ref _deviceName, value);
			}
		}

		public AsyncCommand NextCommand { get; set; }

		public AsyncCommand NameRulesInfoCommand { get; set; }

		public void UpdateNameLengthText()
		{
			// Shows the length against the limit, e.g. 7/20 for a seven-character name; DeviceName
			// must be non-null here.
			NameLengthText = $"{DeviceName.Length}/{MaxNameLength}";
		}

		private async Task NextCommandAction()
		{
			// Spaces become underscores before any check, e.g. "my sensor" becomes "my_sensor".
			DeviceName = DeviceName.Replace(" ", "_");

			if (_currentDeviceName == null)
			{
				_currentDeviceName = DeviceName;
			}

			if (!string.IsNullOrWhiteSpace(DeviceName) && DeviceName != _currentDeviceName)
			{
				// Accepts 1 to 20 letters, digits, spaces, underscores or dashes; otherwise the
				// user is notified and stays on the page.
				if (!Regex.IsMatch(DeviceName, "^[a-zA-Z0-9 _-]{1,20}$"))
				{
					SnackBarNotifier.Notify(SnackBarType.KO, AppResources.DEVICE_NAME_EDIT_INVALID, 2d);
					return;
				}

				//Update the device name
				var reportDeviceName = await CommandWriter.Write(CommandType.DeviceName, DeviceName.Trim('\u0000', '\u000B'));
				// On no acknowledgement, _currentDeviceName keeps the old name, so a retry still
				// sees the name as changed.
				if (reportDeviceName.Status == MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.KO_NoAckFromSensor)
				{
					SnackBarNotifier.Notify(SnackBarType.KO, "Can't update sensor's name. Please retry in few seconds");
					return;
				}

				_currentDeviceName = DeviceName;
			}
			// Reached for a blank or unchanged name, or after a write that was acknowledged.
			GoToPage("OutputLogicPage?Initial=true");
		}

		private async Task NameRulesInfo()
		{
			var popup = new MessagePopup
			(
				null,
				EnumAlertLevel.Info.ToString(),
				true,
				CommonResources.GENERAL_UNDERSTAND,
				null,
				CommonResources.RULES_SENSOR_NAME_TITLE,
				null,
				[string.Format(CommonResources.RULES_MAX_CHARACTERS, MaxNameLength),
				CommonResources.RULES_CONTAIN_UPPERCASE,
				CommonResources.RULES_CONTAIN_LOWERCASE,
				CommonResources.RULES_CONTAIN_DIGITS,
				CommonResources.RULES_UNDERSCORE_DASH]
			);
			await PopupGenerator.Show(popup);
		}
	}
}
