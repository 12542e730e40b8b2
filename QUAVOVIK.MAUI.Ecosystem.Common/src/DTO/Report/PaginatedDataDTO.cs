/*
 * Wire shape of one page of a list: Items holds the entries of type T, sent with three counters
 * that nothing here checks against each other.
 */
using System.Text.Json.Serialization;

namespace QUAVOVIK.MAUI.Ecosystem.Common.DTO.Report;

internal class PaginatedDataDTO<T>
{
    [JsonPropertyName("items")]
    public List<T> Items { get; set; }

    [JsonPropertyName("totalItems")]
    public int TotalItems { get; set; }

    [JsonPropertyName("remaining")]
    public int Remaining { get; set; }

    [JsonPropertyName("offset")]
    public int Offset { get; set; }
}
