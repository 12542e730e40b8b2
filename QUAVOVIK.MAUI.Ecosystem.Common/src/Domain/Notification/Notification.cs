/*
 * Domain notification whose Category and IsNew properties are computed on each read from
 * CategoryId and ReadAt.
 */
namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.Notification;

public class Notification
{
    public long Id { get; set; }
    public long CategoryId { get; set; }
    public string Origin { get; set; }
    public string Title { get; set; }
    public string Content { get; set; }
    public string Data { get; set; }
    public long Priority { get; set; }
    public DateTime CreatedAt { get; set; }
    public DateTime? ReadAt { get; set; }

    public NotificationCategory Category => (NotificationCategory)CategoryId;
    /// <summary>
    /// IsNew is true exactly when ReadAt is null.
    /// </summary>
    public bool IsNew => !ReadAt.HasValue;
}
