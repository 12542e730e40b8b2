/*
 * One event-log entry: an error identifier, a count and a day value, each a ushort.
 */
namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.Diagnostics;

public class EventLog
{
    public ushort ErrorIdentifier { get; set; }

    public ushort Count { get; set; }

    public ushort Days {  get; set; }
}
