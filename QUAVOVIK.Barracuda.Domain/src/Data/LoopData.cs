/*
 * Mutable description of one loop: identity, detection type, active flag, float size and offsets,
 * plus display colour and visibility.
 */
using QUAVOVIK.Barracuda.Domain.Command.Loop;

namespace QUAVOVIK.Barracuda.Domain.Data;

public class LoopData
{
    public LoopIdentification Identification { get; set; } = LoopIdentification.Unknown;

    /// <summary>
    /// This has no initializer, so it starts at 0, a value LoopDetectionType doesn't name.
    /// </summary>
    public LoopDetectionType DetectionType { get; set; }

    public bool IsActive { get; set; } = false;

    public float Depth { get; set; } = 0.0f;

    public float Width { get; set; } = 0.0f;

    public float XOffset { get; set; } = 0.0f;

    public float YOffset { get; set; } = 0.0f;

    public Color Color { get; set; }
    public bool IsVisible { get; set; } = true;
}
