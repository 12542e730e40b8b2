/*
 * Converts a loop target type into the loop command that configures it. The five road-user targets
 * map to their own TargetType commands, while the loop targets map to threshold or sensitivity
 * commands.
 */
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Domain.Command.Loop;

namespace QUAVOVIK.Barracuda.Logic.Extractors;

public static class LoopCommandExtractor
{
	public static LoopCommandType GetLoopCommandFromTargetType(this LoopTargetType targetType) =>
		targetType switch
		{
			LoopTargetType.Pedestrian => LoopCommandType.TargetType_Pedestrian,
			LoopTargetType.Car => LoopCommandType.TargetType_Car,
			LoopTargetType.Bike => LoopCommandType.TargetType_Bike,
			LoopTargetType.Truck => LoopCommandType.TargetType_Truck,
			LoopTargetType.Moto => LoopCommandType.TargetType_Moto,
			LoopTargetType.LoopLeft => LoopCommandType.LoopPresenceThreshold,
			LoopTargetType.LoopRight => LoopCommandType.LoopMotionThreshold,
			LoopTargetType.And => LoopCommandType.LoopProtectionThreshold,
			LoopTargetType.All => LoopCommandType.LoopSensitivity,
			LoopTargetType.Wired => LoopCommandType.WiredSensitivity,
			_ => throw new ArgumentOutOfRangeException(targetType.ToString())
		};
}
