/*
 * One named value and its category, queued until a processor sends it.
 */
namespace QUAVOVIK.MAUI.DataCollect.Domain;

public class DataToCollect
{
    public string Name { get; set; }
    public object Value { get; set; }
    public DataCollectingType CollectingType { get; set; }
}
