/*
 * Maps a loop detection type and whether a detection is active to an icon resource name. A null or
 * unrecognised type gives the same fallback name, whatever the detection flag.
 */
using QUAVOVIK.Barracuda.Domain.Data;

namespace QUAVOVIK.Barracuda.Logic.Extractors;

public static class DetectionTypeDataExtractor
{
	public static string GetIcon(LoopDetectionType? detectionType, bool detection = false) =>
		detectionType switch
		{
			LoopDetectionType.Motion => detection ? "detection_on_motion_icon" : "motion_icon",
			LoopDetectionType.Presence => detection ? "detection_on_presence_icon" : "presence_icon",
			LoopDetectionType.Protection => detection ? "detection_on_protection_icon" : "protection_icon",
			_ => "not_defined_detection_type"
		};
}
