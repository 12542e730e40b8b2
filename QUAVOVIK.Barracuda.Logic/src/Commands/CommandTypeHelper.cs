/*
 * Maps a loop identifier to the command type for one setting of that loop, with one method per
 * setting. Every method switches over the same three members, Loop1, Loop2 and Loop3. Apart from
 * activation, Loop1 maps to the unsuffixed command, and Loop2 and Loop3 map to its Param2 and
 * Param3 variants. The methods share no state and can be called in any order. Seventeen methods
 * throw ArgumentOutOfRangeException for any other value, while the target-type method returns an
 * empty list instead.
 */
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Domain.Command.Loop;

namespace QUAVOVIK.Barracuda.Logic.Commands;

/// <summary>
/// Seven methods are extension methods on LoopIdentification and the other eleven are plain static
/// methods. Callers therefore write loop.GetLoopOutputControl() for the first kind but
/// CommandTypeHelper.GetLoopDepth(loop) for the second. Adding or removing a this modifier breaks
/// the call sites that use the other style.
/// </summary>
public static class CommandTypeHelper
{
    /// <summary>
    /// Activation is the only mapping that does not use the Param suffix. Loop2 yields
    /// ActivateLoop2 rather than a Param2 variant.
    /// </summary>
    public static CommandType GetLoopActivation(LoopIdentification loopIdentification)
    {
        switch (loopIdentification)
        {
            case LoopIdentification.Loop1:
                return CommandType.ActivateLoop1;

            case LoopIdentification.Loop2:
                return CommandType.ActivateLoop2;

            case LoopIdentification.Loop3:
                return CommandType.ActivateLoop3;

            // This branch is reached by any value outside the three named members, for example a
            // LoopIdentification cast from an integer, or a new enum member with no matching case
            // here. The same applies to every method below that throws. The exception carries no
            // parameter name or message.
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Loop1's detection command has no suffix while the other two end in Param2 and Param3. The
    /// three commands therefore cannot be produced from Loop1's name by one uniform rule, and this
    /// switch is what pairs each loop with its own command.
    /// </summary>
    public static CommandType GetLoopDetectionType(LoopIdentification loopIdentification)
    {
        switch (loopIdentification)
        {
            case LoopIdentification.Loop1:
                return CommandType.LoopDetectionTechnology;

            case LoopIdentification.Loop2:
                return CommandType.LoopDetectionTechnologyParam2;

            case LoopIdentification.Loop3:
                return CommandType.LoopDetectionTechnologyParam3;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Unlike the other methods, an unknown loop does not throw here. The caller gets an empty
    /// list, and iterating over it does nothing. For Loop2 the result is the five Param2 commands
    /// in the order bike, car, motorbike, pedestrian, truck.
    /// </summary>
    public static List<CommandType> GetTargetTypeCommands(this LoopIdentification loopIdentification)
    {
        // Each call evaluates a collection expression and builds a new list. A caller may add to
        // or remove from the result without affecting later calls or other callers.
        var commandTypes = loopIdentification switch
        {
            LoopIdentification.Loop1 =>
                                       [
                                           CommandType.LoopTargetTypeBike,
                                           CommandType.LoopTargetTypeCar,
                                           CommandType.LoopTargetTypeMotorBike,
                                           CommandType.LoopTargetTypePedestrian,
                                           CommandType.LoopTargetTypeTruck
                                       ],
            LoopIdentification.Loop2 =>
                                       [
                                           CommandType.LoopTargetTypeBikeParam2,
                                           CommandType.LoopTargetTypeCarParam2,
                                           CommandType.LoopTargetTypeMotorBikeParam2,
                                           CommandType.LoopTargetTypePedestrianParam2,
                                           CommandType.LoopTargetTypeTruckParam2
                                       ],
            LoopIdentification.Loop3 =>
                                       [
                                           CommandType.LoopTargetTypeBikeParam3,
                                           CommandType.LoopTargetTypeCarParam3,
                                           CommandType.LoopTargetTypeMotorBikeParam3,
                                           CommandType.LoopTargetTypePedestrianParam3,
                                           CommandType.LoopTargetTypeTruckParam3
                                       ],
            _ => new List<CommandType>()
        };

        return commandTypes;
    }

    /// <summary>
    /// Loop2 yields LoopMaxStopTimeDetectParam2. The method name omits the Detect part of the
    /// command name, so searching for one name does not find the other.
    /// </summary>
    public static CommandType GetLoopMaxStopTime(LoopIdentification loopIdentification)
    {
        switch (loopIdentification)
        {
            case LoopIdentification.Loop1:
                return CommandType.LoopMaxStopTimeDetect;

            case LoopIdentification.Loop2:
                return CommandType.LoopMaxStopTimeDetectParam2;

            case LoopIdentification.Loop3:
                return CommandType.LoopMaxStopTimeDetectParam3;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// This is a plain static method, while the related trigger lookup below is an extension. The
    /// two direction lookups therefore use different call syntax.
    /// </summary>
    public static CommandType GetLoopDirection(LoopIdentification loopIdentification)
    {
        switch (loopIdentification)
        {
            case LoopIdentification.Loop1:
                return CommandType.LoopDirection;

            case LoopIdentification.Loop2:
                return CommandType.LoopDirectionParam2;

            case LoopIdentification.Loop3:
                return CommandType.LoopDirectionParam3;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Called as loop.GetLoopDirectionTrigger(). For Loop3 it returns LoopDirectionTriggerParam3.
    /// </summary>
    public static CommandType GetLoopDirectionTrigger(this LoopIdentification loopIdentification)
    {
        switch (loopIdentification)
        {
            case LoopIdentification.Loop1:
                return CommandType.LoopDirectionTrigger;

            case LoopIdentification.Loop2:
                return CommandType.LoopDirectionTriggerParam2;

            case LoopIdentification.Loop3:
                return CommandType.LoopDirectionTriggerParam3;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Output control and output logic are separate command families. Passing one where the other
    /// is expected addresses a different setting of the same loop.
    /// </summary>
    public static CommandType GetLoopOutputControl(this LoopIdentification loopIdentification)
    {
        switch (loopIdentification)
        {
            case LoopIdentification.Loop1:
                return CommandType.LoopOutputControl;

            case LoopIdentification.Loop2:
                return CommandType.LoopOutputControlParam2;

            case LoopIdentification.Loop3:
                return CommandType.LoopOutputControlParam3;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// The output-logic lookup maps to the LoopOutput family, not to LoopOutputControl.
    /// </summary>
    public static CommandType GetLoopOutputLogic(this LoopIdentification loopIdentification)
    {
        switch (loopIdentification)
        {
            case LoopIdentification.Loop1:
                return CommandType.LoopOutput;

            case LoopIdentification.Loop2:
                return CommandType.LoopOutputParam2;

            case LoopIdentification.Loop3:
                return CommandType.LoopOutputParam3;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Hold time is a plain static method, unlike the two presence-time lookups that follow, which
    /// are extensions.
    /// </summary>
    public static CommandType GetLoopHoldTime(LoopIdentification loopIdentification)
    {
        switch (loopIdentification)
        {
            case LoopIdentification.Loop1:
                return CommandType.LoopHoldTime;

            case LoopIdentification.Loop2:
                return CommandType.LoopHoldTimeParam2;

            case LoopIdentification.Loop3:
                return CommandType.LoopHoldTimeParam3;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Loop1 yields LoopMinimumPresenceTime. The command names spell out Minimum and Maximum where
    /// the method names use Min and Max.
    /// </summary>
    public static CommandType GetLoopMinPresenceTime(this LoopIdentification loopIdentification)
    {
        switch (loopIdentification)
        {
            case LoopIdentification.Loop1:
                return CommandType.LoopMinimumPresenceTime;

            case LoopIdentification.Loop2:
                return CommandType.LoopMinimumPresenceTimeParam2;

            case LoopIdentification.Loop3:
                return CommandType.LoopMinimumPresenceTimeParam3;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// This lookup mirrors the minimum lookup above. For Loop2 it returns
    /// LoopMaximumPresenceTimeParam2.
    /// </summary>
    public static CommandType GetLoopMaxPresenceTime(this LoopIdentification loopIdentification)
    {
        switch (loopIdentification)
        {
            case LoopIdentification.Loop1:
                return CommandType.LoopMaximumPresenceTime;

            case LoopIdentification.Loop2:
                return CommandType.LoopMaximumPresenceTimeParam2;

            case LoopIdentification.Loop3:
                return CommandType.LoopMaximumPresenceTimeParam3;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Every branch returns the LoopSensitivity family, although the method name adds Protective. A
    /// search for a protective-sensitivity command name therefore finds only this method.
    /// </summary>
    public static CommandType GetLoopProtectiveSensitivity(LoopIdentification loopIdentification)
    {
        switch (loopIdentification)
        {
            case LoopIdentification.Loop1:
                return CommandType.LoopSensitivity;

            case LoopIdentification.Loop2:
                return CommandType.LoopSensitivityParam2;

            case LoopIdentification.Loop3:
                return CommandType.LoopSensitivityParam3;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// For Loop3 this returns LoopMaxProtectionTimeParam3. It is a plain static method, so it
    /// cannot be called on a loop value directly.
    /// </summary>
    public static CommandType GetLoopMaxProtectionTime(LoopIdentification loopIdentification)
    {
        switch (loopIdentification)
        {
            case LoopIdentification.Loop1:
                return CommandType.LoopMaxProtectionTime;

            case LoopIdentification.Loop2:
                return CommandType.LoopMaxProtectionTimeParam2;

            case LoopIdentification.Loop3:
                return CommandType.LoopMaxProtectionTimeParam3;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Depth, width and the X and Y offsets that follow all use the same three-case pattern. Each
    /// of these four is a plain static method.
    /// </summary>
    public static CommandType GetLoopDepth(LoopIdentification loopIdentification)
    {
        switch (loopIdentification)
        {
            case LoopIdentification.Loop1:
                return CommandType.LoopDepth;

            case LoopIdentification.Loop2:
                return CommandType.LoopDepthParam2;

            case LoopIdentification.Loop3:
                return CommandType.LoopDepthParam3;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// For Loop1 this returns LoopWidth, and for Loop2 LoopWidthParam2.
    /// </summary>
    public static CommandType GetLoopWidth(LoopIdentification loopIdentification)
    {
        switch (loopIdentification)
        {
            case LoopIdentification.Loop1:
                return CommandType.LoopWidth;

            case LoopIdentification.Loop2:
                return CommandType.LoopWidthParam2;

            case LoopIdentification.Loop3:
                return CommandType.LoopWidthParam3;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// The X offset and Y offset lookups differ only in the command family returned. Swapping them
    /// moves a loop along the wrong axis.
    /// </summary>
    public static CommandType GetLoopXOffset(LoopIdentification loopIdentification)
    {
        switch (loopIdentification)
        {
            case LoopIdentification.Loop1:
                return CommandType.LoopXOffset;

            case LoopIdentification.Loop2:
                return CommandType.LoopXOffsetParam2;

            case LoopIdentification.Loop3:
                return CommandType.LoopXOffsetParam3;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public static CommandType GetLoopYOffset(LoopIdentification loopIdentification)
    {
        switch (loopIdentification)
        {
            case LoopIdentification.Loop1:
                return CommandType.LoopYOffset;

            case LoopIdentification.Loop2:
                return CommandType.LoopYOffsetParam2;

            case LoopIdentification.Loop3:
                return CommandType.LoopYOffsetParam3;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// The park-mode lookup returns the LoopStepByStep family, so Loop2 yields
    /// LoopStepByStepParam2. The method name and command name share no word, so searching by either
    /// one does not reveal the other.
    /// </summary>
    public static CommandType GetLoopParkMode(this LoopIdentification loopIdentification)
    {
        switch (loopIdentification)
        {
            case LoopIdentification.Loop1:
                return CommandType.LoopStepByStep;

            case LoopIdentification.Loop2:
                return CommandType.LoopStepByStepParam2;

            case LoopIdentification.Loop3:
                return CommandType.LoopStepByStepParam3;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}
