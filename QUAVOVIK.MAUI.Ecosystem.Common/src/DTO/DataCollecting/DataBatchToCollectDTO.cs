/*
 * JSON body that puts a batch header under "batch" and one session's collected data under
 * "dataCollection".
 */
using System.Text.Json.Serialization;

namespace QUAVOVIK.MAUI.Ecosystem.Common.DTO.DataCollecting;

internal class DataBatchToCollectDTO
{
    [JsonPropertyName("batch")]
    public BatchDTO Batch { get; set; }

    [JsonPropertyName("dataCollection")]
    public DataToCollectDTO DataToCollect { get; set; }
}
