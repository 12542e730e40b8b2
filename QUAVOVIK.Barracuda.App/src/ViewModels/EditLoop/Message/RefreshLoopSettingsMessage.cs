/*
 * Carries an optional loop identification as a value-changed message; the nullable parameter lets
 * the value be null.
 */
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace QUAVOVIK.Barracuda.App.ViewModels.EditLoop.Message
{
    internal class RefreshLoopSettingsMessage : ValueChangedMessage<LoopIdentification?>
    {
        public RefreshLoopSettingsMessage(LoopIdentification? value) : base(value)
        {
        }
    }
}
