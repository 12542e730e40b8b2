using QUAVOVIK.Barracuda.Domain.Data;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace QUAVOVIK.Barracuda.App.Views.Components.Viewer.MessengerMessage;

/// <summary>
/// The loop as it was before editing, drawn by the single loop viewer as a reference.
/// </summary>
public class SingleLoopViewerInitialLoopMessage(LoopData value) : ValueChangedMessage<LoopData>(value);
