/*
 * Settings shared by the boot-loader encoder and decoder: the version byte written at offset 4 and
 * checked on decode, and the checksum kind that closes each frame.
 */
using QUAVOVIK.Communication.Protocol.Checksum;

namespace QUAVOVIK.Communication.Protocol.BootLoader;

public class BootLoaderProtocolOptions
{
    public byte ProtocolVersion { get; set; } = 0x1;

    public ChecksumType ChecksumType { get; set; } = ChecksumType.ShortCRC;
}
