/*
 * Messenger message whose Value is a SettingsActionMessageParameters object holding a tab type and
 * two flags.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace QUAVOVIK.Teldabex.Domain.Data.Settings;

public class SettingsActionMessage : ValueChangedMessage<SettingsActionMessageParameters>
{
    public SettingsActionMessage(SettingsActionMessageParameters value) : base(value)
    {
    }
}
