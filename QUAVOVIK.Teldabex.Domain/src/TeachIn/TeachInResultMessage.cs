/*
 * Messenger message whose Value is a single bool.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace QUAVOVIK.Teldabex.Domain.TeachIn;

public class TeachInResultMessage : ValueChangedMessage<bool>
{
    public TeachInResultMessage(bool value) : base(value)
    {
    }
}
