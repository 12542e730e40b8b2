/*
 * Parses a raw frame into area targets. The frame holds a 16-bit count at byte 3 and, from byte 5
 * on, one fixed 13-byte record per target. A record is dropped if it is short, its status byte is
 * not an AreaTargetStatus value, or its status is keep-out.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUAVOVIK.Teldabex.Logic.Targets;

public static class TargetExtractor
{
    public static List<AreaTarget> ExtractAreaTargets(byte[] rawFrame)
    {
        var targets = new List<AreaTarget>();
        // The count is read from bytes 3 and 4 in the machine's byte order.
        var targetsCount = BitConverter.ToInt16(rawFrame, 3);

        int targetSize = 13;

        for (int i = 0; i < targetsCount; i++)
        {
            // Record i starts at 5 + 13 × i, so record 2 starts at byte 31. If the frame is
            // shorter than the count implies, the slice comes back short and ExtractAreaTarget
            // rejects it.
            var target = ExtractAreaTarget(rawFrame.Skip(5 + (i * targetSize)).Take(targetSize).ToList().ToArray());

            if (target != null)
            {
                targets.Add(target);
                Console.WriteLine($"Area :\n{target}");
            }
        }

        return targets;
    }

    private static AreaTarget ExtractAreaTarget(byte[] rawTarget)
    {
        if (rawTarget.Length < 13)
        {
            return null;
        }

        // Statut Keep-out
        var keepOutStatusses = new AreaTargetStatus[]
        {
            AreaTargetStatus.KeepOut_Okay
        };

        // Each enum value is cast to byte before the compare, so only a status byte that matches a
        // defined value goes on.
        if (!Enum.GetValues<AreaTargetStatus>().Select(x => (int)(byte)x).Contains(rawTarget[12]))
        {
            return null;
        }

        // KeepOut_Okay is a valid status but is never returned as a target.
        if (keepOutStatusses.Contains((AreaTargetStatus)rawTarget[12]))
        {
            return null;
        }

        // The record holds MinX, MinY and MinZ, then MaxX, MaxY and MaxZ, each two bytes, with the
        // status at byte 12.
        return new AreaTarget
        {
            MinX = BitConverter.ToInt16(rawTarget, 0),
            MinY = BitConverter.ToInt16(rawTarget, 2),
            MinZ = BitConverter.ToInt16(rawTarget, 4),

            MaxX = BitConverter.ToInt16(rawTarget, 6),
            MaxY = BitConverter.ToInt16(rawTarget, 8),
            MaxZ = BitConverter.ToInt16(rawTarget, 10),

            Status = (AreaTargetStatus)rawTarget[12],
        };
    }
}
