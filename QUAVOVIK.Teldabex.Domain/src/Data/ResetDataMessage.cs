/*
 * Messenger message whose only payload is one bool, read from Value.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace QUAVOVIK.Teldabex.Domain.Data;

public class ResetDataMessage : ValueChangedMessage<bool>
{
    public ResetDataMessage(bool value) : base(value)
    {
    }
}
