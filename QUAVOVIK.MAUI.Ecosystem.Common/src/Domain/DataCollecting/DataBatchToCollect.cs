/*
 * Pairs a batch header with one data collection for sending.
 */
namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.DataCollecting;

public class DataBatchToCollect
{
    public BatchInfo BatchInfo { get; set; }
    public DataToCollect DataCollection { get; set; }
}
