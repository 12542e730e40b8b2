using System;

namespace QUAVOVIK.Communication.Protocol.Checksum;

/// <summary>
/// Computes the checksum that closes a frame
/// </summary>
public static class ChecksumCalculator
{
    /// <summary>
    /// Size in bytes of the checksum
    /// </summary>
    public static int GetSize(ChecksumType type) => 2;

    /// <summary>
    /// Checksum of the given bytes, as written at the end of a frame
    /// </summary>
    public static byte[] Compute(ChecksumType type, ReadOnlySpan<byte> data)
    {
        ushort crc = 0xFFFF;
        foreach (byte b in data)
        {
            crc ^= (ushort)(b << 8);
            for (int bit = 0; bit < 8; bit++)
            {
                crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
            }
        }

        return BitConverter.GetBytes(crc);
    }

    /// <summary>
    /// Checks the checksum at the end of a frame
    /// </summary>
    public static bool IsValid(ChecksumType type, byte[] frame)
    {
        int size = GetSize(type);
        return frame.Length > size && frame.AsSpan(frame.Length - size).SequenceEqual(Compute(type, frame.AsSpan(0, frame.Length - size)));
    }
}
