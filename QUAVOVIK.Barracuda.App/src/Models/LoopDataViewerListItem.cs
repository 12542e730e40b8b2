/*
 * Row data for one loop: identification, icon, name and dimension text, plus a detection type and
 * icon that may be null.
 */
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;

namespace QUAVOVIK.Barracuda.App.Models;

public class LoopDataViewerListItem
{
    public LoopIdentification Identification { get; set; }
    public string Icon { get; set; }
    public string Name { get; set; }
    public EnumDetectionType? DetectionType { get; set; }
    public string? DetectionIcon { get; set; }
    public string DimensionInfo { get; set; }
}
