using QUAVOVIK.Communication.Protocol.Gcid;

namespace QUAVOVIK.Communication.Protocol.Command;

/// <summary>
/// GCID answer : the value read (Data), or the abort code (Data, Int32 LE) when Type is Abort
/// </summary>
public class CommandResponse
{
    public GcidCommandType Type { get; set; }

    public ushort Index { get; set; }

    public byte SubIndex { get; set; }

    public byte[] Data { get; set; }
}
