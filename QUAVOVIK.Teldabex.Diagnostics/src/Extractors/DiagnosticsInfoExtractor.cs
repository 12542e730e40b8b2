/*
 * Builds a diagnostics report by querying the sensor for groups of commands and turning each
 * answer into display rows. Extract calls each group extractor in turn, awaiting one before the
 * next. Every group goes through GetData, which asks the command fetcher for all of its commands
 * at once, skips failed answers, and builds a DiagnosticData holding the value text, the command
 * name and a unit suffix. Unit commands are rescaled through the user's units setting, and some
 * groups merge or reformat their rows after GetData. For an installation report, a fixed command
 * list is stripped from the result at the end.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Domain;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Diagnostics;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.User;
using QUAVOVIK.MAUI.Ecosystem.Common.Interface;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.Diagnostics.Domain;
using QUAVOVIK.Teldabex.Diagnostics.EventLogs;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Domain.Data;
using QUAVOVIK.Teldabex.Domain.Dump;
using QUAVOVIK.Teldabex.Logic.Commands;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.Teldabex.Logic.Units;

namespace QUAVOVIK.Teldabex.Diagnostics.Extractors
{
    public static class DiagnosticsInfoExtractor
    {
        /// <summary>
        /// Resolved anew on each access, so each GetData call uses whatever the resolver returns at
        /// that moment.
        /// </summary>
        private static ICommandFetcher CommandFetcher => DependencyResolver.Resolve<ICommandFetcher>();

        /// <summary>
        /// Groups are fetched one after another, never in parallel. Any exception from a group,
        /// such as the one the private Extract throws for a command without a user parameter, ends
        /// the whole extraction.
        /// </summary>
        public static async Task<ExtractedDataToReport> Extract(bool installationReport = false)
        {
            // A group whose multi-query returns null comes back as an empty list rather than
            // stopping the report.
            var diagnosticExtracted = new ExtractedDataToReport();

            diagnosticExtracted.User = await ExtractUserInfo();
            diagnosticExtracted.Sensor = await ExtractSensorData();

            diagnosticExtracted.SafetyParametersGeneral = await ExtractSafetyParameters(SafetyDataType.General);
            diagnosticExtracted.SafetyParametersThresholdSafety = await ExtractSafetyParameters(SafetyDataType.ThresholdSafety);
            diagnosticExtracted.SafetyParametersSideScreens = await ExtractSafetyParameters(SafetyDataType.SideScreens);

            diagnosticExtracted.OpeningParameters = await ExtractOpeningParameters();

            diagnosticExtracted.OutputParametersThresholdSafety = await ExtractOutputsParameters(OutputDataType.ThresholdSafety);
            diagnosticExtracted.OutputParametersSideScreens = await ExtractOutputsParameters(OutputDataType.SideScreens);
            diagnosticExtracted.OutputParametersOpening = await ExtractOutputsParameters(OutputDataType.Opening);
            diagnosticExtracted.OutputParametersAuxiliary = await ExtractOutputsParameters(OutputDataType.Auxiliary);

            diagnosticExtracted.DoorParameters = await ExtractDoorParameters();

            diagnosticExtracted.AdditionalSettings = await ExtractAdditionalSettings();

            diagnosticExtracted.Others = await ExtractOthersSettings();

            diagnosticExtracted.EventLogs = await ExtractEventLogs();

            if (installationReport)
            {
                // Removal runs after every group is built, so rows that were merged or rescaled
                // earlier are filtered here by their CommandType.
                diagnosticExtracted.RemoveAllData(GetDataToRemoveFromInstallerReport());
            }

            return diagnosticExtracted;
        }

        private static async Task<User> ExtractUserInfo()
        {
            // The user record is fetched from the ecosystem by the e-mail of the user held by
            // CommonUserManager.
            IEcosystemUserManager ecosystemUserManager = DependencyResolver.Resolve<IEcosystemUserManager>();
            var currentUser = CommonUserManager.GetUserInfo();
            var userResponse = await ecosystemUserManager.GetUser(currentUser.Email);

            // Any status other than Success yields a null User instead of an error.
            return userResponse.Status != CalvinixReportStatus.Success ? null : userResponse.Data;
        }

        private static async Task<List<EventLog>> ExtractEventLogs()
        {
            IEventLogsProcessor eventLogsProcessor = DependencyResolver.Resolve<IEventLogsProcessor>();

            List<SensorEventLog> sensorEventLogs = await eventLogsProcessor.GetLogs();
            // Copies only the identifier, count and days of each sensor log into report entries.
            return sensorEventLogs.Select(x => new EventLog { ErrorIdentifier = x.ErrorIdentifier, Count = x.Count, Days = x.Days }).ToList();
        }

        private static async Task<List<DiagnosticData>> ExtractSensorData()
        {
            // These commands are fetched together, and several of their rows are then merged or
            // reformatted below.
            var nullSafetyRelatedCommands = new List<CommandType>
            {
                CommandType.S_Firmware_version, CommandType.DSP_Patch_version,
                CommandType.MCU_firmware_version, CommandType.DSP_version,
                CommandType.Output_operation_mode_when_a_fault_occurs_for_opening_application, CommandType.Output_operation_mode_when_a_fault_occurs_for_safety_application,
                CommandType.Sensor_power_down_delay, CommandType.Fault_delay_timer_for_output_activation
            };

            var dataProcessed = await GetData(nullSafetyRelatedCommands);

            // Rows can be missing because GetData drops failed answers, so each merge below runs
            // only when all of its rows are present.
            DiagnosticData sFirmwareData = dataProcessed.FirstOrDefault(d => d.CommandType == CommandType.MCU_firmware_version);
            DiagnosticData mcuFirmwareData = dataProcessed.FirstOrDefault(d => d.CommandType == CommandType.DSP_version);
            DiagnosticData dspVersionData = dataProcessed.FirstOrDefault(d => d.CommandType == CommandType.DSP_Patch_version);

            if (sFirmwareData != null && mcuFirmwareData != null && dspVersionData != null)
            {
                // The three version rows collapse into one kept under MCU_firmware_version. For
                // example, values 2, 5 and 1 for MCU, DSP and DSP patch give "v2.5 (P1)", and the
                // two DSP rows are then removed.
                sFirmwareData.TranslatedValue = $"v{sFirmwareData.TranslatedValue}.{mcuFirmwareData.TranslatedValue} (P{dspVersionData.TranslatedValue})";
                dataProcessed.Remove(mcuFirmwareData);
                dataProcessed.Remove(dspVersionData);
            }

            DiagnosticData safetyFaultModeData = dataProcessed.FirstOrDefault(d => d.CommandType == CommandType.Output_operation_mode_when_a_fault_occurs_for_safety_application);
            DiagnosticData openingFaultModeData = dataProcessed.FirstOrDefault(d => d.CommandType == CommandType.Output_operation_mode_when_a_fault_occurs_for_opening_application);

            if (safetyFaultModeData != null && openingFaultModeData != null)
            {
                // The safety row's value comes first. For example, safety 1 and opening 3 give
                // "v1.3", stored on the opening row, and the safety row is then dropped.
                openingFaultModeData.TranslatedValue = $"v{safetyFaultModeData.TranslatedValue}.{openingFaultModeData.TranslatedValue}";
                dataProcessed.Remove(safetyFaultModeData);
            }

            DiagnosticData safetyParameterSensorShutdownData = dataProcessed.FirstOrDefault(d => d.CommandType == CommandType.Sensor_power_down_delay);
            // Values under 24 stay in hours with the hours suffix. Values of 24 and above become
            // whole days by integer division, so 50 gives "2" with the days suffix. Non-numeric
            // text is left unchanged.
            if (safetyParameterSensorShutdownData != null && int.TryParse(safetyParameterSensorShutdownData.TranslatedValue, out var hValue))
            {
                if (hValue < 24)
                {
                    safetyParameterSensorShutdownData.Suffix = CommonResources.GENERAL_HOURS_LONG;
                }
                else
                {
                    safetyParameterSensorShutdownData.Suffix = CommonResources.GENERAL_UNITS_DAYS;
                    safetyParameterSensorShutdownData.TranslatedValue = (hValue / 24).ToString();
                }
            }

            DiagnosticData safetyParameterOutputARelayTValue = dataProcessed.FirstOrDefault(d => d.CommandType == CommandType.Fault_delay_timer_for_output_activation);
            if (safetyParameterOutputARelayTValue != null && int.TryParse(safetyParameterOutputARelayTValue.TranslatedValue, out var outputValue))
            {
                // Tenths are shown with two decimals in the invariant culture; for example, 25
                // becomes "2.50".
                safetyParameterOutputARelayTValue.TranslatedValue = ((outputValue * 0.1)).ToString("N2", CultureInfo.InvariantCulture);
            }

            return dataProcessed;
        }

        private static async Task<List<DiagnosticData>> ExtractSafetyParameters(SafetyDataType safetyDataType)
        {
            List<CommandType> commands = new List<CommandType>();

            // Maps each section to its command list. A value with no case leaves the list empty,
            // and that empty list is still passed to GetData.
            switch (safetyDataType)
            {
                case SafetyDataType.General:
                    commands = new List<CommandType>
                    {
                        CommandType.Configuration_Zone_type,
                        CommandType.Configuration_Boundary_distance, CommandType.Configuration_Beam_number,
                        CommandType.Configuration_Beam_belt_angle, CommandType.Configuration_Resolution_mode,
                        CommandType.Configuration_Beam_zone_type, CommandType.Configuration_Restart_type,
                        CommandType.Configuration_Dead_zone_distance_for_aircraft_mode, CommandType.Configuration_Bottom_interrupt_distance,
                        CommandType.Configuration_horizontal_uncovered_zone, CommandType.Configuration_vertical_uncovered_zone,
                        CommandType.Configuration_Zone_definition
                    };
                    break;
                case SafetyDataType.ThresholdSafety:
                    commands = new List<CommandType>
                    {
                        CommandType.Configuration_Zone_intrusion_future_value, CommandType.Configuration_Zone_fixed_intrusion_value
                    };
                    break;
                case SafetyDataType.SideScreens:
                    commands = new List<CommandType>
                    {
                        CommandType.Configuration_side_screen_property_x, CommandType.Configuration_side_screen_property_y,
                        CommandType.Configuration_side_screen_property_intrusion_distance, CommandType.Configuration_side_screen_property_width,
                        CommandType.Configuration_DIP_switches_status_when_power_on
                    };
                    break;
            }

            return await GetData(commands);
        }

        private static async Task<List<DiagnosticData>> ExtractOpeningParameters()
        {
            List<CommandType> commands = new List<CommandType>
            {
                CommandType.Configuration_opening_application_type,
                CommandType.Configuration_opening_application_Y1,
                CommandType.Configuration_opening_application_Y2,
                CommandType.Configuration_opening_application_Z1,
                CommandType.Configuration_opening_application_Z2,
                CommandType.Horizontal_uncovered_zone,
                CommandType.Minimum_object_size,
                CommandType.Human_bodycheck_property_value,
                CommandType.Installation_property_left_offset,
                CommandType.Installation_property_right_offset,
                CommandType.Installation_property_top_offset,
                CommandType.Installation_property_bottom_offset,
            };

            return await GetData(commands);
        }

        private static async Task<List<DiagnosticData>> ExtractOutputsParameters(OutputDataType outputDataType)
        {
            List<CommandType> commands = new List<CommandType>();

            // Opening uses the auxiliary types 141 to 143, and Auxiliary uses the by-application
            // types; a value with no case leaves the list empty.
            switch (outputDataType)
            {
                case OutputDataType.ThresholdSafety:
                    commands = new List<CommandType>
                    {
                        CommandType.Main_output_a_device_type,
                        CommandType.Main_output_a_channel,
                        CommandType.Main_output_a_status,
                        CommandType.Main_output_a_mode,
                        CommandType.Main_output_a_normal_status,
                        CommandType.Main_output_a_used
                    };
                    break;
                case OutputDataType.SideScreens:
                    commands = new List<CommandType>
                    {
                        CommandType.Main_output_b_device_type,
                        CommandType.Main_output_b_channel,
                        CommandType.Main_output_b_status,
                        CommandType.Main_output_b_mode,
                        CommandType.Main_output_b_normal_status,
                        CommandType.Main_output_b_used
                    };
                    break;
                case OutputDataType.Opening:
                    commands = new List<CommandType>
                    {
                        CommandType.Auxiliary_output_type_141,
                        CommandType.Auxiliary_output_type_142,
                        CommandType.Auxiliary_output_type_143
                    };
                    break;
                case OutputDataType.Auxiliary:
                    commands = new List<CommandType>
                    {
                        CommandType.Auxiliary_output_type_by_application_1,
                        CommandType.Auxiliary_output_type_by_application_2,
                        CommandType.Auxiliary_output_type_by_application_4,
                        CommandType.Auxiliary_output_type_by_application_3,
                    };
                    break;
            }

            return await GetData(commands);
        }

        private static async Task<List<DiagnosticData>> ExtractDoorParameters()
        {
            // Height, width and rated speed are unit commands and are already rescaled inside
            // GetData; only the two signal-source distances are reworked below.
            List<DiagnosticData> doorParameters = await GetData(new List<CommandType>
            {
                CommandType.Max_control_speed_103, CommandType.Rated_speed,
                CommandType.Height_distance, CommandType.Width_distance,
                CommandType.Control_speed_input, CommandType.Distance_between_signal_source_and_Bottom,
                CommandType.Distance_between_signal_source_and_Side
            });

            DiagnosticData distanceBetweenSignalSensorAndBottom = doorParameters.FirstOrDefault(d => d.CommandType == CommandType.Distance_between_signal_source_and_Bottom);

            // The signal-source distances arrive in hundredths and are shown with two decimals, so
            // 1234 becomes "12.34". GetTranslatedUnitValue gives them the degrees suffix.
            if (distanceBetweenSignalSensorAndBottom != null && int.TryParse(distanceBetweenSignalSensorAndBottom.TranslatedValue, out var distanceSignalBtValue))
            {
                distanceBetweenSignalSensorAndBottom.TranslatedValue = ((distanceSignalBtValue * 0.01)).ToString("N2", CultureInfo.InvariantCulture);
            }

            DiagnosticData distanceBetweenSignalSensorAndSide = doorParameters.FirstOrDefault(d => d.CommandType == CommandType.Distance_between_signal_source_and_Side);

            if (distanceBetweenSignalSensorAndSide != null && int.TryParse(distanceBetweenSignalSensorAndSide.TranslatedValue, out var distanceSignalSideValue))
            {
                distanceBetweenSignalSensorAndSide.TranslatedValue = ((distanceSignalSideValue * 0.01)).ToString("N2", CultureInfo.InvariantCulture);
            }

            return doorParameters;
        }

        private static async Task<List<DiagnosticData>> ExtractAdditionalSettings()
        {
            // None of these commands is in IsUnitValue, so their values keep the text of the cast
            // value with no rescaling.
            List<CommandType> additionalCommands = new List<CommandType>
            {
                CommandType.Language, CommandType.Measure_unit,
                CommandType.Enable_status, CommandType.Baudrate_value, CommandType.CANBUS_Baudrate_value
            };

            return await GetData(additionalCommands);
        }

        private static async Task<List<DiagnosticData>> ExtractOthersSettings()
        {
            // The_first_time_to_use_after_power_on is in IsUnitValue, so it is divided by 10 and
            // gets a length suffix like the distances.
            List<CommandType> othersCommands = new List<CommandType>
            {
                CommandType.Positive_installation_tolerance, CommandType.Negative_installation_tolerance,
                CommandType.The_first_time_to_use_after_power_on, CommandType.Function_enabling,
                CommandType.Dynamic_Marker_width
            };

            return await GetData(othersCommands);
        }

        private static List<CommandType> GetDataToRemoveFromInstallerReport()
        {
            // Returns a fresh list on each call, so changing it has no effect on later calls.
            return new List<CommandType>
            {
                CommandType.Output_operation_mode_when_a_fault_occurs_for_opening_application,
                CommandType.Configuration_Bottom_interrupt_distance,
                CommandType.ID_in_N_network,
                CommandType.Distance_between_signal_source_and_Bottom,
                CommandType.Distance_between_signal_source_and_Side,
                CommandType.Distance_between_signal_source_and_Top,
                CommandType.Main_output_a_normal_status,
                CommandType.Auxiliary_output_type_by_application_4,
                CommandType.Main_output_b_normal_status,
                CommandType.Measure_unit,
                CommandType.Enable_status,
                CommandType.Positive_installation_tolerance,
                CommandType.Negative_installation_tolerance,
                CommandType.Dynamic_Marker_width
            };
        }

        private static async Task<List<DiagnosticData>> GetData(List<CommandType> targetedCommands)
        {
            // All commands of a group go out in one multi-query; a null result means nothing came
            // back, and the group becomes an empty list.
            Dictionary<CommandType, QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.IMessageReportWithData> multiQueryResult = await CommandFetcher.GetMultiData(targetedCommands);

            if (multiQueryResult == null)
            {
                return new List<DiagnosticData>();
            }

            List<DiagnosticData> diagnosticData = new List<DiagnosticData>();

            // Read once per group. A missing user, or any setting other than IngUS, falls back to
            // Metric. This choice only sets the suffix; the value text is converted separately in
            // GetTextValueUsingUserUnitsSystem.
            UserUnitsSystem? userSetting = CommonUserManager.GetUserInfo()?.UserUnitsSystem;

            UnitsSystem unitsSystem = userSetting switch
            {
                UserUnitsSystem.IngUS => UnitsSystem.ImperialUS,
                UserUnitsSystem.Metric => UnitsSystem.Metric,
                _ => UnitsSystem.Metric
            };

            foreach (KeyValuePair<CommandType, QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.IMessageReportWithData> analysis in multiQueryResult)
            {
                // Failed answers are skipped silently, so the returned list can be shorter than
                // the request and holds only commands that succeeded.
                if (analysis.Value.Status != QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success)
                {
                    continue;
                }

                (UserParameter key, string result) = Extract(analysis.Key, analysis.Value);
                // RawValue and TranslatedValue start out equal; the group extractors later
                // overwrite TranslatedValue when they merge or rescale a row.
                diagnosticData.Add(new DiagnosticData
                {
                    CommandType = analysis.Key,
                    UserParameter = key,
                    RawValue = result,
                    // Spellings share values: the name declared first for the value
                    TranslatedName = typeof(CommandType).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static).First(f => f.GetValue(null).Equals(analysis.Key)).Name,
                    TranslatedValue = result,
                    Suffix = GetTranslatedUnitValue(analysis.Key, unitsSystem)
                });
            }

            return diagnosticData;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when the command's info has no related user
        /// parameter. The explicit cast also throws if that info is not an ExtendedCommandInfo.
        /// </summary>
        private static (UserParameter, string Value) Extract(CommandType command, QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.IMessageReportWithData data)
        {
            UserParameter? key = ((ExtendedCommandInfo)AllCommands.GetCommandInfo(command)).RelatedUserParameter;
            if (!key.HasValue)
            {
                throw new ArgumentOutOfRangeException(nameof(command), command, null);
            }

            // The caster turns the raw report into the typed value for this command before
            // GetResult formats it.
            return (key.Value, GetResult(command, MessageReportWithDataCaster.ExtractAndCastDataDynamically(command, data)));
        }

        /// <summary>
        /// Formats a typed value as text. DIP switch flags become a bit string and unit commands
        /// are rescaled; any other value uses its own ToString.
        /// </summary>
        private static string GetResult(CommandType command, object value, bool enumAsValue = false)
        {
            // With enumAsValue set, an enum is written as its integer, so a member whose value is
            // 3 gives "3".
            if (value.GetType().IsEnum && enumAsValue)
            {
                return Convert.ToInt32(value).ToString();
            }

            if (value is DipSwitchStatus toProcess)
            {
                // Reverse-mask bits are cleared first. The byte is then written as 8 binary digits
                // and the leftmost 5 are kept, so 0xB3 gives "10110011" and then "10110".
                toProcess &= ~DipSwitchStatus.BitReverseMask;
                value = Convert.ToString((byte)toProcess, 2).PadLeft(8, '0').Substring(0, 5);
            }

            // Only commands listed in IsUnitValue are rescaled; all others keep the text of the
            // cast value.
            if (IsUnitValue(command))
            {
                value = GetTextValueUsingUserUnitsSystem(value);
            }

            return value.ToString();
        }

        private static string GetTextValueUsingUserUnitsSystem(object value)
        {
            // Only short, ushort, int and enum values are read. Any other type leaves 0, so its
            // metric text is "0".
            decimal valueForDecimalType = 0;

            if (value is short shortValue)
            {
                valueForDecimalType = Convert.ToDecimal(shortValue);
            }

            if (value is ushort ushortValue)
            {
                valueForDecimalType = Convert.ToDecimal(ushortValue);
            }

            if (value is int intValue)
            {
                valueForDecimalType = Convert.ToDecimal(intValue);
            }

            // Enum values are first turned into a number through GetValueInMmFromEnum and then go
            // through the same division as plain numbers.
            if (value is Enum)
            {
                valueForDecimalType = GetValueInMmFromEnum(value);
            }

            // For metric text the raw value is divided by 10, so 1234 gives "123.4". The IngUS
            // branch passes the undivided value to the inch converter with 1 as its second
            // argument.
            decimal valueInMm = (valueForDecimalType / 10);

            // Uses the same fallback as GetData: a null user or an unlisted setting gives metric
            // text.
            UserUnitsSystem? userSetting = CommonUserManager.GetUserInfo()?.UserUnitsSystem;

            string textValue = userSetting switch
            {
                UserUnitsSystem.Metric => valueInMm.ToString(CultureInfo.InvariantCulture),
                UserUnitsSystem.IngUS => UnitsConverter.GetInchesFromMillimeters(valueForDecimalType, 1).ToString(CultureInfo.InvariantCulture),
                _ => valueInMm.ToString(CultureInfo.InvariantCulture)
            };

            return textValue;
        }

        /// <summary>
        /// The fixed suffixes for the signal-source distances, the power-down delay and the fault
        /// delay timer are checked first, so they win over the units-system suffix. A command that
        /// matches nothing gets an empty suffix.
        /// </summary>
        private static string GetTranslatedUnitValue(CommandType commandType, UnitsSystem unitsSystem)
        {
            string result = "";

            if (commandType == CommandType.Distance_between_signal_source_and_Bottom ||
                commandType == CommandType.Distance_between_signal_source_and_Side ||
                commandType == CommandType.Distance_between_signal_source_and_Top)
            {
                return CommonResources.GENERAL_UNITS_DEGREES;
            }

            if (commandType == CommandType.Sensor_power_down_delay)
            {
                return CommonResources.GENERAL_UNITS_DAYS;
            }

            if (commandType == CommandType.Fault_delay_timer_for_output_activation)
            {
                return CommonResources.GENERAL_UNITS_VOLTS;
            }

            if (IsUnitValue(commandType))
            {
                // Metric gives the short centimetre text, and ImperialUS gives the short inch
                // text.
                return unitsSystem == UnitsSystem.Metric ? CommonResources.GENERAL_CENTIMETERS_SHORT : CommonResources.GENERAL_UNITS_INCH_SHORT;
            }

            return result;
        }

        private static bool IsUnitValue(CommandType commandType)
        {
            // The list is rebuilt on every call. Membership decides both the rescaling in
            // GetResult and the length suffix in GetTranslatedUnitValue.
            List<CommandType> onlyUnitValueCommands = new List<CommandType>
            {
                CommandType.Configuration_Zone_intrusion_future_value,
                CommandType.Configuration_Zone_fixed_intrusion_value, // sensitive area configuration - intrusion detection by fixed value
                CommandType.Configuration_side_screen_property_x, // side screen configuration - X
                CommandType.Configuration_side_screen_property_intrusion_distance, // side screen configuration - intrusion distance
                CommandType.Configuration_side_screen_property_y, // side screen configuration - Y
                CommandType.Configuration_side_screen_property_width, // side screen configuration - width
                CommandType.Height_distance,
                CommandType.Width_distance,
                CommandType.Rated_speed,
                CommandType.Configuration_Beam_belt_angle,
                CommandType.Configuration_Beam_number,
                CommandType.Configuration_Boundary_distance, // sensitive area configuration - boundary of sensor coverage area distance
                CommandType.The_first_time_to_use_after_power_on
            };

            return onlyUnitValueCommands.Contains(commandType);
        }

        private static decimal GetValueInMmFromEnum(object enumValue)
        {
            // MinObjectSize members map to their own number, and an unlisted member throws.
            // Uncovered-zone ranges step by 20, from Range1 at 20 to Range9 at 180, so Range3
            // gives 60, which shows as "6" after the caller's division by 10. Any other enum gives
            // -1.
            return enumValue switch
            {
                MinObjectSize minObjectSize => minObjectSize switch
                {
                    MinObjectSize._30 => 30,
                    MinObjectSize._50 => 50,
                    MinObjectSize._100 => 100,
                    MinObjectSize._150 => 150,
                    MinObjectSize._200 => 200,
                    MinObjectSize._250 => 250,
                    MinObjectSize._300 => 300,
                    MinObjectSize._350 => 350,
                    MinObjectSize._400 => 400,
                    MinObjectSize._450 => 450,
                    _ => throw new ArgumentOutOfRangeException()
                },
                HorizontalUncoveredZone or VerticalUncoveredZone => enumValue switch
                {
                    HorizontalUncoveredZone.Range1 or VerticalUncoveredZone.Range1 => 20,
                    HorizontalUncoveredZone.Range2 or VerticalUncoveredZone.Range2 => 40,
                    HorizontalUncoveredZone.Range3 or VerticalUncoveredZone.Range3 => 60,
                    HorizontalUncoveredZone.Range4 or VerticalUncoveredZone.Range4 => 80,
                    HorizontalUncoveredZone.Range5 or VerticalUncoveredZone.Range5 => 100,
                    HorizontalUncoveredZone.Range6 or VerticalUncoveredZone.Range6 => 120,
                    HorizontalUncoveredZone.Range7 or VerticalUncoveredZone.Range7 => 140,
                    HorizontalUncoveredZone.Range8 or VerticalUncoveredZone.Range8 => 160,
                    HorizontalUncoveredZone.Range9 or VerticalUncoveredZone.Range9 => 180,
                    _ => -1
                },
                _ => -1
            };
        }
    }
}
