/*
 * Stands in for a dump fetcher by returning fixed in-memory dump data instead of reading from a
 * device. GetDump and GetCurrentDumpValues ignore their arguments and always report the same
 * entries. GetCurrentDumpValue only checks that the parameter is one it recognises and throws for
 * any other. No state is kept between calls, so the order of calls does not matter.
 */
using QUAVOVIK.Barracuda.Domain.Dump;
using QUAVOVIK.Barracuda.Logic.Interfaces;

namespace QUAVOVIK.Barracuda.Logic.Mock
{
    /// <summary>
    /// Implements IDumpFetcher with no fields, so each call builds new result objects regardless of
    /// earlier calls.
    /// </summary>
    public class DumpFetcherMock : IDumpFetcher
    {
        /// <summary>
        /// excludedUserParameters is never read: null, an empty list or a list naming
        /// DateTimeDisplay all give the same two-entry report.
        /// </summary>
        public Task<DumpReport> GetDump(List<UserParameter>? excludedUserParameters = null)
        {
            // Task.FromResult hands back an already-completed task, so awaiting callers continue
            // synchronously.
            return Task.FromResult(new DumpReport
            {
                Success = true,
                Dump =
                [
                    new ()
                    {
                        // Both entries use ParamId 0x01 despite naming different UserParameter
                        // values. Only the BattType entry has IsSafety set, which gives callers
                        // one safety and one non-safety row to exercise.
                        UserParameter = UserParameter.DateTimeDisplay,
                        ParamId = 0x01,
                        IsEnabled = true,
                        IsSafety = false,
                        IsPending = false,
                        CurrentValue = 13
                    },
                    new ()
                    {
                        UserParameter = UserParameter.BattType,
                        ParamId = 0x01,
                        IsEnabled = true,
                        IsSafety = true,
                        IsPending = false,
                        CurrentValue = 0
                    }
                ]
            });
        }

        /// <summary>
        /// Returns no DumpData for any accepted parameter; the only effect that differs by input is
        /// the exception for values that are not listed.
        /// </summary>
        public Task<DumpData> GetCurrentDumpValue(UserParameter userParameter)
        {
            // The switch works only as a membership check: every listed case ends in break and
            // none assigns a value.
            switch (userParameter)
            {
                // The first group of cases just breaks, exactly like the second group, so the
                // split into two groups does not change the outcome.
                case UserParameter.BattType:
                case UserParameter.BattStop:
                case UserParameter.SmallBattSwitch:
                case UserParameter.BigBattSwitch:
                case UserParameter.SerialModemBaudrate:
                case UserParameter.UsbSerialDisconnect:
                case UserParameter.ResetResetsCounters:
                case UserParameter.JobShowNextWarning:
                case UserParameter.PleinI:
                case UserParameter.DisplayUSA:
                case UserParameter.SerialCommOption:
                case UserParameter.TabOption:
                case UserParameter.CmBlink:
                case UserParameter.FullPlot:
                case UserParameter.HelpMode:
                case UserParameter.KeyDelay:
                case UserParameter.KeyRepeat:
                case UserParameter.VibrationWarning:
                case UserParameter.Option1:
                case UserParameter.Option2:
                case UserParameter.RakeSystem:
                case UserParameter.AdvanceAlgorithm:
                case UserParameter.AutoTiltMode:
                case UserParameter.FastDump:
                case UserParameter.LongBoundExtend:
                case UserParameter.Crmac1AutoSafety:
                case UserParameter.ReducedCpaAlgorithm:
                case UserParameter.ReducedLbwAlgorithm:
                case UserParameter.BoomAlignLarge:
                case UserParameter.CpaLimitation:
                case UserParameter.LbwLimitation:
                case UserParameter.LbwMinimalPlc:
                case UserParameter.CpaHysteresis:
                case UserParameter.LbwHysteresis:
                case UserParameter.Hml100Fixed:
                case UserParameter.Hml00v:
                case UserParameter.SelectiveShutdown:
                case UserParameter.RailToRailAlgorithm:
                case UserParameter.PLCValuesHandling:
                case UserParameter.InnerLbwAlgorithm:
                case UserParameter.ConicalPlashAlgoReduced:
                case UserParameter.AreaOP:
                case UserParameter.NozzleOptimization:
                case UserParameter.NozzleOptimizationMaxLift:
                case UserParameter.MaxLiftAlgorithm:
                case UserParameter.MaxLiftLrTable:
                case UserParameter.MaximalPMO:
                case UserParameter.NozzleOptimizationMaxLiftOnly:
                case UserParameter.LengthenInstalledHaulerlegs:
                case UserParameter.AutostabilizationMode:
                case UserParameter.AlarmsUntilFunctionDisable:
                case UserParameter.DiOverride:
                    break;
                // A parameter in this group reaches the same null return as one in the group
                // above.
                case UserParameter.DateTimeDisplay:
                case UserParameter.DateTimePlc:
                case UserParameter.BooleanTrue:
                case UserParameter.BooleanFalse:
                case UserParameter.CustomSpeed:
                case UserParameter.Language:
                case UserParameter.CustomTime:
                case UserParameter.LastDriverNumber:
                case UserParameter.BobRadius:
                case UserParameter.MinimumLoweringResumptionSpeed:
                case UserParameter.GantryLengthLifted:
                case UserParameter.TireRadius:
                case UserParameter.MinimalPlc:
                case UserParameter.ConicalPlashAlgoStart:
                case UserParameter.ConicalPlashAlgoEnd:
                case UserParameter.OperationWithEmptyLoops:
                case UserParameter.Offset:
                case UserParameter.CylinderPressure:
                case UserParameter.HaulerTextPosition:
                case UserParameter.Crmac1HydraulicCylinderQuantity:
                case UserParameter.Crmac1MaintainEveryHours:
                case UserParameter.Crmac2HydraulicCylinderQuantity:
                case UserParameter.Crmac2MaintainEveryHours:
                case UserParameter.FluidType:
                case UserParameter.OverflowWarning:
                case UserParameter.PumpRpm:
                case UserParameter.YawZoneMode:
                case UserParameter.YawZoneIncrement:
                case UserParameter.YawZoneMinimum:
                case UserParameter.YawAlarm:
                case UserParameter.YawZoneOffset:
                case UserParameter.SafetyAlgThresholdDecimals:
                    break;
                default:
                    // Any UserParameter not named above throws with the offending value attached.
                    // This includes an integer cast to the enum that matches no member.
                    throw new ArgumentOutOfRangeException(nameof(userParameter), userParameter, null);
            }
            
            // For every accepted parameter, control reaches this null return instead of a
            // completed task.
            return null;
        }

        /// <summary>
        /// userParameters is not read, so one entry comes back even for an empty list or a list
        /// without DateTimeDisplay.
        /// </summary>
        public Task<List<DumpData>> GetCurrentDumpValues(List<UserParameter> userParameters)
        {
            return Task.FromResult(new List<DumpData>()
            {
                new ()
                {
                    // These values match the first entry of GetDump, so both paths report the same
                    // data for DateTimeDisplay.
                    UserParameter = UserParameter.DateTimeDisplay,
                    ParamId = 0x01,
                    IsEnabled = true,
                    IsSafety = false,
                    IsPending = false,
                    CurrentValue = 13
                }
            });
        }
    }
}
