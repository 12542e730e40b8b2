/*
 * Messenger message whose Value is a loop identification.
 */
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace QUAVOVIK.Barracuda.App.Models;

public class TabChangedMessage : ValueChangedMessage<LoopIdentification>
{
    public TabChangedMessage(LoopIdentification value) : base(value)
    {
    }
}
