/*
 * A device plus an optional string-keyed map of collected data entries.
 */
namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.DataCollecting;

public class DataToCollect
{
    public Device Device { get; set; }
    public Dictionary<string, DataInfo>? Data { get; set; }
}
