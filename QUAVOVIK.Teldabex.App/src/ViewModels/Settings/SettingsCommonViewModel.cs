/*
 * Base view model for sensor settings pages. Init loads sensor data through a subclass hook and
 * builds the settings sections only if loading succeeded. Apply asks the user to confirm
 * safety-relevant values, then writes each changed setting to the sensor over BLE. A failed write
 * can be confirmed or revoked through a safety command. The subclass's AfterSuccessfulApply runs
 * only when every write succeeded.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using QUAVOVIK.MAUI.Common.SensorSettings.Logic;
using QUAVOVIK.MAUI.Common.SensorSettings.Logic.Interface;
using QUAVOVIK.MAUI.Common.SensorSettings.Models;
using QUAVOVIK.MAUI.GUI.Common.ListItem;
using QUAVOVIK.MAUI.GUI.Common.LoaderPopup;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.App.ViewModels.Common;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using CommunityToolkit.Maui.Views;
using QUAVOVIK.Teldabex.App.Models;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using CommunityToolkit.Mvvm.Messaging;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.Teldabex.Logic.Viewer;
using Microsoft.Maui.Controls;

namespace QUAVOVIK.Teldabex.App.ViewModels.Settings;

public abstract class SettingsCommonViewModel : BleCommonBaseViewModel, ISettingsPageHandler
{
    /// <summary>
    /// Set for the whole of Init and cleared in the finally block, so it resets even when loading
    /// fails or throws.
    /// </summary>
    protected bool InitInProgress;

    protected readonly ICommonSettingDataFetcher SettingDataFetcher;
    protected readonly SettingsPageManager SettingsPageManager;

    protected SettingsCommonViewModel(ICommandFetcher commandFetcher,
                                      ICommandWriter commandWriter,
                                      ICommonSettingDataFetcher settingDataFetcher) : base(commandFetcher, commandWriter)
    {
        this.SettingDataFetcher = settingDataFetcher;
        // The page manager is given this view model, so selected setting actions come back through
        // the abstract members below.
        this.SettingsPageManager = new SettingsPageManager(this);
    }

    /// <summary>
    /// InitSettingsSections runs only after InitDataFromSensor returns true; on false the sections
    /// are left unbuilt.
    /// </summary>
    public virtual async Task Init()
    {
        InitInProgress = true;

        try
        {
            // Load the data returned by the sensor 
            bool success = await InitDataFromSensor();

            // Do not continue if the ADQ info not loaded
            if (!success) return;

            InitSettingsSections();
        }
        finally
        {
            this.InitInProgress = false;
        }
    }

    public virtual void HandleSetting(ConfigurationListItemExtended selectedItem)
    {
        SettingsPageManager.HandleSelectedSettingAction(selectedItem);
    }

    public abstract (List<ListPickerItemModel> availableItems, object selectedItem) GetSelectedSettingData(ConfigurationListItem selectedSetting);

    public abstract void HandleSettingSelectionItemsChanged(List<ListPickerItemModel> selectedItems, ConfigurationListItem selectedSetting);

    protected abstract Task<bool> InitDataFromSensor();

    protected abstract void InitSettingsSections();

    /// <summary>
    /// Subclasses return the commands and values that need user confirmation. Apply passes the
    /// result to SafetyParametersManager.ValidateParameters before writing anything.
    /// </summary>
    protected virtual Dictionary<CommandType, ParameterValidation> ExtractParametersToSafetyValidation()
    {
        // By default, perform no safety action
        return null;
    }

    /// <summary>
    /// Stops before writing if the user declines. Otherwise it writes only settings that report an
    /// update and have a command other than None, in list order. It stops at the first failure, and
    /// settings already written are not undone.
    /// </summary>
    protected async Task Apply(List<SettingData> settings)
    {
        // Settings validation by user in case of special settings values
        (bool isConfirmed, int selectedOption) settingsValidationByUser = await SafetyParametersManager.ValidateParameters(ExtractParametersToSafetyValidation());
        if (!settingsValidationByUser.isConfirmed)
            return;

        var loader = new LoaderPopupPage(AppResources.SAVING_SETTINGS_MESSAGE);
        // The popup is not awaited, so writing starts while it is shown. The finally block closes
        // it on every exit path after this point.
        Shell.Current.ShowPopupAsync(loader);

        try
        {
            foreach (var settingData in settings)
            {
                if (settingData.HasBeenUpdated())
                {
                    var command = settingData.RelatedCommandType;

                    if (command != CommandType.None)
                    {
                        MessageReport messageReport = await CommandWriter.Write(command, settingData.CurrentValue);

                        if (messageReport.Status == MessageReportStatus.Error)
                        {
                            // Option 0 from the safety dialog means the user declined. The pending
                            // change is cancelled on the sensor and Apply ends without
                            // AfterSuccessfulApply. Any other option sends Confirm, and that reply
                            // replaces the error report, so the status check below judges the
                            // confirmation instead.
                            if (settingsValidationByUser.selectedOption == 0)
                            {
                                // The user is not willing to confirm the setting, revoke it
                                await CommandWriter.Write(CommandType.CMD_GENERALSETTINGSSAFETY, SafetyCommandAction.Cancel);
                                SnackBarNotifier.Notify(
                                    SnackBarType.Error,
                                    CommonResources.ERROR_SAFETY_PARAM_NOT_VALIDATED);
                                return;
                            }
                            else
                            {
                                // The user proceeds with the setting and confirms it

                                //Command MUST be sent to confirm it
                                messageReport = await CommandWriter.Write(CommandType.CMD_GENERALSETTINGSSAFETY, SafetyCommandAction.Confirm);
                                System.Console.WriteLine($"*** SAFETY confirmed *** : {command}");
                            }
                        }

                        // Any non-Ok status ends the loop, including a failed confirmation. The
                        // remaining settings are not written.
                        if (messageReport.Status != MessageReportStatus.Ok)
                        {
                            SnackBarNotifier.Notify(
                            SnackBarType.Error,
                            CommonResources.GENERAL_OPERATION_FAILED);
                            return;
                        }

                        if (command == CommandType.CMD_ACQLINEFS_AREADATAACTIVATION)
                        {
                            // Only the NONE and RANDOM values send the viewer message. Other
                            // activation values send nothing here.
                            if ((AreaActivation)settingData.CurrentValue == AreaActivation.NONE || (AreaActivation)settingData.CurrentValue == AreaActivation.RANDOM)
                            {
                                // this kind of changes doesn't require oraconnect to reconnect (according to requirements)
                                WeakReferenceMessenger.Default.Send(new ViewerActionMessage(false, true));
                            }
                        }
                    }
                }
            }
        }
        catch (Exception)
        {
            // An exception from any write skips the remaining settings and AfterSuccessfulApply.
            // The loader is still closed.
            SnackBarNotifier.Notify(
                SnackBarType.Error,
                CommonResources.GENERAL_OPERATION_FAILED);
            return;
        }
        finally
        {
            loader.Close();
        }

        // Reached only when every changed setting was written with an Ok status.
        await AfterSuccessfulApply();
    }

    protected abstract Task AfterSuccessfulApply();

}
