/*
 * Runs a sensor factory reset once the user confirms it in a popup. The popup's message and title
 * depend on the reset type. After confirmation, a please-wait loader is shown and the reset
 * command is written through the resolved command writer. A Completed report runs the caller's
 * callback; any other status shows an error snackbar. The loader is closed on every path after it
 * opens, including exceptions.
 */
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.GUI.Common.LoaderPopup;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using CommunityToolkit.Maui.Views;
using MauiPopup.Views;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.Teldabex.App.Resources.Languages;

namespace QUAVOVIK.Teldabex.App.Helpers
{
    public static class FactoryResetHelper
    {
        /// <summary>
        /// Declared async void, so callers cannot await it or catch its exceptions. A false popup
        /// result ends it before any command is sent.
        /// </summary>
        public static async void ExecuteReset(FactoryResetType resetType, Func<Task> onResetSuccess, ushort PVersion, DipSwitchStatus dipPhysicalStatus, DipSwitchStatus dipSwitchStatus, BiStateActivation dipValidation)
        {
            if (!await PopupGenerator.Show(new MessagePopup(GetPopupMessage(resetType, PVersion, dipPhysicalStatus, dipSwitchStatus, dipValidation), EnumAlertLevel.Ok.ToString(), true, CommonResources.GENERAL_CONFIRM, CommonResources.GENERAL_CANCEL, GetPopupTitle(resetType))))
                return;

            var loader = new LoaderPopupPage(CommonResources.GENERAL_PLEASE_WAIT);
            // Not awaited, because the task from ShowPopupAsync only completes when the popup
            // closes; discarding it lets the command write proceed while the loader is displayed.
            _ = Shell.Current.ShowPopupAsync(loader);
            try
            {
                var result = await DependencyResolver.Resolve<ICommandWriter>().Write(CommandType.FactoryReset, resetType);
                // Only Completed counts as success. The callback is awaited before finally runs,
                // so the loader stays visible while it executes. A null callback just skips to the
                // return.
                if (result.Status == MessageReportStatus.Completed)
                {
                    if (onResetSuccess != null)
                        await onResetSuccess.Invoke();
                    return;
                }

                SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
            }
            finally 
            { 
                loader.Close(); 
            }
        }

        /// <summary>
        /// For example, FactoryResetComplete with PVersion 95 and differing physical and stored
        /// switch statuses gives the switch-changed warning. With PVersion 96 or more, or matching
        /// statuses, it gives the standard reset message. Any unlisted type falls back to the
        /// sensor-reset text.
        /// </summary>
        private static string GetPopupMessage(FactoryResetType resetType, ushort PVersion, DipSwitchStatus dipPhysicalStatus, DipSwitchStatus dipSwitchStatus, BiStateActivation dipValidation)
        {
            return resetType switch
            {
                FactoryResetType.FactoryReset => AppResources.FACTORY_RESET_PARTIAL,
                FactoryResetType.FactoryResetComplete => PVersion < 96 ? dipPhysicalStatus != dipSwitchStatus ? AppResources.FACTORY_RESET_DIP_SWITCH_CHANGED : CommonResources.FACTORY_RESET_MESSAGE : CommonResources.FACTORY_RESET_MESSAGE,
                _ => AppResources.FACTORY_RESET_SENSOR
            };
        }

        /// <summary>
        /// Only a complete reset gets the reset-to-default title; every other type, including
        /// unlisted ones, asks for confirmation.
        /// </summary>
        private static string GetPopupTitle(FactoryResetType resetType)
        {
            return resetType switch
            {
                FactoryResetType.FactoryReset => CommonResources.POPUP_MESSAGE_ARE_YOU_SURE,
                FactoryResetType.FactoryResetComplete => CommonResources.GENERAL_RESET_TO_DEFAULT,
                _ => CommonResources.POPUP_MESSAGE_ARE_YOU_SURE
            };
        }
    }
}
