/*
 * Holds the viewer's display choices as independent settable flags plus a target status, with no
 * defaults, logic or validation of its own.
 */
using QUAVOVIK.Barracuda.Domain.Data;

namespace QUAVOVIK.Barracuda.App.Views.Components.Viewer.Settings;

public class ViewerSettings
{

    public bool ShowInitialLoop {get;set;}
    public bool ShowAllLoops {get;set;}

    public bool ShowYawAngle { get;set; }
    public bool ShowYawAngleZones { get;set; }
    public bool FlipViewer { get;set; }

    public ViewerTargetStatus ViewerTargetStatus {get;set;}

}
