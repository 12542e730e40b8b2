/*
 * Domain batch header with a non-nullable type string and an optional free identifier.
 */
using System;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.DataCollecting;

public class BatchInfo
{
    public string Type { get; set; }
    public string? FreeIdentifier { get; set; }
}
