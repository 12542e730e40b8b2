/*
 * Defines the reasons for refreshing the viewer and its data. Alias members share an earlier
 * member's numeric value, so they compare equal to it, and ToString on such a value may return
 * either name.
 */
namespace QUAVOVIK.Barracuda.Logic.Viewer;

public enum UpdateViewerReason
{
     Unknown,
     RefreshLoop,
     FlipViewer,
     DataUpdated,
     ReferenceValuesUpdated,

     // Names the callers use for the reasons above
     Loop = RefreshLoop,
     WireOption = FlipViewer,
     ManualZero = ReferenceValuesUpdated,
     references_updated = ReferenceValuesUpdated,
     /// <summary>
     /// This is not an alias. It follows references_updated (value 4), so it takes the next value,
     /// 5, which is distinct from every reason above.
     /// </summary>
     SetBackgroundColorAndCrossTarget
}

public enum UpdateViewerDataReason
{
    Unknown,
    RefreshAll,
    RefreshReferenceValues,
    RefreshLoops,

    // Names the callers use for the reasons above
    Refresh = RefreshAll,
    DefaultRefresh = RefreshAll,
    ForceRefresh = RefreshAll,
    General = RefreshAll,
    Reset = RefreshAll,
    UserAction = RefreshAll,
    references_updated = RefreshReferenceValues,
    LoopDimensions = RefreshLoops,
    LoopModification = RefreshLoops,
    ThresholdRefresh = RefreshLoops
}
