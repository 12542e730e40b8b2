/*
 * JSON shape of a batch header. FreeIdentifier is left out of the output when it is null; BatchId
 * and BatchType carry no such attribute.
 */
using System.Text.Json.Serialization;

namespace QUAVOVIK.MAUI.Ecosystem.Common.DTO.DataCollecting;

internal class BatchDTO
{
    [JsonPropertyName("idBatch")]
    public Guid BatchId { get; set; }

    [JsonPropertyName("batchType")]
    public string BatchType { get; set; }

    [JsonPropertyName("freeIdentifier")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? FreeIdentifier { get; set; }
}
