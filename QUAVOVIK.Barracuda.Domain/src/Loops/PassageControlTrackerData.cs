/*
 * Record for one loop whose enabled flag, detection type and park mode are nullable, so each can
 * be left null.
 */
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;

namespace QUAVOVIK.Barracuda.Domain.Loops;

public class PassageControlTrackerData
{
    public LoopIdentification Loop { get; set; }

    public bool? IsEnabled { get; set; }

    public LoopDetectionType? DetectionType { get; set; }

    public LoopParkMode? ParkMode { get; set; }
}
