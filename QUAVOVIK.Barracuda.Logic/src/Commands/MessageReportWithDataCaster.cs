/*
 * Typed accessors that turn an IMessageReportWithData into the concrete MessageReportWithData<T>
 * whose Result.Value the caller reads. Each extension method is an explicit downcast and does no
 * conversion of the payload. The caller must pick the accessor that matches the command that
 * produced the report, because a report built with a different T fails the cast at run time with
 * InvalidCastException. Several accessors share one T, so the cast alone cannot tell them apart,
 * and only the protective-sensitivity accessor also checks the value.
 */
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Communication.Protocol;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;

namespace QUAVOVIK.Barracuda.Logic.Commands
{
    public static class MessageReportWithDataCaster
    {
        public static MessageReportWithData<TeachInType> GetStartTeachIn(this IMessageReportWithData report)
        {
            return (MessageReportWithData<TeachInType>)report;
        }

        /// <summary>
        /// Succeeds only when the report's generic argument is exactly TeachInStatus, so a
        /// TeachInType report still fails this cast.
        /// </summary>
        public static MessageReportWithData<TeachInStatus> GetTeachInStatus(this IMessageReportWithData report)
        {
            return (MessageReportWithData<TeachInStatus>)report;
        }

        /// <summary>
        /// Progress bar, loop selection and loop type all use byte (0 to 255), so a byte report
        /// from any command passes all three casts, and only the caller's choice of accessor keeps
        /// them apart.
        /// </summary>
        public static MessageReportWithData<byte> GetTeachInProgressBar(this IMessageReportWithData report)
        {
            return (MessageReportWithData<byte>)report;
        }

        public static MessageReportWithData<byte> GetTeachInLoopSelection(this IMessageReportWithData report)
        {
            return (MessageReportWithData<byte>)report;
        }

        public static MessageReportWithData<byte> GetTeachInLoopType(this IMessageReportWithData report)
        {
            return (MessageReportWithData<byte>)report;
        }

        public static MessageReportWithData<TeachInLauncher> GetTeachInFirstLauncher(this IMessageReportWithData report)
        {
            return (MessageReportWithData<TeachInLauncher>)report;
        }

        public static MessageReportWithData<TeachInLauncher> GetTeachInLastLauncher(this IMessageReportWithData report)
        {
            return (MessageReportWithData<TeachInLauncher>)report;
        }

        /// <summary>
        /// A mismatch throws instead of returning null, because this is an explicit cast and not an
        /// "as" conversion.
        /// </summary>
        public static MessageReportWithData<FactoryResetType> GetFactoryReset(this IMessageReportWithData report)
        {
            return (MessageReportWithData<FactoryResetType>)report;
        }

        /// <summary>
        /// Operating time, power supply, GetCanNumber, user password and both part numbers all use
        /// uint (0 to 4294967295), and none of them is scaled or validated here.
        /// </summary>
        public static MessageReportWithData<uint> GetOperatingTime(this IMessageReportWithData report)
        {
            return (MessageReportWithData<uint>)report;
        }

        public static MessageReportWithData<uint> GetPowerSupply(this IMessageReportWithData report)
        {
            return (MessageReportWithData<uint>)report;
        }

        public static MessageReportWithData<string> GetSensorName(this IMessageReportWithData report)
        {
            return (MessageReportWithData<string>)report;
        }

        public static MessageReportWithData<uint> GetCanNumber(this IMessageReportWithData report)
        {
            return (MessageReportWithData<uint>)report;
        }

        public static MessageReportWithData<uint> GetUserPassword(this IMessageReportWithData report)
        {
            return (MessageReportWithData<uint>)report;
        }

        public static MessageReportWithData<uint> GetSoftwarePartNumber(this IMessageReportWithData report)
        {
            return (MessageReportWithData<uint>)report;
        }

        /// <summary>
        /// Software version, revision and prototype use ushort, but configuration version uses a
        /// single byte, so the two kinds of version are not interchangeable casts.
        /// </summary>
        public static MessageReportWithData<ushort> GetSoftwareVersion(this IMessageReportWithData report)
        {
            return (MessageReportWithData<ushort>)report;
        }

        public static MessageReportWithData<ushort> GetSoftwareRevision(this IMessageReportWithData report)
        {
            return (MessageReportWithData<ushort>)report;
        }

        public static MessageReportWithData<uint> GetConfigurationPartNumber(this IMessageReportWithData report)
        {
            return (MessageReportWithData<uint>)report;
        }

        public static MessageReportWithData<byte> GetConfigurationVersion(this IMessageReportWithData report)
        {
            return (MessageReportWithData<byte>)report;
        }

        public static MessageReportWithData<ushort> GetSoftwarePrototype(this IMessageReportWithData report)
        {
            return (MessageReportWithData<ushort>)report;
        }

        /// <summary>
        /// Loop activation, loop target type and service mode all use Activation, so a report for
        /// any one of them passes all three casts.
        /// </summary>
        public static MessageReportWithData<Activation> GetLoopActivation(this IMessageReportWithData report)
        {
            return (MessageReportWithData<Activation>)report;
        }

        /// <summary>
        /// Depth and width are unsigned, but boom offset is a signed short (-32768 to 32767), so
        /// offsets can be negative and sizes cannot.
        /// </summary>
        public static MessageReportWithData<ushort> GetLoopDepth(this IMessageReportWithData report)
        {
            return (MessageReportWithData<ushort>)report;
        }

        public static MessageReportWithData<ushort> GetLoopWidth(this IMessageReportWithData report)
        {
            return (MessageReportWithData<ushort>)report;
        }

        public static MessageReportWithData<short> GetLoopBoomOffset(this IMessageReportWithData report)
        {
            return (MessageReportWithData<short>)report;
        }

        /// <summary>
        /// Most loop settings from here on have their own type, so mixing them up fails the cast
        /// instead of passing silently.
        /// </summary>
        public static MessageReportWithData<LoopUseType> GetLoopUseType(this IMessageReportWithData report)
        {
            return (MessageReportWithData<LoopUseType>)report;
        }
        public static MessageReportWithData<LoopDetectionType> GetLoopDetectionType(this IMessageReportWithData report)
        {
            return (MessageReportWithData<LoopDetectionType>)report;
        }

        public static MessageReportWithData<LoopOutputControl> GetLoopOutputControl(this IMessageReportWithData report)
        {
            return (MessageReportWithData<LoopOutputControl>)report;
        }

        public static MessageReportWithData<LoopMinPresenceTime> GetLoopMinPresenceTime(this IMessageReportWithData report)
        {
            return (MessageReportWithData<LoopMinPresenceTime>)report;
        }

        /// <summary>
        /// Max presence, max protection and max motion stop time all share LoopMaxActionTime, so
        /// reports for these three settings pass one another's casts.
        /// </summary>
        public static MessageReportWithData<LoopMaxActionTime> GetLoopMaxPresenceTime(this IMessageReportWithData report)
        {
            return (MessageReportWithData<LoopMaxActionTime>)report;
        }

        public static MessageReportWithData<LoopImmunity> GetLoopImmunity(this IMessageReportWithData report)
        {
            return (MessageReportWithData<LoopImmunity>)report;
        }

        public static MessageReportWithData<LoopHoldTime> GetLoopHoldTime(this IMessageReportWithData report)
        {
            return (MessageReportWithData<LoopHoldTime>)report;
        }

        public static MessageReportWithData<LoopOutputLogic> GetLoopOutputLogic(this IMessageReportWithData report)
        {
            return (MessageReportWithData<LoopOutputLogic>)report;
        }

        public static MessageReportWithData<short> GetLoopOffsetY(this IMessageReportWithData report)
        {
            return (MessageReportWithData<short>)report;
        }

        /// <summary>
        /// Target type is read as Activation, the same type as loop activation and service mode.
        /// </summary>
        public static MessageReportWithData<Activation> GetLoopTargetType(this IMessageReportWithData report)
        {
            return (MessageReportWithData<Activation>)report;
        }

        public static MessageReportWithData<LoopMaxActionTime> GetLoopMaxProtectionTime(this IMessageReportWithData report)
        {
            return (MessageReportWithData<LoopMaxActionTime>)report;
        }

        /// <summary>
        /// Direction trigger and direction are plain bytes and share the cast with the teach-in
        /// byte accessors and pre-settings.
        /// </summary>
        public static MessageReportWithData<byte> GetLoopDirectionTrigger(this IMessageReportWithData report)
        {
            return (MessageReportWithData<byte>)report;
        }

        public static MessageReportWithData<byte> GetLoopDirection(this IMessageReportWithData report)
        {
            return (MessageReportWithData<byte>)report;
        }

        /// <summary>
        /// Enum.IsDefined is true only for a value equal to a named member of
        /// LoopProtectiveSensitivity. Any raw number the enum does not name is replaced by Medium,
        /// so this accessor always returns a named value.
        /// </summary>
        public static MessageReportWithData<LoopProtectiveSensitivity> GetLoopProtectiveSensitivity(this IMessageReportWithData report)
        {
            var msgReport = (MessageReportWithData<LoopProtectiveSensitivity>)report;
            if (Enum.IsDefined(typeof(LoopProtectiveSensitivity), msgReport.Result.Value))
            {
                return msgReport;
            }
            else
            {
                // The substitute is written into the result before the report is returned, so
                // reads through the returned report see Medium and not the sensor's raw number.
                msgReport.Result.Value = LoopProtectiveSensitivity.Medium;
                return msgReport;
            }
        }

        public static MessageReportWithData<LoopMaxActionTime> GetLoopMaxMotionStopTime(this IMessageReportWithData report)
        {
            return (MessageReportWithData<LoopMaxActionTime>)report;
        }

        public static MessageReportWithData<LoopParkMode> GetLoopParkMode(this IMessageReportWithData report)
        {
            return (MessageReportWithData<LoopParkMode>)report;
        }

        /// <summary>
        /// The three test-input accessors each have a distinct type, so a report from one
        /// test-input command fails the casts of the other two.
        /// </summary>
        public static MessageReportWithData<TestInputResponseType> GetTestInputResponse(this IMessageReportWithData report)
        {
            return (MessageReportWithData<TestInputResponseType>)report;
        }

        public static MessageReportWithData<TestInputMode> GetTestInputMode(this IMessageReportWithData report)
        {
            return (MessageReportWithData<TestInputMode>)report;
        }

        public static MessageReportWithData<TestInputLogic> GetTestInputLogic(this IMessageReportWithData report)
        {
            return (MessageReportWithData<TestInputLogic>)report;
        }

        /// <summary>
        /// Cast to LedBrightness, so the caller must read the value as a brightness and not as
        /// Activation.
        /// </summary>
        public static MessageReportWithData<LedBrightness> GetLedActivation(this IMessageReportWithData report)
        {
            return (MessageReportWithData<LedBrightness>)report;
        }

        public static MessageReportWithData<Activation> GetServiceMode(this IMessageReportWithData report)
        {
            return (MessageReportWithData<Activation>)report;
        }

        public static MessageReportWithData<ushort> GetBoomLength(this IMessageReportWithData report)
        {
            return (MessageReportWithData<ushort>)report;
        }

        public static MessageReportWithData<byte> GetPreSettings(this IMessageReportWithData report)
        {
            return (MessageReportWithData<byte>)report;
        }

        /// <summary>
        /// Pitch, roll and yaw are signed shorts, so angles on both sides of zero fit.
        /// </summary>
        public static MessageReportWithData<short> GetPitchAngle(this IMessageReportWithData report)
        {
            return (MessageReportWithData<short>)report;
        }

        public static MessageReportWithData<short> GetRollAngle(this IMessageReportWithData report)
        {
            return (MessageReportWithData<short>)report;
        }

        public static MessageReportWithData<short> GetYawAngle(this IMessageReportWithData report)
        {
            return (MessageReportWithData<short>)report;
        }

        public static MessageReportWithData<ushort> GetUnit(this IMessageReportWithData report)
        {
            return (MessageReportWithData<ushort>)report;
        }

        public static MessageReportWithData<ViewerTargetStatus> GetViewerTargetStatus(this IMessageReportWithData report)
        {
            return (MessageReportWithData<ViewerTargetStatus>)report;
        }

        /// <summary>
        /// Temperature is a signed short, so readings below zero fit, but an angle report, also
        /// short, would pass this cast too.
        /// </summary>
        public static MessageReportWithData<short> GetSensorTemperature(this IMessageReportWithData report)
        {
            return (MessageReportWithData<short>)report;
        }

        /// <summary>
        /// Background adaptations, boom filter immunity and anti-masking each have their own type,
        /// so each of these casts rejects the other two kinds of report.
        /// </summary>
        public static MessageReportWithData<BackgroundAdaptations> GetBackgroundAdaptations(this IMessageReportWithData report)
        {
            return (MessageReportWithData<BackgroundAdaptations>)report;
        }

        public static MessageReportWithData<BoomFilterImmunity> GetBoomFilterImmunity(this IMessageReportWithData report)
        {
            return (MessageReportWithData<BoomFilterImmunity>)report;
        }

        public static MessageReportWithData<AntiMasking> GetAntiMasking(this IMessageReportWithData report)
        {
            return (MessageReportWithData<AntiMasking>)report;
        }

        /// <summary>
        /// Minimum and maximum protection depth share ushort, and nothing here checks that the
        /// minimum is below the maximum.
        /// </summary>
        public static MessageReportWithData<ushort> GetProtectionMinDepth(this IMessageReportWithData report)
        {
            return (MessageReportWithData<ushort>)report;
        }

        public static MessageReportWithData<ushort> GetProtectionMaxDepth(this IMessageReportWithData report)
        {
            return (MessageReportWithData<ushort>)report;
        }

        /// <summary>
        /// The X and Y offsets are signed shorts and share the cast with angles, temperature and
        /// loop offsets, so a report for any of these passes all of them.
        /// </summary>
        public static MessageReportWithData<short> GetProtectionMinXOffset(this IMessageReportWithData report)
        {
            return (MessageReportWithData<short>)report;
        }

        public static MessageReportWithData<short> GetProtectionMaxXOffset(this IMessageReportWithData report)
        {
            return (MessageReportWithData<short>)report;
        }
        public static MessageReportWithData<short> GetProtectionYOffset(this IMessageReportWithData report)
        {
            return (MessageReportWithData<short>)report;
        }
    }
}
