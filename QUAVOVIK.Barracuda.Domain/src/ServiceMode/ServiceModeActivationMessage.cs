/*
 * Message from CommunityToolkit.Mvvm that carries a service-mode Activation value, Off or On.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace QUAVOVIK.Barracuda.Domain.ServiceMode;

public class ServiceModeActivationMessage(Data.Activation value) : ValueChangedMessage<Data.Activation>(value)
{
}
