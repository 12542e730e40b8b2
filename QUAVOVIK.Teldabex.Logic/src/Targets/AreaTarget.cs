/*
 * Describes one detected area as a box with signed 16-bit bounds, and derives its centre and size
 * in metres. It maps the status byte to a detection zone and flags object-detection statuses.
 * Bounds are divided by 1000 to give metres, so they are held in millimetres.
 */
using System;
using QUAVOVIK.Teldabex.Domain.Command.Detection;

namespace QUAVOVIK.Teldabex.Logic.Targets;

public class AreaTarget
{
    public short MinX { get; set; }

    public short MaxX { get; set; }

    public short MinY { get; set; }

    public short MaxY { get; set; }

    public short MinZ { get; set; }

    public short MaxZ { get; set; }

    /// <summary>
    /// Return the X center, in meters
    /// </summary>
    public float CenterX => (MaxX + MinX) / 2000f;

    /// <summary>
    /// Return the Y center, in meters
    /// </summary>
    public float CenterY => (MaxY + MinY) / 2000f;

    /// <summary>
    /// Return the Z center, in meters
    /// </summary>
    public float CenterZ => (MaxZ + MinZ) / 2000f;

    /// <summary>
    /// Width of the area in meters
    /// </summary>
    public float Width => Math.Abs(MaxX - MinX) / 1000f;

    /// <summary>
    /// Length of the area in meters
    /// </summary>
    public float Length => Math.Abs(MaxY - MinY) / 1000f;

    /// <summary>
    /// Height of the area in meters
    /// </summary>
    public float Height => Math.Abs(MaxZ - MinZ) / 1000f;

    /// <summary>
    /// The detection, no-detection and object variants of a screen share one zone, and push buttons
    /// 1 to 4 map to virtual zones 1 to 4. Any other status, including keep-out, gives
    /// DetectionZone.None, so this property never returns null.
    /// </summary>
    public DetectionZone? Zone => Status switch
    {
        AreaTargetStatus.Safety_Detection => DetectionZone.FrontSafety,
        AreaTargetStatus.Safety_No_Detection => DetectionZone.FrontSafety,
        AreaTargetStatus.Safety_Object => DetectionZone.FrontSafety,
        AreaTargetStatus.Side_Screen_Safety_Left_Detection => DetectionZone.LeftSideSafety,
        AreaTargetStatus.Side_Screen_Safety_Left_No_Detection => DetectionZone.LeftSideSafety,
        AreaTargetStatus.Side_Screen_Safety_Left_Object => DetectionZone.LeftSideSafety,
        AreaTargetStatus.Side_Screen_Safety_Right_Detection => DetectionZone.RightSideSafety,
        AreaTargetStatus.Side_Screen_Safety_Right_No_Detection => DetectionZone.RightSideSafety,
        AreaTargetStatus.Side_Screen_Safety_Right_Object => DetectionZone.RightSideSafety,
        AreaTargetStatus.Push_Button_1_Detection => DetectionZone.VirtualSafety1,
        AreaTargetStatus.Push_Button_1_No_Detection => DetectionZone.VirtualSafety1,
        AreaTargetStatus.Push_Button_2_Detection => DetectionZone.VirtualSafety2,
        AreaTargetStatus.Push_Button_2_No_Detection => DetectionZone.VirtualSafety2,
        AreaTargetStatus.Push_Button_3_Detection => DetectionZone.VirtualSafety3,
        AreaTargetStatus.Push_Button_3_No_Detection => DetectionZone.VirtualSafety3,
        AreaTargetStatus.Push_Button_4_Detection => DetectionZone.VirtualSafety4,
        AreaTargetStatus.Push_Button_4_No_Detection => DetectionZone.VirtualSafety4,
        _ => DetectionZone.None,
    };

    public AreaTargetStatus Status { get; set; }

    /// <summary>
    /// Returns true only for the three object statuses of the front, left and right screens. The
    /// push button statuses have no object variant here.
    /// </summary>
    public bool IsObjectDetection()
    {
        return Status switch
        {
            AreaTargetStatus.Safety_Object => true,
            AreaTargetStatus.Side_Screen_Safety_Left_Object => true,
            AreaTargetStatus.Side_Screen_Safety_Right_Object => true,
            _ => false,
        };
    }

    /// <summary>
    /// Multi-line text that TargetExtractor writes to the console for each target it keeps.
    /// </summary>
    public override string ToString()
    {
        return $"Area\nMinX [{MinX}] - MaxX [{MaxX}]\nMinY [{MinY}] - MaxY [{MaxY}]\nMinZ [{MinZ}] - MaxZ [{MaxZ}]\nStatus [{Status}]\n";
    }
}
