/*
 * Messenger message whose Value is a SettingsTabType, passed unchanged to the base class.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace QUAVOVIK.Teldabex.Domain.Data.Settings;

public class ApplySettingsMessage : ValueChangedMessage<SettingsTabType>
{
    public ApplySettingsMessage(SettingsTabType value) : base(value)
    {
    }
}
