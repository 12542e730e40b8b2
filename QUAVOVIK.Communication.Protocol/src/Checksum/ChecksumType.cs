namespace QUAVOVIK.Communication.Protocol.Checksum;

/// <summary>
/// Checksum closing a frame
/// </summary>
public enum ChecksumType
{
    /// <summary>
    /// 2-byte CRC (CRC-16/CCITT: polynomial 0x1021, initial value 0xFFFF), little-endian at the end of the frame
    /// </summary>
    ShortCRC
}
