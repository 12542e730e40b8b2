/*
 * One collected datum: a creation time plus value, type and category strings.
 */
namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.DataCollecting;

public class DataInfo
{
    public DateTime CreationDate { get; set; }
    public string Value { get; set; }
    public string DataType { get; set; }
    public string DataCategory { get; set; }
}
