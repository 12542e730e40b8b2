using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Logic.User;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUAVOVIK.Barracuda.Logic.Extractors;

/// <summary>
/// Class to extract Targets
/// </summary>
public static partial class TargetExtractor
{
    /// <summary>
    /// Function for converting the raw FMCW info frame to a common FMCW Target data
    /// </summary>
    /// <param name="rawFrame">rawFrame</param>
    /// <returns>FMCW Target</returns>
    public static List<FmcwTarget> ExtractFmcwTargets(byte[] rawFrame)
    {
        List<FmcwTarget> result = [];

        byte numTargets = rawFrame[6];
        byte sizeOfData = rawFrame[7];
        var dataSize = 30 + sizeOfData * 2;

        for (int i = 0; i < numTargets; i++)
        {
            var rawTargets = rawFrame.Skip(8 + i * dataSize).Take(dataSize).ToList();
            result.Add(ExtractFmcwTarget(rawTargets.ToArray()));
        }

        return result;
    }

    /// <summary>
    /// Function for converting the raw area target to a common area data
    /// </summary>
    /// <param name="rawFrame">rawFrame</param>
    /// <returns>Area target</returns>
    public static List<AreaTarget> ExtractAreaTargets(byte[] rawFrame)
    {
        List<AreaTarget> result = [];
        var howManyTargets = BitConverter.ToInt16(rawFrame, 3);

        // Data legth is 13 bytes
        var dataSize = 13;

        for (int i = 0; i < howManyTargets; i++)
        {
            // Skipping the first 5 bytes that are the header
            var rawTargets = rawFrame.Skip(5 + i * dataSize).Take(dataSize).ToList();
            var areaTarget = ExtractAreaTarget(rawTargets.ToArray());
            if (areaTarget != null)
            {
                result.Add(areaTarget);
            }
        }

        return result;
    }

    /// <summary>
    /// Function for converting the raw FMCW Target frames to a common FMCW Target data
    /// </summary>
    /// <param name="rawTarget">rawTarget</param>
    /// <returns>FMCW Target</returns>
    private static FmcwTarget ExtractFmcwTarget(byte[] rawTarget)
    {
        var target = new FmcwTarget()
        {
            // From mm to meters
            CenterXPosition = BitConverter.ToInt16(rawTarget, 2) / 1000f,

            // From mm to meters
            CenterYPosition = BitConverter.ToInt16(rawTarget, 4) / 1000f,
            Width = BitConverter.ToUInt16(rawTarget, 20) / 1000f,
            Height = BitConverter.ToUInt16(rawTarget, 22) / 1000f
        };

        return target;
    }

    /// <summary>
    /// Function for converting the raw area target (13 bytes) to a common area data
    /// </summary>
    /// <param name="rawTarget">[0-1] min X, [2-3] min Y, [4-5] min Z, [6-7] max X, [8-9] max Y, [10-11] max Z (mm), [12] status</param>
    /// <returns>Area target, null when the status is unknown</returns>
    private static AreaTarget? ExtractAreaTarget(byte[] rawTarget)
    {
        if (rawTarget.Length < 13 || !Enum.IsDefined(typeof(AreaTargetStatus), rawTarget[12]))
        {
            return null;
        }

        return new AreaTarget()
        {
            MinX = BitConverter.ToInt16(rawTarget, 0),
            MinY = BitConverter.ToInt16(rawTarget, 2),
            MaxX = BitConverter.ToInt16(rawTarget, 6),
            MaxY = BitConverter.ToInt16(rawTarget, 8),
            Status = (AreaTargetStatus)rawTarget[12]
        };
    }

    /// <summary>
    /// Get the color by status provided based on the status and the user setting
    /// </summary>
    /// <param name="targetStatus">AreaTargetStatus</param>
    /// <param name="adminOnly">true to get colors only if admin, false to consider user not admin</param>
    /// <returns>color code by the ARGB format (for example #CCFF0000)</returns>
    public static string GetAreaTargetColorByStatus(AreaTargetStatus targetStatus, bool adminOnly = true)
    {
        string uniqueColorCode = "A6858585";

        if (adminOnly && !AppSessionContext.AdminUser)
        {
            return uniqueColorCode;
        }

        if (AppSessionContext.ViewerTargetStatus == ViewerTargetStatus.None)
        {
            return uniqueColorCode;
        }

        switch (targetStatus)
        {
            // Safety - red
            case AreaTargetStatus.Safety:
                return "#CCFF0000";

            // Pulsed area 1 - purple
            case AreaTargetStatus.PulsedArea_1:
                return "#CC8e7cc3";

            // Pulsed area 2 - green
            case AreaTargetStatus.PulsedArea_2:
                return "#CC008000";

            // Pulsed area 3 - Orange
            case AreaTargetStatus.PulsedArea_3:
                return "#CCD8AE2D";

            // Pulsed area 4 - pink
            case AreaTargetStatus.PulsedArea_4:
                return "#CCCC75B0";

            // Pulsed area 5 - blue
            case AreaTargetStatus.PulsedArea_5:
                return "#CC192FB0";

            // Pulsed area 6 (mini)
            case AreaTargetStatus.PulsedArea_6Mini:
                return "#CC000000";

            // Open area
            case AreaTargetStatus.Open:
                return "#CC55873F";

            // Output 1
            case AreaTargetStatus.Output1:
                return "#CCE57220";

            // No pulses 2
            case AreaTargetStatus.NoPulses2:
                return "#CC7098AB";

            // Deadzone
            case AreaTargetStatus.Deadzone:
                return "#CCFFB6C1";

            default:
                return uniqueColorCode;
        }
    }
}
