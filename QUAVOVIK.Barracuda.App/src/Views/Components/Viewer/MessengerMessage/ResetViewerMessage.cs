using CommunityToolkit.Mvvm.Messaging.Messages;

namespace QUAVOVIK.Barracuda.App.Views.Components.Viewer.MessengerMessage;

/// <summary>
/// Asks the single loop viewer to clear its drawing.
/// </summary>
public class ResetViewerMessage(bool value) : ValueChangedMessage<bool>(value);
