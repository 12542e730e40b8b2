/*
 * JSON shape of one notification as System.Text.Json reads it, with ids, priority and timestamps
 * typed and the rest kept as text.
 */
using System.Text.Json.Serialization;

namespace QUAVOVIK.MAUI.Ecosystem.Common.DTO.Notification;

internal class NotificationDTO
{
    [JsonPropertyName("notificationId")]
    public long NotificationId { get; set; }

    [JsonPropertyName("categoryId")]
    public long CategoryId { get; set; }

    [JsonPropertyName("origin")]
    public string Origin { get; set; }

    [JsonPropertyName("title")]
    public string Title { get; set; }

    [JsonPropertyName("content")]
    public string Content { get; set; }

    /// <summary>
    /// Data stays a raw string, and nothing here parses it.
    /// </summary>
    [JsonPropertyName("data")]
    public string Data { get; set; }

    [JsonPropertyName("priority")]
    public long Priority { get; set; }

    /// <summary>
    /// Non-nullable: when the key is absent the value stays DateTime.MinValue, and a JSON null for
    /// this key makes deserialization throw.
    /// </summary>
    [JsonPropertyName("createdAt")]
    public DateTime CreatedAt { get; set; }

    /// <summary>
    /// Null both when the key is absent and when it holds JSON null.
    /// </summary>
    [JsonPropertyName("readAt")]
    public DateTime? ReadAt { get; set; }
}
