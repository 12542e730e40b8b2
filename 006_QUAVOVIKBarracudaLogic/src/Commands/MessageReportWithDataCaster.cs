using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Communication.Protocol;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;

namespace QUAVOVIK.Barracuda.Logic.Commands
{
    public static class MessageReportWithDataCaster
    {
        public static MessageReportWithData<TeachInType> GetStartTeachIn(IMessageReportWithData report)
        {
            return (MessageReportWithData<TeachInType>)report;
        }

        public static MessageReportWithData<TeachInStatus> GetTeachInStatus(IMessageReportWithData report)
        {
            return (MessageReportWithData<TeachInStatus>)report;
        }

        public static MessageReportWithData<byte> GetTeachInProgressBar(IMessageReportWithData report)
        {
            return (MessageReportWithData<byte>)report;
        }

        public static MessageReportWithData<byte> GetTeachInLoopSelection(IMessageReportWithData report)
        {
            return (MessageReportWithData<byte>)report;
        }

        public static MessageReportWithData<byte> GetTeachInLoopType(IMessageReportWithData report)
        {
            return (MessageReportWithData<byte>)report;
        }

        public static MessageReportWithData<TeachInLauncher> GetTeachInFirstLauncher(IMessageReportWithData report)
        {
            return (MessageReportWithData<TeachInLauncher>)report;
        }

        public static MessageReportWithData<TeachInLauncher> GetTeachInLastLauncher(IMessageReportWithData report)
        {
            return (MessageReportWithData<TeachInLauncher>)report;
        }

        public static MessageReportWithData<FactoryResetType> GetFactoryReset(IMessageReportWithData report)
        {
            return (MessageReportWithData<FactoryResetType>)report;
        }

        public static MessageReportWithData<uint> GetOperatingTime(IMessageReportWithData report)
        {
            return (MessageReportWithData<uint>)report;
        }

        public static MessageReportWithData<uint> GetPowerSupply(IMessageReportWithData report)
        {
            return (MessageReportWithData<uint>)report;
        }

        public static MessageReportWithData<string> GetSensorName(IMessageReportWithData report)
        {
            return (MessageReportWithData<string>)report;
        }

        public static MessageReportWithData<uint> GetCanNumber(IMessageReportWithData report)
        {
            return (MessageReportWithData<uint>)report;
        }

        public static MessageReportWithData<uint> GetUserPassword(IMessageReportWithData report)
        {
            return (MessageReportWithData<uint>)report;
        }

        public static MessageReportWithData<uint> GetSoftwarePartNumber(IMessageReportWithData report)
        {
            return (MessageReportWithData<uint>)report;
        }

        public static MessageReportWithData<ushort> GetSoftwareVersion(IMessageReportWithData report)
        {
            return (MessageReportWithData<ushort>)report;
        }

        public static MessageReportWithData<ushort> GetSoftwareRevision(IMessageReportWithData report)
        {
            return (MessageReportWithData<ushort>)report;
        }

        public static MessageReportWithData<uint> GetConfigurationPartNumber(IMessageReportWithData report)
        {
            return (MessageReportWithData<uint>)report;
        }

        public static MessageReportWithData<byte> GetConfigurationVersion(IMessageReportWithData report)
        {
            return (MessageReportWithData<byte>)report;
        }

        public static MessageReportWithData<ushort> GetSoftwarePrototype(IMessageReportWithData report)
        {
            return (MessageReportWithData<ushort>)report;
        }

        public static MessageReportWithData<Activation> GetLoopActivation(IMessageReportWithData report)
        {
            return (MessageReportWithData<Activation>)report;
        }

        public static MessageReportWithData<ushort> GetLoopDepth(IMessageReportWithData report)
        {
            return (MessageReportWithData<ushort>)report;
        }

        public static MessageReportWithData<ushort> GetLoopWidth(IMessageReportWithData report)
        {
            return (MessageReportWithData<ushort>)report;
        }

        public static MessageReportWithData<short> GetLoopBoomOffset(IMessageReportWithData report)
        {
            return (MessageReportWithData<short>)report;
        }

        public static MessageReportWithData<LoopUseType> GetLoopUseType(IMessageReportWithData report)
        {
            return (MessageReportWithData<LoopUseType>)report;
        }
        public static MessageReportWithData<LoopDetectionType> GetLoopDetectionType(IMessageReportWithData report)
        {
            return (MessageReportWithData<LoopDetectionType>)report;
        }

        public static MessageReportWithData<LoopOutputControl> GetLoopOutputControl(IMessageReportWithData report)
        {
            return (MessageReportWithData<LoopOutputControl>)report;
        }

        public static MessageReportWithData<LoopMinPresenceTime> GetLoopMinPresenceTime(IMessageReportWithData report)
        {
            return (MessageReportWithData<LoopMinPresenceTime>)report;
        }

        public static MessageReportWithData<LoopMaxActionTime> GetLoopMaxPresenceTime(IMessageReportWithData report)
        {
            return (MessageReportWithData<LoopMaxActionTime>)report;
        }

        public static MessageReportWithData<LoopImmunity> GetLoopImmunity(IMessageReportWithData report)
        {
            return (MessageReportWithData<LoopImmunity>)report;
        }

        public static MessageReportWithData<LoopHoldTime> GetLoopHoldTime(IMessageReportWithData report)
        {
            return (MessageReportWithData<LoopHoldTime>)report;
        }

        public static MessageReportWithData<LoopOutputLogic> GetLoopOutputLogic(IMessageReportWithData report)
        {
            return (MessageReportWithData<LoopOutputLogic>)report;
        }

        public static MessageReportWithData<short> GetLoopOffsetY(IMessageReportWithData report)
        {
            return (MessageReportWithData<short>)report;
        }

        public static MessageReportWithData<Activation> GetLoopTargetType(IMessageReportWithData report)
        {
            return (MessageReportWithData<Activation>)report;
        }

        public static MessageReportWithData<LoopMaxActionTime> GetLoopMaxProtectionTime(IMessageReportWithData report)
        {
            return (MessageReportWithData<LoopMaxActionTime>)report;
        }

        public static MessageReportWithData<byte> GetLoopDirectionTrigger(IMessageReportWithData report)
        {
            return (MessageReportWithData<byte>)report;
        }

        public static MessageReportWithData<byte> GetLoopDirection(IMessageReportWithData report)
        {
            return (MessageReportWithData<byte>)report;
        }

        public static MessageReportWithData<LoopProtectiveSensitivity> GetLoopProtectiveSensitivity(IMessageReportWithData report)
        {
            var msgReport = (MessageReportWithData<LoopProtectiveSensitivity>)report;
            if (Enum.IsDefined(typeof(LoopProtectiveSensitivity), msgReport.Result.Value))
            {
                return msgReport;
            }
            else
            {
                msgReport.Result.Value = LoopProtectiveSensitivity.Medium;
                return msgReport;
            }
        }

        public static MessageReportWithData<LoopMaxActionTime> GetLoopMaxMotionStopTime(IMessageReportWithData report)
        {
            return (MessageReportWithData<LoopMaxActionTime>)report;
        }

        public static MessageReportWithData<LoopParkMode> GetLoopParkMode(IMessageReportWithData report)
        {
            return (MessageReportWithData<LoopParkMode>)report;
        }

        public static MessageReportWithData<TestInputResponseType> GetTestInputResponse(IMessageReportWithData report)
        {
            return (MessageReportWithData<TestInputResponseType>)report;
        }

        public static MessageReportWithData<TestInputMode> GetTestInputMode(IMessageReportWithData report)
        {
            return (MessageReportWithData<TestInputMode>)report;
        }

        public static MessageReportWithData<TestInputLogic> GetTestInputLogic(IMessageReportWithData report)
        {
            return (MessageReportWithData<TestInputLogic>)report;
        }

        public static MessageReportWithData<LedBrightness> GetLedActivation(IMessageReportWithData report)
        {
            return (MessageReportWithData<LedBrightness>)report;
        }

        public static MessageReportWithData<Activation> GetServiceMode(IMessageReportWithData report)
        {
            return (MessageReportWithData<Activation>)report;
        }

        public static MessageReportWithData<ushort> GetBoomLength(IMessageReportWithData report)
        {
            return (MessageReportWithData<ushort>)report;
        }

        public static MessageReportWithData<byte> GetPreSettings(IMessageReportWithData report)
        {
            return (MessageReportWithData<byte>)report;
        }

        public static MessageReportWithData<short> GetPitchAngle(IMessageReportWithData report)
        {
            return (MessageReportWithData<short>)report;
        }

        public static MessageReportWithData<short> GetRollAngle(IMessageReportWithData report)
        {
            return (MessageReportWithData<short>)report;
        }

        public static MessageReportWithData<short> GetYawAngle(IMessageReportWithData report)
        {
            return (MessageReportWithData<short>)report;
        }

        public static MessageReportWithData<ushort> GetUnit(IMessageReportWithData report)
        {
            return (MessageReportWithData<ushort>)report;
        }

        public static MessageReportWithData<ViewerTargetStatus> GetViewerTargetStatus(IMessageReportWithData report)
        {
            return (MessageReportWithData<ViewerTargetStatus>)report;
        }

        public static MessageReportWithData<short> GetSensorTemperature(IMessageReportWithData report)
        {
            return (MessageReportWithData<short>)report;
        }

        public static MessageReportWithData<BackgroundAdaptations> GetBackgroundAdaptations(IMessageReportWithData report)
        {
            return (MessageReportWithData<BackgroundAdaptations>)report;
        }

        public static MessageReportWithData<BoomFilterImmunity> GetBoomFilterImmunity(IMessageReportWithData report)
        {
            return (MessageReportWithData<BoomFilterImmunity>)report;
        }

        public static MessageReportWithData<AntiMasking> GetAntiMasking(IMessageReportWithData report)
        {
            return (MessageReportWithData<AntiMasking>)report;
        }

        public static MessageReportWithData<ushort> GetProtectionMinDepth(IMessageReportWithData report)
        {
            return (MessageReportWithData<ushort>)report;
        }

        public static MessageReportWithData<ushort> GetProtectionMaxDepth(IMessageReportWithData report)
        {
            return (MessageReportWithData<ushort>)report;
        }

        public static MessageReportWithData<short> GetProtectionMinXOffset(IMessageReportWithData report)
        {
            return (MessageReportWithData<short>)report;
        }

        public static MessageReportWithData<short> GetProtectionMaxXOffset(IMessageReportWithData report)
        {
            return (MessageReportWithData<short>)report;
        }
        public static MessageReportWithData<short> GetProtectionYOffset(IMessageReportWithData report)
        {
            return (MessageReportWithData<short>)report;
        }
    }
}
