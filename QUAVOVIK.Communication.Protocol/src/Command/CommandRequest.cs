using System;
using QUAVOVIK.Communication.Protocol.Gcid;

namespace QUAVOVIK.Communication.Protocol.Command;

/// <summary>
/// GCID access to one entry (index, sub-index) of the sensor's object dictionary
/// </summary>
public class CommandRequest
{
    public GcidCommandType Type { get; set; }

    public ushort Index { get; set; }

    public byte SubIndex { get; set; }

    public byte[] Data { get; set; }

    /// <summary>
    /// The addressed entry as the response echoes it : index (LE) and sub-index, e.g. "1B-58-01"
    /// </summary>
    public string GetCompleteCommand()
    {
        byte[] index = BitConverter.GetBytes(Index);
        return BitConverter.ToString(new[] { index[0], index[1], SubIndex });
    }
}
