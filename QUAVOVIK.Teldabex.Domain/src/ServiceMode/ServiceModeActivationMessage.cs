/*
 * Messenger message whose Value is a BiStateActivation, passed unchanged to the base class.
 */
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace QUAVOVIK.Teldabex.Domain.ServiceMode;

public class ServiceModeActivationMessage : ValueChangedMessage<BiStateActivation>
{
    public ServiceModeActivationMessage(BiStateActivation value) : base(value)
    {
    }
}
