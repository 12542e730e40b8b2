using QUAVOVIK.Barracuda.Domain.Data;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace QUAVOVIK.Barracuda.App.Views.Components.Viewer.MessengerMessage;

/// <summary>
/// Targets seen on the loops by the viewer (empty list when the acquisition stops).
/// </summary>
public class LoopDetectionMessage(List<AreaTarget> value) : ValueChangedMessage<List<AreaTarget>>(value);
