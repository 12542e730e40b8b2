/*
 * Builds a support-report snapshot by reading values from the connected sensor and preparing them
 * for display. Extract is the only entry point. It fills an ExtractedDataToReport in fixed steps:
 * the account user, a device block, three zone blocks, an other-settings block and the event logs.
 * Each device block names a list of read commands and hands it to GetData, which fetches them in
 * one GetMultiData call, maps each reply through Extract and GetResult, looks up translated labels
 * and values, and attaches a unit from GetTranslatedUnitValue. ExtractSensorData then merges and
 * rescales some of those entries. Apart from the services resolved from the container and the
 * signed-in user's info, no state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QUAVOVIK.Barracuda.Diagnostics.Domain;
using QUAVOVIK.Barracuda.Diagnostics.Language;
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Domain.Dump;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.Barracuda.Logic;
using QUAVOVIK.Barracuda.Logic.Commands;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Domain;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.User;
using QUAVOVIK.MAUI.Ecosystem.Common.Interface;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.Barracuda.Diagnostics.Extractors
{
    /// <summary>
    /// Static and holds no fields, so every call works with whichever fetcher, user manager and log
    /// processor the container returns at that moment.
    /// </summary>
    public static class DiagnosticsInfoExtractor
    {
        /// <summary>
        /// Expression-bodied, so the fetcher is resolved from the container on every access rather
        /// than cached; GetData reads it once per block of commands.
        /// </summary>
        private static ICommandFetcher CommandFetcher => DependencyResolver.Resolve<ICommandFetcher>();
        
        /// <summary>
        /// Each part is awaited before the next starts, so this method never has two blocks of
        /// device reads in flight. The order is user, sensor, zones 1 to 3, other settings, then
        /// logs. Nothing is caught here, so an exception in any step, such as an unmapped command
        /// in Extract, aborts the whole snapshot.
        /// </summary>
        public static async Task<ExtractedDataToReport> Extract()
        {
            var result = new ExtractedDataToReport();

            // User is null when the lookup did not succeed, and the rest of the snapshot is still
            // gathered.
            result.User = await ExtractUserInfo();
            result.Sensor = await ExtractSensorData();

            // All three zones take the same path; only the command list chosen by
            // ExtractLoopSettings differs.
            result.Loop1 = await ExtractLoopSettings(LoopIdentification.Loop1);
            result.Loop2 = await ExtractLoopSettings(LoopIdentification.Loop2);
            result.Loop3 = await ExtractLoopSettings(LoopIdentification.Loop3);

            // Unlike the sensor block, these entries get no post-processing after translation.
            result.Others = await ExtractOthersSettings();
            
            result.EventLogs = await ExtractEventLogs();

            return result;
        }

        /// <summary>
        /// Looks the user up by the email of the locally signed-in account. User data is returned
        /// only when the report status is Success; any other status yields null rather than an
        /// exception.
        /// </summary>
        private static async Task<User?> ExtractUserInfo()
        {
            var report = await DependencyResolver.Resolve<IEcosystemUserManager>().GetUser(CommonUserManager.GetUserInfo().Email);
            return report.Status != CalvinixReportStatus.Success ? null : report.Data;
        }

        /// <summary>
        /// Copies each entry's ErrorIdentifier, Count and Days into the report's own EventLog type,
        /// keeping the processor's order; no logs gives an empty list.
        /// </summary>
        private static async Task<List<EventLog>> ExtractEventLogs()
        {
            var logs = await DependencyResolver.Resolve<IEventLogsProcessor>().GetLogs();
            return logs.Select(x => new EventLog()
            {
                ErrorIdentifier = x.ErrorIdentifier,
                Count = x.Count,
                Days = x.Days,
            }).ToList();
        }
        
        /// <summary>
        /// Reads device identity and health values, then rewrites several entries after GetData has
        /// translated them. GetData drops failed reads, so each post-processing step first looks
        /// its entries up and does nothing when one is missing.
        /// </summary>
        private static async Task<List<DiagnosticData>> ExtractSensorData()
        {
            // The firmware version, revision and prototype reads and the two configuration reads
            // must all stay in this list for the merges below to happen; if one is dropped, the
            // others remain as separate entries.
            var commands = new List<CommandType>()
            {
                CommandType.ReadCANNumber,
                CommandType.ReadSoftwareVersion,
                CommandType.ReadSoftwareRevision,
                CommandType.ReadSoftwarePrototype,
                CommandType.ReadConfigurationPartNumber,
                CommandType.ReadConfigurationVersion,
                CommandType.ReadOperatingTime,
                CommandType.ReadPowerSupply,
                CommandType.ReadSensorTemperature,
                CommandType.ReadLedActivation,
                CommandType.ReadServiceMode,
            };
            // Only successful reads come back, so the list can hold fewer entries than there are
            // commands.
            var result = await GetData(commands);

            // The three firmware parts are merged only when all three were read successfully.
            var firstPart = result.FirstOrDefault(d => d.CommandType == CommandType.ReadSoftwareVersion);
            var secondPart = result.FirstOrDefault(d => d.CommandType == CommandType.ReadSoftwareRevision);
            var prototype = result.FirstOrDefault(d => d.CommandType == CommandType.ReadSoftwarePrototype);

            if (firstPart != null && secondPart != null && prototype != null)
            {
                // Folds the three parts into the version entry; for example, version 3, revision
                // 12 and prototype 0 give "v3.12 (P0)". The revision and prototype entries are
                // then removed, so the report shows a single firmware line.
                firstPart.TranslatedValue = $"v{firstPart.TranslatedValue}.{secondPart.TranslatedValue} (P{prototype.TranslatedValue})";
                result.Remove(secondPart);
                result.Remove(prototype);
            }
            
            // Configuration is merged the other way round from firmware: the combined text is kept
            // on the version entry, not the part number entry.
            var firstPartConfig = result.FirstOrDefault(d => d.CommandType == CommandType.ReadConfigurationPartNumber);
            var secondPartConfig = result.FirstOrDefault(d => d.CommandType == CommandType.ReadConfigurationVersion);

            if (firstPartConfig != null && secondPartConfig != null)
            {
                // For example, part number 5 and version 2 give "v5.2". The part number entry is
                // removed afterwards; if either read is missing, both entries stay as read.
                secondPartConfig.TranslatedValue = $"v{firstPartConfig.TranslatedValue}.{secondPartConfig.TranslatedValue}";
                result.Remove(firstPartConfig);
            }
            
            var timePart = result.FirstOrDefault(d => d.CommandType == CommandType.ReadOperatingTime);
            // Runs only when the value is a plain integer string. A value that was replaced by
            // resource text, or is "Unknown", keeps its text and the short hours suffix set by
            // GetTranslatedUnitValue.
            if (timePart != null && int.TryParse(timePart.TranslatedValue, out var number))
            {
                // Below 24 the number stays in hours and the short hours label is swapped for the
                // long one.
                if (number < 24)
                {
                    timePart.Suffix = CommonResources.GENERAL_HOURS_LONG;
                }
                else
                {
                    timePart.Suffix = CommonResources.GENERAL_UNITS_DAYS;
                    // Integer division drops the remainder, so 50 hours show as "2" days and 47
                    // hours as "1".
                    timePart.TranslatedValue = (number / 24).ToString();
                }
            }
            
            // The same integer-string guard applies; non-numeric text is left as it is.
            var powerSupplyPart = result.FirstOrDefault(d => d.CommandType == CommandType.ReadPowerSupply);
            if (powerSupplyPart != null && int.TryParse(powerSupplyPart.TranslatedValue, out var numberPS))
            {
                // Multiplies by 0.1 and formats with two decimals in the invariant culture, so the
                // decimal separator is always a dot whatever the phone's language. For example, a
                // reading of 245 becomes "24.50", shown next to the volts label.
                powerSupplyPart.TranslatedValue = (numberPS*0.1).ToString("N2", System.Globalization.CultureInfo.InvariantCulture);
            }
            
            return result;
        }

        /// <summary>
        /// Reads the remaining device settings in one GetData call and returns the entries exactly
        /// as GetData translated them.
        /// </summary>
        private static async Task<List<DiagnosticData>> ExtractOthersSettings()
        {
            var commands = new List<CommandType>()
            {
                CommandType.ReadTeachInFirstLaucher,
                CommandType.ReadTeachInLastLauncher,
                CommandType.ReadTestInputResponse,
                CommandType.ReadTestInputMode,
                CommandType.ReadTestInputLogic,
                CommandType.ReadBoomLength,
                CommandType.ReadBoomPitchAngle,
                CommandType.ReadBoomYawAngle,
                CommandType.ReadBoomFilterImmunity,
                CommandType.ReadAntiMaskingEventB,
            };
            
            // Failed reads are already filtered out by GetData, so this list can be shorter than
            // the ten commands.
            return await GetData(commands);
        }
        
        /// <summary>
        /// Picks the command list for the requested zone and reads it through GetData. The three
        /// lists match entry for entry. A new setting must be added to all three lists, and each of
        /// its commands needs a case in Extract, which throws for commands it does not know.
        /// </summary>
        private static async Task<List<DiagnosticData>> ExtractLoopSettings(LoopIdentification targetedLoop)
        {
            // Stays empty for any value outside the three cases, and that empty list is what
            // GetData then receives.
            var loopCommands = new List<CommandType>();

            switch (targetedLoop)
            {
                case LoopIdentification.Loop1:
                    // Zone 1 uses the command names without a number; Extract files them under the
                    // Loop1 parameters.
                    loopCommands = new List<CommandType>(22)
                    {
                        //Enable
                        CommandType.ReadLoopActivation, //10
                        CommandType.ReadLoopDepth, //11
                        CommandType.ReadLoopWidth, //12
                        CommandType.ReadLoopBoomOffset, //13
                        CommandType.ReadLoopOffsetY, //24
                        //Core function
                        CommandType.ReadLoopDetectionType, //15
                        CommandType.ReadLoopOutputControl, //16
                        CommandType.ReadLoopMinPresenceTime, //18
                        CommandType.ReadLoopMaxPresenceTime, //17
                        //Con.P.
                        CommandType.ReadLoopProtectionImmunity, //21
                        CommandType.ReadLoopProtectionHoldTime, //22
                        CommandType.ReadLoopProtectionOutputLogic, //23
                        CommandType.ReadLoopTargetType1, //25
                        CommandType.ReadLoopTargetType2, //26
                        CommandType.ReadLoopTargetType3, //27
                        CommandType.ReadLoopTargetType4, //28
                        CommandType.ReadLoopTargetType5, //29
                        CommandType.ReadLoopProtectionMaxActionTime, //32
                        CommandType.ReadLoopProtectionDetectionTrigger, //30
                        CommandType.ReadLoopDirection, //20
                        CommandType.ReadLoopProtectionSensitivity, //31
                        CommandType.ReadLoopParkingBrakeMode, //33
                    };
                    break;
                case LoopIdentification.Loop2:
                    // Same settings in the same order as zone 1, using the Loop2 commands.
                    loopCommands = new List<CommandType>(22)
                    {
                        CommandType.ReadLoop2Activation,
                        CommandType.ReadLoop2Depth,
                        CommandType.ReadLoop2Width,
                        CommandType.ReadLoop2BoomOffset,
                        CommandType.ReadLoop2OffsetY,
                        CommandType.ReadLoop2DetectionType,
                        CommandType.ReadLoop2OutputControl,
                        CommandType.ReadLoop2MinPresenceTime,
                        CommandType.ReadLoop2MaxPresenceTime,
                        CommandType.ReadLoop2ProtectionImmunity,
                        CommandType.ReadLoop2ProtectionHoldTime,
                        CommandType.ReadLoop2ProtectionOutputLogic,
                        CommandType.ReadLoop2TargetType1,
                        CommandType.ReadLoop2TargetType2,
                        CommandType.ReadLoop2TargetType3,
                        CommandType.ReadLoop2TargetType4,
                        CommandType.ReadLoop2TargetType5,
                        CommandType.ReadLoop2ProtectionMaxActionTime,
                        CommandType.ReadLoop2ProtectionDetectionTrigger,
                        CommandType.ReadLoop2Direction,
                        CommandType.ReadLoop2ProtectionSensitivity,
                        CommandType.ReadLoop2ParkingBrakeMode,
                    };
                    break;
                case LoopIdentification.Loop3:
                    // Same settings in the same order as zone 1, using the Loop3 commands.
                    loopCommands = new List<CommandType>(22)
                    {
                        CommandType.ReadLoop3Activation,
                        CommandType.ReadLoop3Depth,
                        CommandType.ReadLoop3Width,
                        CommandType.ReadLoop3BoomOffset,
                        CommandType.ReadLoop3OffsetY, //84
                        CommandType.ReadLoop3DetectionType,
                        CommandType.ReadLoop3OutputControl,
                        CommandType.ReadLoop3MinPresenceTime,
                        CommandType.ReadLoop3MaxPresenceTime,
                        CommandType.ReadLoop3ProtectionImmunity,
                        CommandType.ReadLoop3ProtectionHoldTime,
                        CommandType.ReadLoop3ProtectionOutputLogic,
                        CommandType.ReadLoop3TargetType1,
                        CommandType.ReadLoop3TargetType2,
                        CommandType.ReadLoop3TargetType3,
                        CommandType.ReadLoop3TargetType4,
                        CommandType.ReadLoop3TargetType5,
                        CommandType.ReadLoop3ProtectionMaxActionTime,
                        CommandType.ReadLoop3ProtectionDetectionTrigger,
                        CommandType.ReadLoop3Direction,
                        CommandType.ReadLoop3ProtectionSensitivity,
                        CommandType.ReadLoop3ParkingBrakeMode,
                    };
                    break;
            }
            
            return await GetData(loopCommands);
        }

        /// <summary>
        /// Fetches every requested command in a single GetMultiData call and turns each successful
        /// reply into a DiagnosticData entry. The unit system is read once from the signed-in user
        /// and applies to every entry in the call.
        /// </summary>
        private static async Task<List<DiagnosticData>> GetData(List<CommandType> targetedCommands)
        {
            var result = await CommandFetcher.GetMultiData(targetedCommands);
            List<DiagnosticData> extractedDataProcessed = new ();
            // Falls back to metric when there is no user info, and the switch below also maps any
            // unit value other than metric or imperial to metric.
            var userunitSystem = CommonUserManager.GetUserInfo()?.UserUnitsSystem ?? UserUnitsSystem.Metric;
            UnitsSystem unitsSystem = userunitSystem switch
            {
                UserUnitsSystem.Metric => UnitsSystem.Metric,
                UserUnitsSystem.Imperial => UnitsSystem.Imperial,
                _ => UnitsSystem.Metric,
            };

            // Entries come out in the order in which the fetcher's result enumerates them.
            foreach (var (key, value) in result)
            {
                // A failed read is left out entirely rather than marked as unknown, so code that
                // looks entries up must allow for gaps.
                if(value.Status != MessageReportStatus.Success)
                    continue;

                // Throws for a command with no case in Extract, and that ends the whole run
                // because nothing here catches it.
                var extractedData = Extract(key, value); 
                // Resource keys combine the parameter's numeric value with its name. For example,
                // a parameter named X with value 7 gives "PARAMETER_7_X" for its label and, with
                // raw value 2, "PARAMETER_7_X_2" for its value text.
                // Spellings share values: the keys use the name declared first for the value
                var name = typeof(UserParameter).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static).First(f => f.GetValue(null).Equals(extractedData.parameter)).Name;
                var paramName = $"PARAMETER_{(int)extractedData.parameter}_{name}";
                var paramResult = $"PARAMETER_{(int)extractedData.parameter}_{name}_{extractedData.value}";
                
                // A key with no resource falls back to the parameter name for the label and to the
                // raw string for the value. That raw string is what ExtractSensorData later parses
                // as a number.
                extractedDataProcessed.Add(new DiagnosticData
                {
                    CommandType = key,
                    UserParameter = extractedData.parameter,
                    RawValue = extractedData.value,
                    TranslatedName = DiagnosticsResources.ResourceManager.GetString(paramName, DiagnosticsResources.Culture) ?? name,
                    TranslatedValue = DiagnosticsResources.ResourceManager.GetString(paramResult, DiagnosticsResources.Culture) ?? extractedData.value,
                    Suffix = GetTranslatedUnitValue(key, unitsSystem)
                });
            }

            return extractedDataProcessed;
        }
        
        /// <summary>
        /// Maps a read command to the report parameter it fills and reads the value with the
        /// matching getter on the reply. Zones 2 and 3 use the same getters as zone 1, and all five
        /// target-type commands of a zone share GetLoopTargetType; only the command decides which
        /// parameter the value is filed under.
        /// </summary>
        private static (UserParameter parameter, string value) Extract(CommandType command, IMessageReportWithData data)
        {
            switch (command)
            {
                case CommandType.ReadCANNumber: return (UserParameter.CanNumber, GetResult(data.GetCanNumber()));
                case CommandType.ReadSoftwareVersion: return (UserParameter.FirmwareVersion, GetResult(data.GetSoftwareVersion()));
                case CommandType.ReadSoftwareRevision: return (UserParameter.FirmwareRevision, GetResult(data.GetSoftwareRevision()));
                case CommandType.ReadLedActivation: return (UserParameter.LedActivation, GetResult(data.GetLedActivation()));
                case CommandType.ReadOperatingTime: return (UserParameter.OperatingHours, GetResult(data.GetOperatingTime()));
                case CommandType.ReadPowerSupply: return (UserParameter.PowerSupply, GetResult(data.GetPowerSupply()));
                case CommandType.ReadConfigurationPartNumber: return (UserParameter.ConfigurationPartNumber, GetResult(data.GetConfigurationPartNumber()));
                case CommandType.ReadConfigurationVersion: return (UserParameter.ConfigurationVersion, GetResult(data.GetConfigurationVersion()));
                case CommandType.ReadSoftwarePrototype: return (UserParameter.FirmwarePrototype, GetResult(data.GetSoftwarePrototype()));
                case CommandType.ReadServiceMode: return (UserParameter.ServiceMode, GetResult(data.GetServiceMode()));
                case CommandType.ReadSensorTemperature: return (UserParameter.SensorTemperature, GetResult(data.GetSensorTemperature()));

                case CommandType.ReadLoopActivation: return (UserParameter.Loop1Activation, GetResult(data.GetLoopActivation()));
                case CommandType.ReadLoopDepth: return (UserParameter.Loop1Depth, GetResult(data.GetLoopDepth()));
                case CommandType.ReadLoopWidth: return (UserParameter.Loop1Width, GetResult(data.GetLoopWidth()));
                case CommandType.ReadLoopBoomOffset: return (UserParameter.Loop1BoomOffset, GetResult(data.GetLoopBoomOffset()));
                case CommandType.ReadLoopUseType: return (UserParameter.Loop1UseType, GetResult(data.GetLoopUseType()));
                case CommandType.ReadLoopDetectionType: return (UserParameter.Loop1DetectionType, GetResult(data.GetLoopDetectionType()));
                case CommandType.ReadLoopOutputControl: return (UserParameter.Loop1OutputControl, GetResult(data.GetLoopOutputControl()));
                case CommandType.ReadLoopMaxPresenceTime: return (UserParameter.Loop1MaxPresenceTime, GetResult(data.GetLoopMaxPresenceTime()));
                case CommandType.ReadLoopMinPresenceTime: return (UserParameter.Loop1MinPresenceTime, GetResult(data.GetLoopMinPresenceTime()));
                case CommandType.ReadLoopMaxMotionStopTime: return (UserParameter.Loop1MaxMotionStopTime, GetResult(data.GetLoopMaxMotionStopTime()));
                case CommandType.ReadLoopDirection: return (UserParameter.Loop1Direction, GetResult(data.GetLoopDirection()));
                case CommandType.ReadLoopProtectionImmunity: return (UserParameter.Loop1Immunity, GetResult(data.GetLoopImmunity()));
                case CommandType.ReadLoopProtectionHoldTime: return (UserParameter.Loop1HoldTime, GetResult(data.GetLoopHoldTime()));
                case CommandType.ReadLoopProtectionOutputLogic: return (UserParameter.Loop1OutputLogic, GetResult(data.GetLoopOutputLogic()));
                case CommandType.ReadLoopOffsetY: return (UserParameter.Loop1OffsetY, GetResult(data.GetLoopOffsetY()));
                case CommandType.ReadLoopTargetType1: return (UserParameter.Loop1TargetType1, GetResult(data.GetLoopTargetType()));
                case CommandType.ReadLoopTargetType2: return (UserParameter.Loop1TargetType2, GetResult(data.GetLoopTargetType()));
                case CommandType.ReadLoopTargetType3: return (UserParameter.Loop1TargetType3, GetResult(data.GetLoopTargetType()));
                case CommandType.ReadLoopTargetType4: return (UserParameter.Loop1TargetType4, GetResult(data.GetLoopTargetType()));
                case CommandType.ReadLoopTargetType5: return (UserParameter.Loop1TargetType5, GetResult(data.GetLoopTargetType()));
                case CommandType.ReadLoopProtectionDetectionTrigger: return (UserParameter.Loop1ProtectionDetectionTrigger, GetResult(data.GetLoopDirectionTrigger()));
                case CommandType.ReadLoopProtectionSensitivity: return (UserParameter.Loop1ProtectionSensitivity, GetResult(data.GetLoopProtectiveSensitivity()));
                case CommandType.ReadLoopProtectionMaxActionTime: return (UserParameter.Loop1ProtectionMaxActionTime, GetResult(data.GetLoopMaxProtectionTime()));
                case CommandType.ReadLoopParkingBrakeMode: return (UserParameter.Loop1ParkingBrakeMode, GetResult(data.GetLoopParkMode()));
                
                case CommandType.ReadLoop2Activation: return (UserParameter.Loop2Activation, GetResult(data.GetLoopActivation()));
                case CommandType.ReadLoop2Depth: return (UserParameter.Loop2Depth, GetResult(data.GetLoopDepth()));
                case CommandType.ReadLoop2Width: return (UserParameter.Loop2Width, GetResult(data.GetLoopWidth()));
                case CommandType.ReadLoop2BoomOffset: return (UserParameter.Loop2BoomOffset, GetResult(data.GetLoopBoomOffset()));
                case CommandType.ReadLoop2UseType: return (UserParameter.Loop2UseType, GetResult(data.GetLoopUseType()));
                case CommandType.ReadLoop2DetectionType: return (UserParameter.Loop2DetectionType, GetResult(data.GetLoopDetectionType()));
                case CommandType.ReadLoop2OutputControl: return (UserParameter.Loop2OutputControl, GetResult(data.GetLoopOutputControl()));
                case CommandType.ReadLoop2MaxPresenceTime: return (UserParameter.Loop2MaxPresenceTime, GetResult(data.GetLoopMaxPresenceTime()));
                case CommandType.ReadLoop2MinPresenceTime: return (UserParameter.Loop2MinPresenceTime, GetResult(data.GetLoopMinPresenceTime()));
                case CommandType.ReadLoop2MaxMotionStopTime: return (UserParameter.Loop2MaxMotionStopTime, GetResult(data.GetLoopMaxMotionStopTime()));
                case CommandType.ReadLoop2Direction: return (UserParameter.Loop2Direction, GetResult(data.GetLoopDirection()));
                case CommandType.ReadLoop2ProtectionImmunity: return (UserParameter.Loop2Immunity, GetResult(data.GetLoopImmunity()));
                case CommandType.ReadLoop2ProtectionHoldTime: return (UserParameter.Loop2HoldTime, GetResult(data.GetLoopHoldTime()));
                case CommandType.ReadLoop2ProtectionOutputLogic: return (UserParameter.Loop2OutputLogic, GetResult(data.GetLoopOutputLogic()));
                case CommandType.ReadLoop2OffsetY: return (UserParameter.Loop2OffsetY, GetResult(data.GetLoopOffsetY()));
                case CommandType.ReadLoop2TargetType1: return (UserParameter.Loop2TargetType1, GetResult(data.GetLoopTargetType()));
                case CommandType.ReadLoop2TargetType2: return (UserParameter.Loop2TargetType2, GetResult(data.GetLoopTargetType()));
                case CommandType.ReadLoop2TargetType3: return (UserParameter.Loop2TargetType3, GetResult(data.GetLoopTargetType()));
                case CommandType.ReadLoop2TargetType4: return (UserParameter.Loop2TargetType4, GetResult(data.GetLoopTargetType()));
                case CommandType.ReadLoop2TargetType5: return (UserParameter.Loop2TargetType5, GetResult(data.GetLoopTargetType()));
                case CommandType.ReadLoop2ProtectionDetectionTrigger: return (UserParameter.Loop2ProtectionDetectionTrigger, GetResult(data.GetLoopDirectionTrigger()));
                case CommandType.ReadLoop2ProtectionSensitivity: return (UserParameter.Loop2ProtectionSensitivity, GetResult(data.GetLoopProtectiveSensitivity()));
                case CommandType.ReadLoop2ProtectionMaxActionTime: return (UserParameter.Loop2ProtectionMaxActionTime, GetResult(data.GetLoopMaxProtectionTime()));
                case CommandType.ReadLoop2ParkingBrakeMode: return (UserParameter.Loop2ParkingBrakeMode, GetResult(data.GetLoopParkMode()));
                
                case CommandType.ReadLoop3Activation: return (UserParameter.Loop3Activation, GetResult(data.GetLoopActivation()));
                case CommandType.ReadLoop3Depth: return (UserParameter.Loop3Depth, GetResult(data.GetLoopDepth()));
                case CommandType.ReadLoop3Width: return (UserParameter.Loop3Width, GetResult(data.GetLoopWidth()));
                case CommandType.ReadLoop3BoomOffset: return (UserParameter.Loop3BoomOffset, GetResult(data.GetLoopBoomOffset()));
                case CommandType.ReadLoop3UseType: return (UserParameter.Loop3UseType, GetResult(data.GetLoopUseType()));
                case CommandType.ReadLoop3DetectionType: return (UserParameter.Loop3DetectionType, GetResult(data.GetLoopDetectionType()));
                case CommandType.ReadLoop3OutputControl: return (UserParameter.Loop3OutputControl, GetResult(data.GetLoopOutputControl()));
                case CommandType.ReadLoop3MaxPresenceTime: return (UserParameter.Loop3MaxPresenceTime, GetResult(data.GetLoopMaxPresenceTime()));
                case CommandType.ReadLoop3MinPresenceTime: return (UserParameter.Loop3MinPresenceTime, GetResult(data.GetLoopMinPresenceTime()));
                case CommandType.ReadLoop3MaxMotionStopTime: return (UserParameter.Loop3MaxMotionStopTime, GetResult(data.GetLoopMaxMotionStopTime()));
                case CommandType.ReadLoop3Direction: return (UserParameter.Loop3Direction, GetResult(data.GetLoopDirection()));
                case CommandType.ReadLoop3ProtectionImmunity: return (UserParameter.Loop3Immunity, GetResult(data.GetLoopImmunity()));
                case CommandType.ReadLoop3ProtectionHoldTime: return (UserParameter.Loop3HoldTime, GetResult(data.GetLoopHoldTime()));
                case CommandType.ReadLoop3ProtectionOutputLogic: return (UserParameter.Loop3OutputLogic, GetResult(data.GetLoopOutputLogic()));
                case CommandType.ReadLoop3OffsetY: return (UserParameter.Loop3OffsetY, GetResult(data.GetLoopOffsetY()));
                case CommandType.ReadLoop3TargetType1: return (UserParameter.Loop3TargetType1, GetResult(data.GetLoopTargetType()));
                case CommandType.ReadLoop3TargetType2: return (UserParameter.Loop3TargetType2, GetResult(data.GetLoopTargetType()));
                case CommandType.ReadLoop3TargetType3: return (UserParameter.Loop3TargetType3, GetResult(data.GetLoopTargetType()));
                case CommandType.ReadLoop3TargetType4: return (UserParameter.Loop3TargetType4, GetResult(data.GetLoopTargetType()));
                case CommandType.ReadLoop3TargetType5: return (UserParameter.Loop3TargetType5, GetResult(data.GetLoopTargetType()));
                case CommandType.ReadLoop3ProtectionDetectionTrigger: return (UserParameter.Loop3ProtectionDetectionTrigger, GetResult(data.GetLoopDirectionTrigger()));
                case CommandType.ReadLoop3ProtectionSensitivity: return (UserParameter.Loop3ProtectionSensitivity, GetResult(data.GetLoopProtectiveSensitivity()));
                case CommandType.ReadLoop3ProtectionMaxActionTime: return (UserParameter.Loop3ProtectionMaxActionTime, GetResult(data.GetLoopMaxProtectionTime()));
                case CommandType.ReadLoop3ParkingBrakeMode: return (UserParameter.Loop3ParkingBrakeMode, GetResult(data.GetLoopParkMode()));
                
                case CommandType.ReadTeachInFirstLaucher: return (UserParameter.TeachInFirstLaucher, GetResult(data.GetTeachInFirstLauncher()));
                case CommandType.ReadTeachInLastLauncher: return (UserParameter.TeachInLastLauncher, GetResult(data.GetTeachInLastLauncher()));
                case CommandType.ReadTestInputResponse: return (UserParameter.TestInputResponse, GetResult(data.GetTestInputResponse()));
                case CommandType.ReadTestInputMode: return (UserParameter.TestInputMode, GetResult(data.GetTestInputMode()));
                case CommandType.ReadTestInputLogic: return (UserParameter.TestInputLogic, GetResult(data.GetTestInputLogic()));
                case CommandType.ReadBoomLength: return (UserParameter.BoomLength, GetResult(data.GetBoomLength()));
                case CommandType.ReadBoomPitchAngle: return (UserParameter.BoomPitch, GetResult(data.GetPitchAngle()));
                case CommandType.ReadBoomYawAngle: return (UserParameter.BoomYaw, GetResult(data.GetYawAngle()));
                case CommandType.ReadBoomFilterImmunity: return (UserParameter.BoomFilter, GetResult(data.GetBoomFilterImmunity()));
                case CommandType.ReadAntiMaskingEventB: return (UserParameter.AntiMasking, GetResult(data.GetAntiMasking()));
                default:
                    // Any command without a case ends up here. Because neither GetData nor the
                    // Extract entry point catches, the exception ends the whole snapshot.
                    throw new ArgumentOutOfRangeException(nameof(command), command, null);
            }
        }

        /// <summary>
        /// Turns a typed reply into display text. A failed inner report gives "Unknown" even though
        /// GetData has already checked the outer status. Enum values become their member name
        /// through ToString, unless enumAsValue is set; then they become their integer, so a member
        /// with value 3 gives "3".
        /// </summary>
        private static string GetResult<T>(MessageReportWithData<T> report, bool enumAsValue = false) where T : IConvertible
        {
            if (report.Status != MessageReportStatus.Success)
            {
                return "Unknown";
            }

            // Both conditions must hold, so for a non-enum type the flag has no effect.
            if (typeof(T).IsEnum & enumAsValue)
            {
                return Convert.ToInt32(report.Result.Value).ToString();
            }

            return report.Result.Value.ToString();
        }

        /// <summary>
        /// Returns the unit label for a command, or an empty string for commands that have no unit.
        /// Only the label depends on the unit system; this method never converts the value itself.
        /// </summary>
        private static string GetTranslatedUnitValue(CommandType commandType, UnitsSystem unitsSystem)
        {
            var unitValue = "";
            switch (commandType)
            {
                // ExtractSensorData may later replace this with the long hours label or the days
                // label, depending on the count.
                case CommandType.ReadOperatingTime:
                    unitValue = CommonResources.GENERAL_HOURS_SHORT;
                    break;
                
                case CommandType.ReadPowerSupply:
                    unitValue = CommonResources.GENERAL_UNITS_VOLTS;
                    break;
                
                case CommandType.ReadBoomPitchAngle:
                case CommandType.ReadLoopPitchAngle:
                case CommandType.ReadBoomYawAngle:
                    unitValue = CommonResources.GENERAL_UNITS_DEGREES;
                    break;
                
                case CommandType.ReadSensorTemperature:
                    // Any unit system other than metric gets Fahrenheit, while the number shown is
                    // the one the device reported.
                    unitValue = unitsSystem == UnitsSystem.Metric ? CommonResources.GENERAL_UNITS_CELSIUS : CommonResources.GENERAL_UNITS_FAHRENHEIT;
                    break;
                
                // Every length-type reading from the three zones, the boom length and the
                // target-type commands shares one label.
                case CommandType.ReadLoopDepth:
                case CommandType.ReadLoopWidth:
                case CommandType.ReadLoopBoomOffset:
                case CommandType.ReadLoopUseType:
                case CommandType.ReadLoopOffsetY:
                case CommandType.ReadLoop2Depth:
                case CommandType.ReadLoop2Width:
                case CommandType.ReadLoop2BoomOffset:
                case CommandType.ReadLoop2UseType:
                case CommandType.ReadLoop2OffsetY:
                case CommandType.ReadLoop3Depth:
                case CommandType.ReadLoop3Width:
                case CommandType.ReadLoop3BoomOffset:
                case CommandType.ReadLoop3UseType:
                case CommandType.ReadLoop3OffsetY:
                case CommandType.ReadBoomLength:
                case CommandType.ReadLoopProtectionTargetType:
                case CommandType.ReadLoopProtectionTargetType1:
                case CommandType.ReadLoopProtectionTargetType2:
                case CommandType.ReadLoopProtectionTargetType3:
                case CommandType.ReadLoopProtectionTargetType4:
                    // Lengths are labelled in millimetres for metric and in inches otherwise; the
                    // numeric value is passed through unchanged.
                    unitValue = unitsSystem == UnitsSystem.Metric ? CommonResources.GENERAL_UNITS_MILLIMETER_SHORT : CommonResources.GENERAL_UNITS_INCH_SHORT;
                    break;
            }

            // Stays the empty string for any command not listed above, so those entries carry no
            // suffix.
            return unitValue;
        }
    }
}
