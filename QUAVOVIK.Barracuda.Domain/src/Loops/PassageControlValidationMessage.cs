/*
 * Message from CommunityToolkit.Mvvm that carries one bool validation result.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace QUAVOVIK.Barracuda.Domain.Loops;

public class PassageControlValidationMessage(bool value) : ValueChangedMessage<bool>(value)
{
}
