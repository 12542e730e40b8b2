/*
 * Domain diagnostics report: submitter details, contact emails, customer and support report JSON
 * texts, optional event-log data and picture bytes.
 */
using System.Collections.Generic;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.Diagnostics;

public class DiagnosticsReport
{
    public string SubmitterName { get; set; }
    public string SubmitterCompanyName { get; set; }
    public string? CanNumber { get; set; }
    public string SupportTeamEMail { get; set; }
    public string? CustomerEMail { get; set; }
    public string? InstallerEMail { get; set; }
    public string CustomerReportJson { get; set; }
    public string SupportReportJson { get; set; }
    public string? EventLogData { get; set; }
    /// <summary>
    /// Each entry holds one picture's raw bytes; null means there is no attachment list.
    /// </summary>
    public List<byte[]>? PictureAttachments { get; set; }
}
