/*
 * Builds and sends a diagnostics report for the connected sensor. SendReport gets extracted data
 * from DiagnosticsInfoExtractor and returns early with a reason string when nothing was extracted
 * or no user was found. Otherwise it lays the data out through ReportGenerator, converts the
 * attached images to bytes and passes everything to the injected diagnostics reporter. After that
 * call returns, the same extracted data goes as one batch to the injected data collector. The
 * installerReport flag decides whether the report is addressed as a customer copy or a support
 * copy.
 */
using System.Text.Json;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.Domain;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.Logic;
using QUAVOVIK.Teldabex.Diagnostics.Domain;
using QUAVOVIK.Teldabex.Diagnostics.Extractors;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.DataCollect.Domain;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Diagnostics;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.Tools.Utilities.Helpers;

namespace QUAVOVIK.Teldabex.Diagnostics.Logic;

public class DiagnosticsReportSender : IDiagnosticsReportSender
{
    private readonly IEcosystemDiagnosticsReporter _diagnosticsReporter;
    private readonly IEcosystemDataCollector _ecosystemDataCollector;

    public DiagnosticsReportSender(IEcosystemDiagnosticsReporter diagnosticsReporter,
        IEcosystemDataCollector ecosystemDataCollector)
    {
        _diagnosticsReporter = diagnosticsReporter;
        _ecosystemDataCollector = ecosystemDataCollector;
    }

    /// <summary>
    /// Returns (success, reason). The reason is set only on the two early exits; after a send it is
    /// null, even when the returned status is not Success.
    /// </summary>
    public async Task<(bool, string)> SendReport(DiagnosticDataParameters dataParameters, bool installerReport = false)
    {
        var extractedDataReport = await DiagnosticsInfoExtractor.Extract(installerReport);
        if (extractedDataReport == null)
        {
            return (false, "No data to report");
        }

        if (extractedDataReport.User == null)
        {
            return (false, "No user data to report");
        }

        var generatedReport = ReportGenerator.Generate(dataParameters, extractedDataReport);
        var images = new List<byte[]>();
        foreach (var image in dataParameters.Images)
        {
            images.Add(await ImageConverter.GetBytesFromImage(image));
        }

        // Takes the raw value of the first sensor entry whose ParameterId is 54, or "0" when there
        // is no such entry.
        var canNumber = extractedDataReport.Sensor.FirstOrDefault(x => x.ParameterId == 54)?.RawValue ?? "0";

        // Exactly one recipient and JSON pair is filled. With installerReport true, CustomerEMail
        // and CustomerReportJson get SendTo and the serialized document, and the support pair
        // stays null. With false it is the reverse.
        var report = await _diagnosticsReporter.SendReport(new DiagnosticsReport()
        {
            CanNumber = canNumber,
            SubmitterName = $"{extractedDataReport.User.Lastname} {extractedDataReport.User.Firstname}",
            SubmitterCompanyName = extractedDataReport.User.Company,
            InstallerEMail = extractedDataReport.User.Email,
            CustomerEMail = installerReport ? dataParameters.SendTo : null,
            CustomerReportJson = installerReport ? JsonSerializer.Serialize(generatedReport) : null,
            SupportTeamEMail = installerReport ? null : dataParameters.SendTo,
            SupportReportJson = installerReport ? null : JsonSerializer.Serialize(generatedReport),
            EventLogData = JsonSerializer.Serialize(extractedDataReport.EventLogs),
            PictureAttachments = images
        });

        // Runs whatever status the send returned, but not when an early return or an exception
        // ended the method first.
        CollectData(extractedDataReport);

        return (report.Status == CalvinixReportStatus.Success, null);
    }

    /// <summary>
    /// Maps every entry from ExtractAllData to a real-time DataToCollect, named after its
    /// CommandType and holding its raw value.
    /// </summary>
    private void CollectData(ExtractedDataToReport extractedDataToReport)
    {
        _ecosystemDataCollector.CollectDataBatch(DataBatchType.DiagnosticsReport, null,
            dataToCollect: extractedDataToReport.ExtractAllData().Select(x => new DataToCollect()
            {
                Name = x.CommandType.ToString(),
                Value = x.RawValue,
                CollectingType = DataCollectingType.RealTime
            }).ToList());
    }
}
