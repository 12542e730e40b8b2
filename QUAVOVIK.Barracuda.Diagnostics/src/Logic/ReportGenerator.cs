/*
 * Turns a sensor's extracted diagnostic readings, the caller's report parameters, the current
 * user, and the phone and app details into a ReportDocument built from sections, columns, titled
 * groups and label/value items. Generate builds three sections in a fixed order: report info
 * beside the reporter's contact details, then sensor context beside sensor readings and phone and
 * app versions, then the user's message. It then appends a fourth section from
 * GetParametersRelatedDataSection, which holds readings grouped by loop. Every reading becomes an
 * item through Convert, which copies its translated name, value and suffix. Generate reads the
 * extracted user twice: first optionally, for units and language, then as a requirement, for
 * contact details.
 */
using QUAVOVIK.MAUI.CommonItems.Diagnostics.ReportFormat;
using QUAVOVIK.Barracuda.Diagnostics.Domain;
using QUAVOVIK.Barracuda.Diagnostics.Language;
using QUAVOVIK.Barracuda.Domain.Dump;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.Domain;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.User;
using DiagnosticData = QUAVOVIK.Barracuda.Diagnostics.Domain.DiagnosticData;

namespace QUAVOVIK.Barracuda.Diagnostics.Logic
{
    /// <summary>
    /// Holds no state, so each call builds a fresh document from its arguments alone.
    /// </summary>
    public static class ReportGenerator
    {
        /// <summary>
        /// Columns are attached to their sections, and sections to the document, before any group
        /// is filled. Groups added later to the same column objects still show up in the returned
        /// document. The reading with ParameterId 46 gets special handling: it supplies the
        /// reference and is listed with the context instead of with the other sensor readings.
        /// </summary>
        public static ReportDocument Generate(DiagnosticDataParameters parameters, ExtractedDataToReport extractedDataToReport)
        {
            ReportDocument reportDocument = new ReportDocument();

            DocumentSection reportingSection = new DocumentSection();

            DocumentColumn reportingLeftColumn = new DocumentColumn();
            DocumentColumn reportingRightColumn = new DocumentColumn();
            reportingSection.Columns.Add(reportingLeftColumn);
            reportingSection.Columns.Add(reportingRightColumn);

            DocumentSection sensorSection = new DocumentSection();

            DocumentColumn sensorLeftColumn = new DocumentColumn();
            DocumentColumn sensorRightColumn = new DocumentColumn();
            sensorSection.Columns.Add(sensorLeftColumn);
            sensorSection.Columns.Add(sensorRightColumn);

            DocumentSection messageSection = new DocumentSection();

            DocumentColumn messageColumn = new DocumentColumn();
            messageSection.Columns.Add(messageColumn);

            // The order of these adds sets the order of sections in the report. The parameters
            // section is always appended after them, as the fourth and last.
            reportDocument.Sections.Add(reportingSection);
            reportDocument.Sections.Add(sensorSection);
            reportDocument.Sections.Add(messageSection);

            DocumentGroup reportingInfoGroup = new DocumentGroup
            {
                Title = DiagnosticsResources.REPORT_FILE_GROUP_TITLE_INFO
            };
            // Takes only the first reading with ParameterId 46 and uses its untranslated RawValue.
            // If there is no such reading, or its RawValue is null, the reference reads "Unknown".
            reportingInfoGroup.Items.Add(new ItemToDisplay
            {
                Label = DiagnosticsResources.REPORT_FILE_FIELD_REFERENCE,
                Value = extractedDataToReport.Sensor.FirstOrDefault(x => x.ParameterId == (int)UserParameter.CanNumber)?.RawValue ?? "Unknown"
            });
            // "D" is the current culture's long date pattern, applied to the local clock.
            reportingInfoGroup.Items.Add(new ItemToDisplay
            {
                Label = DiagnosticsResources.REPORT_FILE_FIELD_GENERATED_ON,
                Value = DateTime.Now.ToString("D")
            });
            // Takes the time of day from UTC, formatted as 24-hour hh:mm:ss, so 14:05:09 UTC shows
            // as "14:05:09 UTC+0".
            reportingInfoGroup.Items.Add(new ItemToDisplay
            {
                Label = DiagnosticsResources.REPORT_FILE_FIELD_TIME,
                Value = DateTime.UtcNow.TimeOfDay.ToString(@"hh\:mm\:ss") + " UTC+0"
            });
            // The null-conditional lets a missing user show "Unknown" here. The user check further
            // down still throws in that case, so no document is returned without a user.
            reportingInfoGroup.Items.Add(new ItemToDisplay
            {
                Label = DiagnosticsResources.REPORT_FILE_FIELD_UNITS,
                Value = extractedDataToReport.User?.UnitSystem.Name ?? "Unknown"
            });
            reportingInfoGroup.Items.Add(new ItemToDisplay
            {
                Label = DiagnosticsResources.REPORT_FILE_FIELD_LANGUAGE,
                Value = extractedDataToReport.User?.Language.Name ?? "Unknown"
            });
            reportingLeftColumn.Groups.Add(reportingInfoGroup);

            // Sensor Context
            DocumentGroup contextGroup = new DocumentGroup
            {
                Title = DiagnosticsResources.REPORT_FILE_GROUP_TITLE_CONTEXT,
            };

            contextGroup.Items.Add(new ItemToDisplay { Label = DiagnosticsResources.REPORT_FILE_FIELD_SENSOR_TYPE, Value = "Evoloop" });

            // Lists every reading with ParameterId 46, converted with its translated name and
            // value, while the reference above uses only the first. The sensor group below filters
            // out exactly these readings, so each reading lands in one of the two groups only.
            extractedDataToReport.Sensor.Where(x => x.ParameterId == (int)UserParameter.CanNumber).ToList().ForEach(x => { contextGroup.Items.Add(Convert(x)); });

            contextGroup.Items.Add(new ItemToDisplay { Label = DiagnosticsResources.REPORT_FILE_FIELD_SENSOR_NAME, Value = parameters.SensorName });
            contextGroup.Items.Add(new ItemToDisplay { Label = DiagnosticsResources.REPORT_FILE_FIELD_OPERATOR_BRAND_MODEL, Value = parameters.OperatorBrandModel });
            contextGroup.Items.Add(new ItemToDisplay { Label = DiagnosticsResources.REPORT_FILE_FIELD_LOCALIZATION, Value = parameters.Localization });
            contextGroup.Items.Add(new ItemToDisplay { Label = DiagnosticsResources.REPORT_FILE_FIELD_INSTALLATION_DATE, Value = DateTime.Now.ToString("D") });
            sensorLeftColumn.Groups.Add(contextGroup);

            // Has an empty title, so it reads as a continuation of the context group in the column
            // beside it.
            DocumentGroup sensorGroup = new DocumentGroup
            {
                Title = ""
            };
            extractedDataToReport.Sensor.Where(x => x.ParameterId != (int)UserParameter.CanNumber).ToList().ForEach(x => { sensorGroup.Items.Add(Convert(x)); });

            // Sensor specifics
            sensorGroup.Items.Add(new ItemToDisplay
            {
                Label = DiagnosticsResources.REPORT_FILE_FIELD_PHONE_MODEL,
                Value = DeviceInfo.Model ?? ""
            });
            sensorGroup.Items.Add(new ItemToDisplay
            {
                Label = DiagnosticsResources.REPORT_FILE_FIELD_PHONE_OS,
                Value = ($"{DeviceInfo.Platform} {DeviceInfo.VersionString}")
            });
            sensorGroup.Items.Add(new ItemToDisplay
            {
                Label = DiagnosticsResources.REPORT_FILE_FIELD_MOBILEAPP_VERSION,
                Value = AppInfo.Current.VersionString
            });
            // Columns[1] is sensorRightColumn, because it was the second column added to this
            // section.
            sensorSection.Columns[1].Groups.Add(sensorGroup);

            // USER
            User user = extractedDataToReport.User ?? throw new Exception("Failed to extract user data");

            DocumentGroup reportedByGroup = new DocumentGroup
            {
                Title = DiagnosticsResources.REPORT_FILE_GROUP_TITLE_REPORTED_BY
            };

            reportedByGroup.Items.Add(new ItemToDisplay
            {
                Label = DiagnosticsResources.REPORT_FILE_FIELD_LASTNAME,
                Value = user.Lastname
            });
            reportedByGroup.Items.Add(new ItemToDisplay
            {
                Label = DiagnosticsResources.REPORT_FILE_FIELD_FIRSTNAME,
                Value = user.Firstname
            });
            reportedByGroup.Items.Add(new ItemToDisplay
            {
                Label = DiagnosticsResources.REPORT_FILE_FIELD_COMPANY,
                Value = user.Company
            });
            reportedByGroup.Items.Add(new ItemToDisplay
            {
                Label = DiagnosticsResources.REPORT_FILE_FIELD_EMAIL,
                Value = user.Email
            });
            reportedByGroup.Items.Add(new ItemToDisplay
            {
                Label = DiagnosticsResources.REPORT_FILE_FIELD_PHONE,
                Value = user.Phone
            });
            reportedByGroup.Items.Add(new ItemToDisplay
            {
                Label = DiagnosticsResources.REPORT_FILE_FIELD_COUNTRY,
                Value = user.Country
            });
            reportingRightColumn.Groups.Add(reportedByGroup);

            // REPORTING COMMENTS
            DocumentGroup userCommentsGroup = new DocumentGroup
            {
                Title = DiagnosticsResources.REPORT_FILE_GROUP_TITLE_MESSAGE
            };
            // The label is empty, so the free-text message appears as a value without a caption.
            userCommentsGroup.Items.Add(new ItemToDisplay
            {
                Label = "",
                Value = parameters.Message,
            });

            messageColumn.Groups.Add(userCommentsGroup);

            reportDocument.Sections.Add(GetParametersRelatedDataSection(extractedDataToReport));

            return reportDocument;
        }

        /// <summary>
        /// Builds a two-column section: Loop1 and then Loop3 stack in the left column, and Loop2
        /// and then Others stack in the right. Each group keeps the order of its source list. An
        /// empty list still produces a titled group with no items.
        /// </summary>
        private static DocumentSection GetParametersRelatedDataSection(ExtractedDataToReport extractedData)
        {
            DocumentSection section = new();

            DocumentColumn leftColumn = new();
            DocumentColumn rightColumn = new();
            section.Columns.Add(leftColumn);
            section.Columns.Add(rightColumn);

            // LOOP1
            DocumentGroup loop1Group = new()
            {
                Title = DiagnosticsResources.REPORT_FILE_GROUP_TITLE_LOOP_1
            };
            extractedData.Loop1.ForEach(x => { loop1Group.Items.Add(Convert(x, includeUserParameterId: true)); });
            leftColumn.Groups.Add(loop1Group);

            // LOOP2
            DocumentGroup loop2Group = new()
            {
                Title = DiagnosticsResources.REPORT_FILE_GROUP_TITLE_LOOP_2
            };
            extractedData.Loop2.ForEach(x => { loop2Group.Items.Add(Convert(x, includeUserParameterId: true)); });
            rightColumn.Groups.Add(loop2Group);

            // LOOP3
            DocumentGroup loop3Group = new()
            {
                Title = DiagnosticsResources.REPORT_FILE_GROUP_TITLE_LOOP_3
            };
            extractedData.Loop3.ForEach(x => { loop3Group.Items.Add(Convert(x, includeUserParameterId: true)); });
            leftColumn.Groups.Add(loop3Group);

            // OTHERS
            DocumentGroup othersGroup = new()
            {
                Title = DiagnosticsResources.REPORT_FILE_GROUP_TITLE_OTHERS
            };
            extractedData.Others.ForEach(x => { othersGroup.Items.Add(Convert(x, includeUserParameterId: true)); });
            rightColumn.Groups.Add(othersGroup);

            return section;
        }

        /// <summary>
        /// Maps one reading to a display item. The includeUserParameterId flag changes only the
        /// handling of a null TranslatedName: true turns it into an empty label, while false passes
        /// the null through. Value and Suffix are copied unchanged in both cases.
        /// </summary>
        private static ItemToDisplay Convert(DiagnosticData diagnosticData, bool includeUserParameterId = false)
        {
            return new ItemToDisplay
            {
                Label = includeUserParameterId ? diagnosticData.TranslatedName ?? "" : diagnosticData.TranslatedName,
                Value = diagnosticData.TranslatedValue,
                Suffix = diagnosticData.Suffix,
            };
        }
    }
}
