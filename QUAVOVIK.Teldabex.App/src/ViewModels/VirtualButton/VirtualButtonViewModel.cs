/*
 * Lists the virtual opening buttons the sensor has learned. Init reads the status of the four
 * buttons; a button whose teach-in was validated is listed. Add opens the teach-in of the first
 * free button, Delete and Reset remove one or all learned buttons after a confirmation popup, and
 * Reload reads the list again after a failed read. The page shows the popups as modal pages, so
 * FromConfirmationPopup tells it not to reload the list when it appears again after one.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using QUAVOVIK.Teldabex.App.Models;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.App.ViewModels.Common;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Domain.Data;
using QUAVOVIK.Teldabex.Logic.TeachIn.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;
using MetroLog;
using MvvmHelpers.Commands;
using Command = MvvmHelpers.Commands.Command;

namespace QUAVOVIK.Teldabex.App.ViewModels.VirtualButton;

[ObservableObject]
public partial class VirtualButtonViewModel : CommonBaseViewModel
{
    /// <summary>
    /// Both Init and Add go through the buttons in this order. Init reads their status one after
    /// another, and Add picks the first one not yet learned. The length of four is the limit that
    /// turns off IsAddEnabled.
    /// </summary>
    private static readonly VirtualButtonIdentification[] AllButtons =
    [
        VirtualButtonIdentification.Button_1,
        VirtualButtonIdentification.Button_2,
        VirtualButtonIdentification.Button_3,
        VirtualButtonIdentification.Button_4
    ];

    private readonly IVirtualOpeningButtonTeachInProcessor _teachInProcessor;
    private readonly ILogger _logger = LoggerFactory.GetLogger(nameof(VirtualButtonViewModel));

    /// <summary>
    /// This starts as an empty collection, so the Count checks in Init's finally block still work
    /// when the very first read fails and no list has been assigned yet.
    /// </summary>
    [ObservableProperty] private ObservableCollection<VirtualButtonModel> _virtualButtonList = new();
    [ObservableProperty] private bool _initializing;
    [ObservableProperty] private bool _isErrorVisible;
    [ObservableProperty] private bool _isNoButtonMessageVisible;
    [ObservableProperty] private bool _isAddEnabled;
    [ObservableProperty] private bool _isResetEnabled;

    /// <summary>
    /// Set while a confirmation popup is shown, so the page skips one Init when it appears again.
    /// </summary>
    public bool FromConfirmationPopup { get; set; }

    public Command PreviousCommand { get; set; }
    public AsyncCommand AddCommand { get; set; }
    public AsyncCommand<VirtualButtonModel> DeleteCommand { get; set; }
    public AsyncCommand ResetCommand { get; set; }
    public AsyncCommand ReloadCommand { get; set; }

    public VirtualButtonViewModel(IVirtualOpeningButtonTeachInProcessor teachInProcessor)
    {
        _teachInProcessor = teachInProcessor;
        PreviousCommand = new Command(() => GoToPreviousPage());
        AddCommand = new AsyncCommand(Add);
        DeleteCommand = new AsyncCommand<VirtualButtonModel>(Delete);
        ResetCommand = new AsyncCommand(Reset);
        ReloadCommand = new AsyncCommand(Init);
    }

    /// <summary>
    /// Any button whose status cannot be read stops the loop. The error is then shown and the list
    /// built by the last successful read is kept. For example, if Button_1 and Button_3 report
    /// PositionLearningValidated, the list holds two items, Add and Reset are enabled (2 &lt; 4 and
    /// 2 &gt; 0), and the no-button message is hidden.
    /// </summary>
    public async Task Init()
    {
        Initializing = true;
        // The error is cleared first so that a Reload after a failed read starts clean. The
        // finally block then relies on this flag to decide every other visibility.
        IsErrorVisible = false;

        try
        {
            var buttons = new ObservableCollection<VirtualButtonModel>();

            foreach (var button in AllButtons)
            {
                var status = await _teachInProcessor.GetStatus(button);

                if (status == null)
                {
                    _logger.Info($"Cannot read the status of {button}");
                    IsErrorVisible = true;
                    // Returning here skips the list assignment, but the finally block still runs.
                    // Because IsErrorVisible is true, it turns off Add, Reset and the no-button
                    // message.
                    return;
                }

                // Only a validated teach-in counts as learned. Any other status leaves the button
                // out of the list, so Add can offer it again.
                if (status == VirtualOpeningButtonStatus.PositionLearningValidated)
                {
                    buttons.Add(new VirtualButtonModel
                    {
                        Identification = button,
                        Name = $"{AppResources.VOB_NAME} {(int)button}",
                        Color = Colors.SteelBlue,
                        IsVisible = true
                    });
                }
            }

            VirtualButtonList = buttons;
        }
        finally
        {
            Initializing = false;
            // These three flags are set in the finally block, so they are recomputed on both the
            // success path and the error path, always from the current list.
            IsNoButtonMessageVisible = !IsErrorVisible && VirtualButtonList.Count == 0;
            IsAddEnabled = !IsErrorVisible && VirtualButtonList.Count < AllButtons.Length;
            IsResetEnabled = !IsErrorVisible && VirtualButtonList.Count > 0;
        }
    }

    private async Task Add()
    {
        var learned = VirtualButtonList.Select(x => x.Identification).ToList();
        // For example, with Button_1 and Button_2 learned, this picks Button_3 and passes it to
        // the teach-in page under the "VirtualButton" query key.
        var freeButton = AllButtons.FirstOrDefault(x => !learned.Contains(x));

        if (freeButton == VirtualButtonIdentification.Unknown)
            return;

        await GoToPage("TeachInVirtualButtonPage", new Dictionary<string, object> { { "VirtualButton", freeButton } });
    }

    private async Task Delete(VirtualButtonModel button)
    {
        // A null item or a cancelled confirmation leaves the sensor unchanged. Confirm also sets
        // FromConfirmationPopup before the popup appears.
        if (button == null || !await Confirm(AppResources.VOB_DELETE_CONFIRMATION_MESSAGE))
            return;

        // A failed delete is only logged. Init still runs afterwards, so the list shows what the
        // sensor reports.
        var report = await _teachInProcessor.DeleteButton(button.Identification);
        if (!report.Success)
            _logger.Info($"Cannot delete {button.Identification}: {report.ErrorMessage}");

        await Init();
    }

    private async Task Reset()
    {
        if (!await Confirm(AppResources.VOB_DELETE_ALL_CONFIRMATION_MESSAGE))
            return;

        // Deletes run one at a time over a copy of the list. A failure is logged and the loop
        // moves on to the next button, then Init reads everything once.
        foreach (var button in VirtualButtonList.ToList())
        {
            var report = await _teachInProcessor.DeleteButton(button.Identification);
            if (!report.Success)
                _logger.Info($"Cannot delete {button.Identification}: {report.ErrorMessage}");
        }

        await Init();
    }

    /// <summary>
    /// The flag is set before the popup is shown, so the page can tell it is reappearing after the
    /// popup. Delete and Reset go ahead only when this returns true.
    /// </summary>
    private async Task<bool> Confirm(string message)
    {
        FromConfirmationPopup = true;
        return await PopupGenerator.Show(new MessagePopup(message, EnumAlertLevel.Request.ToString(), true,
            CommonResources.GENERAL_CONFIRM, CommonResources.GENERAL_CANCEL, AppResources.MENU_VIRTUAL_OPENING_BUTTON));
    }
}
