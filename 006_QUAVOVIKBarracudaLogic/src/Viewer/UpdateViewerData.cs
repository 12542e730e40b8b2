namespace QUAVOVIK.Barracuda.Logic.Viewer;

public enum UpdateViewerReason
{
     Unknown,
     RefreshLoop,
     FlipViewer,
     DataUpdated,
     ReferenceValuesUpdated
}

public enum UpdateViewerDataReason
{
    Unknown,
    RefreshAll,
    RefreshReferenceValues,
    RefreshLoops
}
