using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Domain.Command.Loop;

namespace QUAVOVIK.Barracuda.Logic.Extractors;

public static class LoopCommandExtractor
{
	public static LoopCommandType GetLoopCommandFromTargetType(this LoopTargetType targetType) =>
		targetType switch
		{
			LoopTargetType.LoopLeft => LoopCommandType.LoopPresenceThreshold,
			LoopTargetType.LoopRight => LoopCommandType.LoopMotionThreshold,
			LoopTargetType.And => LoopCommandType.LoopProtectionThreshold,
			LoopTargetType.All => LoopCommandType.LoopSensitivity,
			LoopTargetType.Wired => LoopCommandType.WiredSensitivity,
			_ => throw new ArgumentOutOfRangeException(targetType.ToString())
		};
}
