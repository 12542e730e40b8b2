/*
 * One event-log entry with raw fields. Date and Error derive their values from those fields.
 */
namespace QUAVOVIK.Barracuda.Domain.Data;

public class EventLog
{
    public byte Device { get; set; }

    public ushort ErrorIdentifier { get; set; }

    public byte Count { get; set; }

    public ushort Days { get; set; }

    /// <summary>
    /// Recomputed from the current UTC date on every read, so Days 3 gives midnight three days
    /// before today.
    /// </summary>
    public DateTime Date
    {
        get
        {
            DateTime now = DateTime.UtcNow;

            now = now.AddDays(-Days);

            return now.Date;
        }
    }

    /// <summary>
    /// Any code not listed in EventLogError, such as 130, reads as Unknown.
    /// </summary>
    public EventLogError Error
    {
        get
        {
            if (!Enum.IsDefined(typeof(EventLogError), ErrorIdentifier))
            {
                return EventLogError.Unknown;
            }

            return (EventLogError)ErrorIdentifier;
        }
    }
}
