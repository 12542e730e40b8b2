/*
 * Lays out extracted sensor data and user-entered parameters as a ReportDocument made of sections,
 * columns and titled groups of label and value items. Generate builds three sections itself: a
 * two-column header, a two-column sensor section and a one-column message. It then appends four
 * more sections built by the private Get…Section helpers, each reading its own lists from the
 * extracted data. Every diagnostic entry becomes an item through Convert, so labels and values
 * come from each entry's translated name and value. The document holds no formatting;
 * DiagnosticsReportSender serializes it to JSON.
 */
using QUAVOVIK.MAUI.CommonItems.Diagnostics.Domain;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.ReportFormat;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.Resources.Languages;
using QUAVOVIK.Teldabex.Diagnostics.Domain;

namespace QUAVOVIK.Teldabex.Diagnostics.Logic
{
    /// <summary>
    /// Static and stateless: each Generate call builds a new document and shares nothing between
    /// calls.
    /// </summary>
    public static class ReportGenerator
    {
        /// <summary>
        /// Sections are added to the document before their groups are filled. The order of
        /// Sections.Add therefore fixes section order, while the later Groups.Add calls fix the
        /// order inside each column. Throws when User is null, even though the info group built
        /// before that point accepts a null User and shows "Unknown".
        /// </summary>
        public static ReportDocument Generate(DiagnosticDataParameters parameters, ExtractedDataToReport extractedDataToReport)
        {
            ReportDocument doc = new ReportDocument();
            DocumentSection header = new DocumentSection();

            // Colonne gauche headerboc
            DocumentColumn leftColumn = new DocumentColumn();
            header.Columns.Add(leftColumn);

            // Colonne droit headerboc
            DocumentColumn rightColumn = new DocumentColumn();
            header.Columns.Add(rightColumn);

            DocumentSection sensorSection = new DocumentSection();

            // Colonne gauche sensor
            DocumentColumn sensorLeftColumn = new DocumentColumn();
            sensorSection.Columns.Add(sensorLeftColumn);

            // Colonne droit sensor
            DocumentColumn sensorRightColumn = new DocumentColumn();
            sensorSection.Columns.Add(sensorRightColumn);

            DocumentSection description = new DocumentSection();
            DocumentColumn descColumn = new DocumentColumn();
            description.Columns.Add(descColumn);

            // Final section order is header, sensor, description, then safety, door and opening,
            // outputs and additional data, which are appended at the end.
            doc.Sections.Add(header);
            doc.Sections.Add(sensorSection);
            doc.Sections.Add(description);

            // Informations
            DocumentGroup infoGroup = new DocumentGroup(){Title = CommonDiagnosticsResources.REPORT_FILE_GROUP_TITLE_INFO};

            // Uses only the first serial-number entry; the context group below lists every entry
            // with that id.
            infoGroup.Items.Add(new ItemToDisplay { Label = CommonDiagnosticsResources.REPORT_FILE_FIELD_REFERENCE, Value = extractedDataToReport.Sensor.FirstOrDefault(x => x.ParameterId == (ushort)SensorParameters.SERIAL_NUMBER)?.RawValue ?? "Unknown" });
            // Long date pattern of the current culture in local time, while the time field below
            // is UTC. Near midnight the two can therefore refer to different days.
            infoGroup.Items.Add(new ItemToDisplay { Label = CommonDiagnosticsResources.REPORT_FILE_FIELD_GENERATED_ON, Value = DateTime.Now.ToString("D") });
            // TimeOfDay is a TimeSpan, so the colons must be escaped in its custom format; a UTC
            // time of 14:05:09 prints as "14:05:09 UTC+0".
            infoGroup.Items.Add(new ItemToDisplay { Label = CommonDiagnosticsResources.REPORT_FILE_FIELD_TIME, Value = $"{DateTime.UtcNow.TimeOfDay:hh\\:mm\\:ss} UTC+0" });
            infoGroup.Items.Add(new ItemToDisplay { Label = CommonDiagnosticsResources.REPORT_FILE_FIELD_UNITS, Value = extractedDataToReport.User?.UnitSystem.Name ?? "Unknown" });
            infoGroup.Items.Add(new ItemToDisplay { Label = CommonDiagnosticsResources.REPORT_FILE_FIELD_LANGUAGE, Value = extractedDataToReport.User?.Language.Name ?? "Unknown" });

            leftColumn.Groups.Add(infoGroup);

            // Contexte
            DocumentGroup contextGroup = new DocumentGroup(){Title = CommonDiagnosticsResources.REPORT_FILE_GROUP_TITLE_CONTEXT};

            contextGroup.Items.Add(new ItemToDisplay { Label = CommonDiagnosticsResources.REPORT_FILE_FIELD_SENSOR_TYPE, Value = "Teldabex" });
            // Every entry with the serial-number id is added here, and the sensor group below
            // takes all other entries. Each sensor entry therefore lands in exactly one of the two
            // groups, and duplicates show up more than once.
            extractedDataToReport.Sensor.Where(x => x.ParameterId == (ushort)SensorParameters.SERIAL_NUMBER).ToList().ForEach(x => contextGroup.Items.Add(Convert(x)));
            contextGroup.Items.Add(new ItemToDisplay { Label = CommonDiagnosticsResources.REPORT_FILE_FIELD_SENSOR_NAME, Value = parameters.SensorName });
            contextGroup.Items.Add(new ItemToDisplay { Label = CommonDiagnosticsResources.REPORT_FILE_FIELD_OPERATOR_BRAND_MODEL, Value = parameters.OperatorBrandModel });
            contextGroup.Items.Add(new ItemToDisplay { Label = CommonDiagnosticsResources.REPORT_FILE_FIELD_LOCALIZATION, Value = parameters.Localization });
            // Filled with the local date at generation time. In a custom pattern, "/" is replaced
            // by the current culture's date separator.
            contextGroup.Items.Add(new ItemToDisplay { Label = CommonDiagnosticsResources.REPORT_FILE_FIELD_INSTALLATION_DATE, Value = DateTime.Now.ToString("dd/MM/yyyy") });

            sensorLeftColumn.Groups.Add(contextGroup);

            // Sensor
            DocumentGroup sensorGroup = new DocumentGroup(){Title = ""};

            // Add sensor info first
            extractedDataToReport.Sensor.Where(x => x.ParameterId != (ushort)SensorParameters.SERIAL_NUMBER).ToList().ForEach(x => sensorGroup.Items.Add(Convert(x)));

            // Add sensor contextual data
			sensorGroup.Items.Add(new ItemToDisplay { Label = CommonDiagnosticsResources.REPORT_FILE_FIELD_PHONE_MODEL, Value = Microsoft.Maui.Devices.DeviceInfo.Model ?? "" });
            // Platform and version are joined with one space, for example "Android 14".
            sensorGroup.Items.Add(new ItemToDisplay { Label = CommonDiagnosticsResources.REPORT_FILE_FIELD_PHONE_OS, Value = $"{Microsoft.Maui.Devices.DeviceInfo.Platform} {Microsoft.Maui.Devices.DeviceInfo.VersionString}" });
            sensorGroup.Items.Add(new ItemToDisplay { Label = CommonDiagnosticsResources.REPORT_FILE_FIELD_MOBILEAPP_VERSION, Value = Microsoft.Maui.ApplicationModel.AppInfo.Current.VersionString });

            sensorRightColumn.Groups.Add(sensorGroup);

            // Reported By Information
            if (extractedDataToReport.User is not { } user)
            {
                // When Generate is called from SendReport, the User check there keeps this path
                // from being reached; the groups built so far are discarded with the exception.
                throw new Exception("Failed to extract user data");
            }

            DocumentGroup reportedByGroup = new DocumentGroup()
            {
                Title = CommonDiagnosticsResources.REPORT_FILE_GROUP_TITLE_REPORTED_BY
            };

            reportedByGroup.Items.Add(new ItemToDisplay { Label = CommonDiagnosticsResources.REPORT_FILE_FIELD_LASTNAME, Value = user.Lastname });
            reportedByGroup.Items.Add(new ItemToDisplay { Label = CommonDiagnosticsResources.REPORT_FILE_FIELD_FIRSTNAME, Value = user.Firstname });
            reportedByGroup.Items.Add(new ItemToDisplay { Label = CommonDiagnosticsResources.REPORT_FILE_FIELD_COMPANY, Value = user.Company });
            reportedByGroup.Items.Add(new ItemToDisplay { Label = CommonDiagnosticsResources.REPORT_FILE_FIELD_EMAIL, Value = user.Email });
            reportedByGroup.Items.Add(new ItemToDisplay { Label = CommonDiagnosticsResources.REPORT_FILE_FIELD_PHONE, Value = user.Phone });
            reportedByGroup.Items.Add(new ItemToDisplay { Label = CommonDiagnosticsResources.REPORT_FILE_FIELD_COUNTRY, Value = user.Country });
            rightColumn.Groups.Add(reportedByGroup);

            // Description
            DocumentGroup messageGroup = new DocumentGroup()
            {
                Title = CommonDiagnosticsResources.REPORT_FILE_GROUP_TITLE_MESSAGE
            };

            // Empty label, so this group shows only the free-text message.
            messageGroup.Items.Add(new ItemToDisplay { Label = "", Value = parameters.Message });
            descColumn.Groups.Add(messageGroup);

            // Safety
            DocumentSection safety = GetSafetySection(extractedDataToReport);

            // Door and Opening
            DocumentSection doorAndOpening = GetOpeningAndDoorSection(extractedDataToReport);

            // Outputs
            DocumentSection outputs = GetOutputsSection(extractedDataToReport);

            // Additional data
            DocumentSection additionalData = GetAdditionalDataSection(extractedDataToReport);

            doc.Sections.Add(safety);
            doc.Sections.Add(doorAndOpening);
            doc.Sections.Add(outputs);
            doc.Sections.Add(additionalData);

            return doc;
        }

        /// <summary>
        /// Left column holds general parameters followed by side screens; right column holds
        /// threshold safety. An empty list still produces its titled group, just with no items.
        /// </summary>
        private static DocumentSection GetSafetySection(ExtractedDataToReport extractedData)
        {
            DocumentSection section = new DocumentSection();
            DocumentColumn leftColumn = new DocumentColumn();
            section.Columns.Add(leftColumn);
            DocumentColumn rightColumn = new DocumentColumn();
            section.Columns.Add(rightColumn);

            DocumentGroup safetyGeneralParametersGroup = new DocumentGroup()
            {
                Title = CommonDiagnosticsResources.REPORT_FILE_GROUP_TITLE_SAFETY_PARAMS_GENERAL
            };

            extractedData.SafetyParametersGeneral.ForEach(x => safetyGeneralParametersGroup.Items.Add(Convert(x)));
            leftColumn.Groups.Add(safetyGeneralParametersGroup);

            DocumentGroup safetyThresholdParametersGroup = new DocumentGroup()
            {
                Title = CommonDiagnosticsResources.REPORT_FILE_GROUP_TITLE_SAFETY_PARAMS_THRESHOLD_SAFETY
            };

            extractedData.SafetyParametersThresholdSafety.ForEach(x => safetyThresholdParametersGroup.Items.Add(Convert(x)));
            rightColumn.Groups.Add(safetyThresholdParametersGroup);

            DocumentGroup safetySideScreensParametersGroup = new DocumentGroup()
            {
                Title = CommonDiagnosticsResources.REPORT_FILE_GROUP_TITLE_SAFETY_PARAMS_SIDESCREENS
            };

            extractedData.SafetyParametersSideScreens.ForEach(x => safetySideScreensParametersGroup.Items.Add(Convert(x)));
            leftColumn.Groups.Add(safetySideScreensParametersGroup);

            return section;
        }

        /// <summary>
        /// One group per column: door parameters on the left, opening parameters on the right.
        /// </summary>
        private static DocumentSection GetOpeningAndDoorSection(ExtractedDataToReport extractedData)
        {
            DocumentSection section = new DocumentSection();
            DocumentColumn leftColumn = new DocumentColumn();
            section.Columns.Add(leftColumn);
            DocumentColumn rightColumn = new DocumentColumn();
            section.Columns.Add(rightColumn);

            DocumentGroup doorParametersGroup = new DocumentGroup()
            {
                Title = CommonDiagnosticsResources.REPORT_FILE_GROUP_TITLE_DOOR_PARAMS
            };

            extractedData.DoorParameters.ForEach(x => doorParametersGroup.Items.Add(Convert(x)));
            leftColumn.Groups.Add(doorParametersGroup);

            DocumentGroup openingParametersGroup = new DocumentGroup()
            {
                Title = CommonDiagnosticsResources.REPORT_FILE_GROUP_TITLE_OPENING_PARAMS
            };

            extractedData.OpeningParameters.ForEach(x => openingParametersGroup.Items.Add(Convert(x)));
            rightColumn.Groups.Add(openingParametersGroup);

            return section;
        }

        /// <summary>
        /// Groups alternate between columns: threshold safety and opening go on the left, side
        /// screens and auxiliary on the right, in that order.
        /// </summary>
        private static DocumentSection GetOutputsSection(ExtractedDataToReport extractedData)
        {
            DocumentSection section = new DocumentSection();
            DocumentColumn leftColumn = new DocumentColumn();
            section.Columns.Add(leftColumn);

            DocumentColumn rightColumn = new DocumentColumn();
            section.Columns.Add(rightColumn);

            DocumentGroup outputsThresholdParametersGroup = new DocumentGroup()
            {
                Title = CommonDiagnosticsResources.REPORT_FILE_GROUP_TITLE_OUTPUTS_PARAMS_THRESHOLD_SAFETY
            };

            extractedData.OutputParametersThresholdSafety.ForEach(x => outputsThresholdParametersGroup.Items.Add(Convert(x)));
            leftColumn.Groups.Add(outputsThresholdParametersGroup);

            DocumentGroup outputsSideScreensParametersGroup = new DocumentGroup()
            {
                Title = CommonDiagnosticsResources.REPORT_FILE_GROUP_TITLE_OUTPUTS_PARAMS_SIDESCREENS
            };

            extractedData.OutputParametersSideScreens.ForEach(x => outputsSideScreensParametersGroup.Items.Add(Convert(x)));
            rightColumn.Groups.Add(outputsSideScreensParametersGroup);

            DocumentGroup outputsOpeningParametersGroup = new DocumentGroup()
            {
                Title = CommonDiagnosticsResources.REPORT_FILE_GROUP_TITLE_OUTPUTS_PARAMS_OPENING
            };

            extractedData.OutputParametersOpening.ForEach(x => outputsOpeningParametersGroup.Items.Add(Convert(x)));
            leftColumn.Groups.Add(outputsOpeningParametersGroup);

            DocumentGroup outputsAuxiliaryParametersGroup = new DocumentGroup()
            {
                Title = CommonDiagnosticsResources.REPORT_FILE_GROUP_TITLE_OUTPUTS_PARAMS_AUXILIARY
            };

            extractedData.OutputParametersAuxiliary.ForEach(x => outputsAuxiliaryParametersGroup.Items.Add(Convert(x)));
            rightColumn.Groups.Add(outputsAuxiliaryParametersGroup);

            return section;
        }

        private static DocumentSection GetAdditionalDataSection(ExtractedDataToReport extractedData)
        {
            DocumentSection section = new DocumentSection();
            DocumentColumn leftColumn = new DocumentColumn();
            section.Columns.Add(leftColumn);

            DocumentColumn rightColumn = new DocumentColumn();
            section.Columns.Add(rightColumn);

            // Although the variable is named for door parameters, this group holds
            // AdditionalSettings, on the left; Others goes on the right.
            DocumentGroup doorParametersGroup = new DocumentGroup()
            {
                Title = CommonDiagnosticsResources.REPORT_FILE_GROUP_TITLE_ADDITIONAL_PARAMS
            };

            extractedData.AdditionalSettings.ForEach(x => doorParametersGroup.Items.Add(Convert(x)));
            leftColumn.Groups.Add(doorParametersGroup);

            DocumentGroup othersParametersGroup = new DocumentGroup()
            {
                Title = CommonDiagnosticsResources.REPORT_FILE_GROUP_TITLE_OTHERS
            };

            extractedData.Others.ForEach(x => othersParametersGroup.Items.Add(Convert(x)));
            rightColumn.Groups.Add(othersParametersGroup);

            return section;
        }

        /// <summary>
        /// Label is the translated name, with the parameter id appended only when
        /// includeUserParameterId is true; name "Height" with id 36 gives "Height (P36)". Value and
        /// suffix are copied unchanged. Every call in this class uses the default false.
        /// </summary>
        private static ItemToDisplay Convert(DiagnosticData diagnosticData, bool includeUserParameterId = false)
        {
            return new ItemToDisplay { Label = includeUserParameterId ? $"{diagnosticData.TranslatedName} (P{diagnosticData.ParameterId})" : diagnosticData.TranslatedName, Value = diagnosticData.TranslatedValue, Suffix = diagnosticData.Suffix};
        }
    }
}
