/*
 * Backs a radar calibration screen whose confirm command shows a success info snackbar and returns
 * to the previous page, without writing any device command first.
 */
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.App.ViewModels.Common;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using MvvmHelpers.Commands;

namespace QUAVOVIK.Teldabex.App.ViewModels.TeachIn;

public class TeachInRadarViewModel : BleMvvmHelpersCommonBaseViewModel
{
    public MvvmHelpers.Commands.Command ConfirmCommand { get; set; }

    public TeachInRadarViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter) : base(commandFetcher, commandWriter)
    {
        ConfirmCommand = new MvvmHelpers.Commands.Command(Confirm);
    }

    /// <summary>
    /// Runs synchronously, and the success message is shown without checking any report from the
    /// device.
    /// </summary>
    private void Confirm()
    {
        SnackBarNotifier.Notify(SnackBarType.Info, AppResources.RADAR_CALIBRATION_SUCCESS_MESSAGE);
        GoToPreviousPage(true);
    }
}
