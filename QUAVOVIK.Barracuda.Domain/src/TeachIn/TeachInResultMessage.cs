/*
 * Message from CommunityToolkit.Mvvm that carries one bool teach-in result.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace QUAVOVIK.Barracuda.Domain.TeachIn;

public class TeachInResultMessage(bool value) : ValueChangedMessage<bool>(value)
{
}
