/*
 * Carries the new email address requested for an email reset, serialized as requestedEmail.
 */
using System.Text.Json.Serialization;

namespace QUAVOVIK.MAUI.Ecosystem.Common.DTO.User
{
  public class ResetEmailDTO
  {
    [JsonPropertyName("requestedEmail")]
    public string RequestedEmail { get; set; }
  }
}
