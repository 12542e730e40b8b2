/*
 * Reads the sensor's teach-in status and one dip switch over Bluetooth, builds the three learning
 * choices, and opens the page for the chosen one. Init fills TeachInTypeSelectionDataSource.
 * HandleSelectedItemAction then reads SelectedSectionItem, which must already be set by the list
 * selection, and passes it through HandleDisabledState before any navigation. Disabled Auto and
 * Door items stop with an explanatory popup, but Manual is never stopped. A failed read shows the
 * error state instead of the list, and Retry clears that state and runs Init again.
 */
namespace QUAVOVIK.Teldabex.App.ViewModels.TeachIn;

using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;

using QUAVOVIK.Teldabex.App.Models;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.App.ViewModels.Common;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using TeachInType = QUAVOVIK.Teldabex.App.Models.TeachInType;
using QUAVOVIK.Teldabex.Logic.DipSwitch;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;
using MvvmHelpers;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

[ObservableObject]
public partial class TeachInViewModel : BleCommonBaseViewModel
{
  [ObservableProperty]
  ObservableRangeCollection<ConfigurationListItem> teachInTypeSelectionDataSource;

  [ObservableProperty]
  ConfigurationListItem selectedSectionItem;

  [ObservableProperty]
  bool isErrorVisible;

  [ObservableProperty]
  bool isBusy;

  public Command RetryCommand { get; set; }

  public TeachInViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter) : base(commandFetcher, commandWriter)
  {
    this.RetryCommand = new Command(this.Retry);
  }

  public async Task Init()
  {
    // IsBusy is reset in the finally block, so the busy state also ends after the early error
    // return or an exception.
    this.IsBusy = true;
    try
    {
      var commands = new List<CommandType>() { CommandType.TEACH_IN_STATUS_GET };
      var response = await this.CommandFetcher.GetMultiData(commands);
      // The list is built only when every requested report is present and reports SUCCESS. Any
      // null or failed value shows the error and leaves the previous data source untouched.
      if ((response is null) || response.Any(x =>
  {
    var value = x.Value;
    return value is null || value.Status != QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.SUCCESS;
  }))
      {
        this.IsErrorVisible = true;
        return;
      }
      var teachInStatusReport = response[CommandType.TEACH_IN_STATUS_GET];
      TeachInStatus teachInStatus = teachInStatusReport.DataAs<TeachInStatus>().Result.Value;
      // A null dip switch reading counts as disabled, so an unknown switch state greys out
      // automatic teach-in.
      bool isAutomTeachInDisabled = (await DipSwitchFetcher.IsEnabled(DipSwitchStatus.DISABLE_AUTOM_TEACH_IN)) ?? true;
      // isDoor is true for every status except DOOR_TEACH_IN, and it disables the door item. Door
      // learning is therefore offered only while the sensor reports DOOR_TEACH_IN.
      bool isDoor = teachInStatus != TeachInStatus.DOOR_TEACH_IN;
      var items = new ObservableRangeCollection<ConfigurationListItem>
       {
         new ConfigurationListItem
         {
           Icon = isAutomTeachInDisabled ? "menu_teach_in_disabled": "menu_teach_in",
           Text = AppResources.TEACH_IN_START_AUTO,
           Parameter = TeachInType.Auto,
           IsDisabled = isAutomTeachInDisabled,
         },
         new ConfigurationListItem
         {
           Icon = "teach_in_manual_icon",
           Text = AppResources.TEACH_IN_START_MANUAL,
           Parameter = TeachInType.Manual
         },
         new ConfigurationListItem
         {
           Icon = isDoor?"teach_in_door_icon_disabled":"teach_in_door_icon",
           Text = AppResources.TEACH_IN_START_DOOR,
           Parameter = TeachInType.Door,
           IsDisabled = isDoor,
         }
       };
      this.TeachInTypeSelectionDataSource = items;
    }
    finally
    {
      this.IsBusy = false;
    }
  }

  public async void HandleSelectedItemAction()
  {
    var type = (TeachInType)this.SelectedSectionItem.Parameter;
    // A true result means a popup explaining the disabled option was already shown, so the handler
    // stops without a kit-mode check or navigation.
    bool blockNavigation = await this.HandleDisabledState(type, this.SelectedSectionItem.IsDisabled);
    if (blockNavigation)
    {
      return;
    }

    // Only manual and automatic learning check the kit mode. The kit-only popup is informational:
    // once it is dismissed, navigation continues. If the GET_MODE read fails, the warning is
    // skipped.
    if ((TeachInType)this.SelectedSectionItem.Parameter == TeachInType.Manual || (TeachInType)this.SelectedSectionItem.Parameter == TeachInType.Auto)
    {
      var response = await this.CommandFetcher.Get<KitMode>(CommandType.GET_MODE);
      if ((response.Status == QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.SUCCESS) && (response.Result.Value == KitMode.KITONLY_MODE))
      {
        var message = AppResources.WARNING_KITONLY_TEACHIN_MESSAGE;
        var detailTitle = "None";
        var disableTranslation = true;
        var title = AppResources.CONFIRM_CONNECTION;
        await PopupGenerator.Show(new MessagePopup(message, detailTitle, disableTranslation, CommonResources.GENERAL_UNDERSTAND, string.Empty, title, string.Empty, null));
      }
    }

    // The switch covers the three list parameters; any other value leaves the page where it is.
    switch (this.SelectedSectionItem.Parameter)
    {
      case TeachInType.Auto:
        await this.GoToPage("TeachInAutoPage", true);
        break;

      case TeachInType.Manual:
        await this.GoToPage("TeachInManualPage", true);
        break;

      case TeachInType.Door:
        await this.GoToPage("TeachInDoorPage", true);
        break;
    }
    return;
  }

  private async Task<bool> HandleDisabledState(TeachInType type, bool isDisabled)
  {
    // An enabled item never blocks navigation, whatever its type.
    if (!isDisabled)
    {
      return false;
    }

    switch (type)
    {
      // Manual learning is never blocked, even if its item is marked disabled.
      case TeachInType.Manual:
        return false;
      case TeachInType.Auto:
        await PopupGenerator.Show(new MessagePopup(AppResources.TEACH_IN_AUTO_DISABLED_ERROR, "Warning", true, CommonResources.GENERAL_OK, string.Empty, AppResources.TEACH_IN_DISABLED_ERROR_TITLE, string.Empty, null));
        break;
      case TeachInType.Door:
        await PopupGenerator.Show(new MessagePopup(AppResources.TEACH_IN_DOOR_DISABLED_ERROR, "Warning", true, CommonResources.GENERAL_OK, string.Empty, AppResources.TEACH_IN_DISABLED_ERROR_TITLE, string.Empty, null));
        break;
    }
    return true;
  }

  void Retry()
  {
    // The error is cleared before Init runs; Init sets it again if the fetch fails.
    this.IsErrorVisible = false;
    this.Init();
  }
}
