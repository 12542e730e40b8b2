/*
 * Builds and sends a diagnostics report. Sensor data is extracted and turned into a localized
 * report and, for non-installer reports, a second English report. Both are packaged with the
 * photos and the event log and handed to the shared reporter, and the extracted values are then
 * recorded as a diagnostics data batch. SendReport returns false with a message when extraction
 * yields nothing, otherwise the reporter's success flag with no message.
 */
using QUAVOVIK.Barracuda.Diagnostics.Extractors;
using QUAVOVIK.Barracuda.Logic.Helper;
using QUAVOVIK.MAUI.Tools.Utilities.Helpers;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.Domain;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.Logic;
using System.Text.Json;
using QUAVOVIK.Barracuda.Diagnostics.Domain;
using QUAVOVIK.Barracuda.Diagnostics.Language;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Domain.Dump;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.DataCollect.Domain;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Diagnostics;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.Interface;

namespace QUAVOVIK.Barracuda.Diagnostics.Logic;

public class DiagnosticsReportSender : IDiagnosticsReportSender
{
    private readonly IEcosystemDiagnosticsReporter _diagnosticsReporter;
    private readonly IEcosystemDataCollector _ecosystemDataCollector;
    
    public DiagnosticsReportSender(IEcosystemDiagnosticsReporter diagnosticsReporter, IEcosystemDataCollector ecosystemDataCollector)
    {
        _diagnosticsReporter = diagnosticsReporter;
        _ecosystemDataCollector = ecosystemDataCollector;
    }
    
    public async Task<(bool, string?)> SendReport(DiagnosticDataParameters dataParameters, bool installerReport = false)
    {
        var extractedDataReport = await DiagnosticsInfoExtractor.Extract();

        if (extractedDataReport == null)
        {
            return (false, "No data to report");
        }

        // A user is required because the submitter name, company and installer e-mail are all read
        // from it.
        if (extractedDataReport.User == null)
        {
            return (false, "No user data to report");
        }

        // Generate the report document
        var generatedReport = ReportGenerator.Generate(dataParameters, extractedDataReport);
        var tsdReport = generatedReport;
        
        // If not installer report, generate a tsd report. This is necessary to have the report in english.
        if (!installerReport)
        {
            // If no culture was set, the thread's current UI culture is saved, so afterwards
            // Culture is set to that culture rather than back to null.
            var originalCulture = DiagnosticsResources.Culture == null ? System.Threading.Thread.CurrentThread.CurrentUICulture : DiagnosticsResources.Culture;
            // Extraction runs a second time under English resources, so the support report's texts
            // come out in English whatever the user's language.
            DiagnosticsResources.Culture = new System.Globalization.CultureInfo("en");
            try
            {
                var tsdExtractedDataReport = await DiagnosticsInfoExtractor.Extract();
                if (tsdExtractedDataReport == null)
                {
                    return (false, "No data to report");
                }

                if (tsdExtractedDataReport.User == null)
                {
                    return (false, "No user data to report");
                }
                
                tsdReport = ReportGenerator.Generate(dataParameters, tsdExtractedDataReport);
            }
            finally
            {
                // Culture is restored on each return, early or after generation, and on a throw, so
                // later resource lookups use the user's language again.
                DiagnosticsResources.Culture = originalCulture;
            }
        }
        
        var images = new List<byte[]>();
        foreach (var image in dataParameters.Images)
        {
            images.Add(await ImageConverter.GetBytesFromImage(image));
        }

        // Takes the raw value of the first sensor parameter with ParameterId 46 from the localized
        // extraction. If there is no such parameter or its value is null, "0" is sent.
        var canNumber = extractedDataReport.Sensor.FirstOrDefault(x => x.ParameterId == (int)UserParameter.CanNumber)?.RawValue ?? "0";

        // An installer report sends to SendTo as the customer. Otherwise SendTo is the support
        // team, which also receives the English JSON, and the localized report still goes in
        // CustomerReportJson.
        var diagReport = new DiagnosticsReport
        {
            CanNumber = canNumber,
            SubmitterName = extractedDataReport.User.Lastname + " " + extractedDataReport.User.Firstname,
            SubmitterCompanyName = extractedDataReport.User.Company,
            InstallerEMail = extractedDataReport.User.Email,
            CustomerEMail = installerReport ? dataParameters.SendTo : null,
            CustomerReportJson = JsonSerializer.Serialize(generatedReport),
            SupportTeamEMail = installerReport ? null : dataParameters.SendTo,
            SupportReportJson = installerReport ? null : JsonSerializer.Serialize(tsdReport),
            EventLogData = JsonSerializer.Serialize(extractedDataReport.EventLogs),
            PictureAttachments = images
        };

        var calvinixReport = await _diagnosticsReporter.SendReport(diagReport);
        
        // Values are recorded whether or not the send succeeded.
        CollectData(extractedDataReport);
        
        return (calvinixReport.Status == CalvinixReportStatus.Success, null);
    }
    
    private void CollectData(ExtractedDataToReport extractedDataToReport)
    {
        // Each extracted value becomes a setting entry named after its command type and carrying
        // its raw value.
        _ecosystemDataCollector.CollectDataBatch(DataBatchType.Diagnostics, 
            null,
            extractedDataToReport.ExtractAllData().Select(x => new DataToCollect
            {
                Name = x.CommandType.ToString(),
                Value = x.RawValue,
                CollectingType = DataCollectingType.SettingValue,
            }).ToList());
    }
}
