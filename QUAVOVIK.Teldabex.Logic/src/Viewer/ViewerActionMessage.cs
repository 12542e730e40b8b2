/*
 * Immutable viewer message holding two flags, target acquisition listening and forced refresh, set
 * only through the constructor.
 */
namespace QUAVOVIK.Teldabex.Logic.Viewer;

public class ViewerActionMessage
{
    public bool ListenToTargetAcquisition { get; }
    public bool ForceRefresh { get; }

    public ViewerActionMessage(bool listenToTargetAcquisition, bool forceRefresh)
    {
        ListenToTargetAcquisition = listenToTargetAcquisition;
        ForceRefresh = forceRefresh;
    }
}
