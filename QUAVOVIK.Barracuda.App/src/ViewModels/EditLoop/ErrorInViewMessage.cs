/*
 * Carries a string value through the MVVM messenger as a value-changed message.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace QUAVOVIK.Barracuda.App.ViewModels.EditLoop
{
    public class ErrorInViewMessage : ValueChangedMessage<string>
    {
        public ErrorInViewMessage(string value) : base(value)
        {
        }
    }
}
