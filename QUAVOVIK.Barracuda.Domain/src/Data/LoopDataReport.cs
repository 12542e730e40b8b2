/*
 * Report status, Unknown until set, plus a loop list that starts empty rather than null.
 */
using QUAVOVIK.Barracuda.Domain.Command.Loop;

namespace QUAVOVIK.Barracuda.Domain.Data;

public class LoopDataReport
{
    public GlobalReportStatus Status { get; set; } = GlobalReportStatus.Unknown;

    public List<LoopData> Loops { get; set; } = [];
}
