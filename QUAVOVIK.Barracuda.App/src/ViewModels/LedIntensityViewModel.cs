/*
 * Reads the LED brightness level from the device when the view model is created and exposes it as
 * SelectedIntensity. On confirm, it writes the chosen level back to the device. Both directions
 * scale by 25 between the device level and SelectedIntensity. A failed report shows an error
 * snackbar and leaves the page open.
 */
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using Microsoft.Extensions.DependencyInjection;
using MvvmHelpers.Commands;
using System;
using System.Threading.Tasks;

namespace QUAVOVIK.Barracuda.App.ViewModels
{
	public class LedIntensityViewModel : BleCommonBaseViewModel
	{
        int _selectedIntensity;
        public int SelectedIntensity
        {
            get => _selectedIntensity;
            set => SetProperty(ref _selectedIntensity, value);
        }

        public AsyncCommand ConfirmCommand { get; set; }

        public LedIntensityViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter) : base(commandFetcher, commandWriter)          
        {
            // Init is not awaited, so the constructor returns before the fetched value arrives,
            // and SelectedIntensity stays 0 until then.
            Init();
            ConfirmCommand = new AsyncCommand(Confirm);
        }

        private async void Init()
        {
            MessageReportWithData<LedBrightness> result = await CommandFetcher.GetLedActivation();
            if (result.Status != MessageReportStatus.SUCCESS)
            {
                SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED, 2d, null, "");
                return;
            }
            // A stored level of 3 becomes an intensity of 75.
            SelectedIntensity = (int)result.Result.Value*25;
        }

        private async Task Confirm()
        {
            // Integer division truncates, so an intensity of 80 writes level 3.
            LedBrightness ledBrightness = (LedBrightness)(byte)(SelectedIntensity / 25);
            MessageReport result = await CommandWriter.Write(CommandType.WRD_SETTING, ledBrightness);
            
            if (result.Status != MessageReportStatus.SUCCESS)
            {
                SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED, 2d, null, "");
                return;
            }
            // Only a successful write leaves the page.
            GoToPreviousPage(true);
        }
    }
}
