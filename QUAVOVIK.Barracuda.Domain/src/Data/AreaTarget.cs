/*
 * Rectangle stored as short bounds, with float views scaled by 1/1000. Its status says which loop
 * it belongs to and whether that loop detects it.
 */
using QUAVOVIK.Barracuda.Domain.Command.Loop;

namespace QUAVOVIK.Barracuda.Domain.Data;

public class AreaTarget
{
    public short MinX { get; set; }
    public short MaxX { get; set; }
    public short MinY { get; set; }
    public short MaxY { get; set; }

    public AreaTargetStatus Status { get; set; }

    /// <summary>
    /// Position is the minimum corner, so MinX 1500 gives 1.5.
    /// </summary>
    public float PositionX => MinX / 1000f;

    public float PositionY => MinY / 1000f;

    /// <summary>
    /// The shorts are promoted to int before subtracting, so they don't overflow. MinX 1500 and
    /// MaxX 3500 give 2.0.
    /// </summary>
    public float Width => (MaxX - MinX) / 1000f;

    public float Height => (MaxY - MinY) / 1000f;


    /// <summary>
    /// Null when Status is none of the six loop cases.
    /// </summary>
    public LoopIdentification? Loop
    {
        get
        {
            return Status switch
            {
                AreaTargetStatus.Loop1_Detection => LoopIdentification.Loop1,
                AreaTargetStatus.Loop1_NoDetection => LoopIdentification.Loop1,
                AreaTargetStatus.Loop2_Detection => LoopIdentification.Loop2,
                AreaTargetStatus.Loop2_NoDetection => LoopIdentification.Loop2,
                AreaTargetStatus.Loop3_Detection => LoopIdentification.Loop3,
                AreaTargetStatus.Loop3_NoDetection => LoopIdentification.Loop3,
                _ => null,
            };
        }
    }

    /// <summary>
    /// False for NoDetection and for non-loop statuses alike. Use Loop to tell those apart.
    /// </summary>
    public bool DetectionOnLoop
    {
        get
        {
            return Status switch
            {
                AreaTargetStatus.Loop1_Detection => true,
                AreaTargetStatus.Loop2_Detection => true,
                AreaTargetStatus.Loop3_Detection => true,
                _ => false,
            };
        }
    }
}
