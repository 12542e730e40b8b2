/*
 * Batch kinds and one batch's contents (its kind, a caller-given identifier and its items), which
 * the batch processor sends together in a single request.
 */
using System.Collections.Generic;

namespace QUAVOVIK.MAUI.DataCollect.Domain;

public enum DataBatchType
{
    Unknown = 0,
    Diagnostics = 1,
    DiagnosticsReport = 2,
    TeachIn = 3,
    UserFeedback = 4,
    ExperienceFeedback=5,
    Standard = 6,
    /// <summary>
    /// Shares a value with Diagnostics, so ToString on it may yield either name.
    /// </summary>
    DiagnosticData = Diagnostics,
    USER_EXPERIENCE = ExperienceFeedback,
    Others = 99,
}

public class DataBatchToCollect
{
    public DataBatchType Type { get; set; }
    public string Identifier { get; set; }
    public List<DataToCollect>? Data { get; set; }
}
