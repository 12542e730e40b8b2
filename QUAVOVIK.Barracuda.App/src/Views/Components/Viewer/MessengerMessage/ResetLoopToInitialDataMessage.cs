using CommunityToolkit.Mvvm.Messaging.Messages;

namespace QUAVOVIK.Barracuda.App.Views.Components.Viewer.MessengerMessage;

/// <summary>
/// Asks the loop editor to put the edited loop back to the dimensions it had when opened.
/// </summary>
public class ResetLoopToInitialDataMessage(bool value) : ValueChangedMessage<bool>(value);
