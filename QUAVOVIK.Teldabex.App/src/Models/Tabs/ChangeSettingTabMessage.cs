/*
 * Message carrying a SettingsTabType value, so one screen can ask another to switch settings tab.
 */
using QUAVOVIK.Teldabex.Domain.Data.Settings;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace QUAVOVIK.Teldabex.App.Models.Tabs
{
    internal class ChangeSettingTabMessage : ValueChangedMessage<SettingsTabType>
    {
        public ChangeSettingTabMessage(SettingsTabType value) : base(value)
        {
        }
    }
}
