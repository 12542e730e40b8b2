/*
 * Holds the feedback form URL and an enable flag as read from JSON, and is visible only inside
 * this assembly.
 */
using System.Text.Json.Serialization;

namespace QUAVOVIK.MAUI.Ecosystem.Common.DTO.UserFeedback
{
  internal class UserFeedbackDTO
  {
    [JsonPropertyName("formUrl")]
    public string FormUrl { get; set; }

    [JsonPropertyName("isEnable")]
    public bool IsEnable { get; set; }
  }
}
