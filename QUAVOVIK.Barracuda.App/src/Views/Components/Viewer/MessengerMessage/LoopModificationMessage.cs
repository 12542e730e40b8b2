using QUAVOVIK.Barracuda.Domain.Command.Loop;

namespace QUAVOVIK.Barracuda.App.Views.Components.Viewer.MessengerMessage;

/// <summary>
/// A loop's settings were changed in the editor (UpdateInProgress: changes not applied yet).
/// </summary>
public class LoopModificationMessage
{
    public LoopIdentification LoopIdentification { get; set; }
    public bool UpdateInProgress { get; set; }
}
