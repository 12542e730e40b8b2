/*
 * Event payload carrying a 3D rectangle target and its detection zone; both may be null and are
 * fixed at construction.
 */
using QUAVOVIK.MAUI.Viewer3D.Models;
using QUAVOVIK.Teldabex.Domain.Command.Detection;

namespace QUAVOVIK.Teldabex.Logic.Viewer;

public class TargetEventArgs : EventArgs
{
    public Rectangle3D? Target { get; }
    public DetectionZone? Zone { get; }

    public TargetEventArgs(Rectangle3D? target, DetectionZone? zone)
    {
        Target = target;
        Zone = zone;
    }
}
