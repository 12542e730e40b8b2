using System;
using System.Collections.Generic;
using QUAVOVIK.Communication.Protocol.BootLoader.Message;
using QUAVOVIK.Communication.Protocol.Checksum;

namespace QUAVOVIK.Communication.Protocol.BootLoader;

/// <summary>
/// Builds boot-loader frames : [0-3] magic BE AB 12 34, [4] protocol version, [5-6] total frame length (LE),
/// [7] command, then the checksum. Answers carry a status byte after the command.
/// </summary>
public class BootLoaderProtocolEncoder
{
    public static readonly byte[] Magic = { 0xBE, 0xAB, 0x12, 0x34 };
    public const int HeaderSize = 7;

    private readonly BootLoaderProtocolOptions _options;

    public BootLoaderProtocolEncoder(BootLoaderProtocolOptions options)
    {
        _options = options;
    }

    public byte[] Encode(BootLoaderRequestMessage message)
    {
        int length = HeaderSize + 1 + ChecksumCalculator.GetSize(_options.ChecksumType);
        List<byte> frame = new(length);
        frame.AddRange(Magic);
        frame.Add(_options.ProtocolVersion);
        frame.AddRange(BitConverter.GetBytes((ushort)length));
        frame.Add((byte)message.Command);
        frame.AddRange(ChecksumCalculator.Compute(_options.ChecksumType, frame.ToArray()));
        return frame.ToArray();
    }
}
