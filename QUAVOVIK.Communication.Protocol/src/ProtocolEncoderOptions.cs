using QUAVOVIK.Communication.Protocol.Checksum;

namespace QUAVOVIK.Communication.Protocol;

/// <summary>
/// Header values written in each frame
/// </summary>
public class ProtocolEncoderOptions
{
    public byte ProtocolVersion { get; set; } = 0x2;

    public byte DeviceAddress { get; set; }

    public byte ReservedChannel { get; set; }

    public ChecksumType ChecksumType { get; set; } = ChecksumType.ShortCRC;
}
