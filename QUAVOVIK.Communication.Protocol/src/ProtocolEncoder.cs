using System;
using System.Collections.Generic;
using QUAVOVIK.Communication.Protocol.Checksum;
using QUAVOVIK.Communication.Protocol.Command;

namespace QUAVOVIK.Communication.Protocol;

/// <summary>
/// Builds the frames sent over the UART-like BLE link.
/// Frame : [0-1] magic BE AB, [2] protocol version, [3] device address, [4] reserved channel,
/// [5-6] total frame length (little-endian), [7..] payload, then the checksum.
/// A payload starts with its 2-byte command (little-endian); GCID messages use command 0x0000.
/// </summary>
public class ProtocolEncoder
{
    public static readonly byte[] Magic = { 0xBE, 0xAB };
    public const int HeaderSize = 7;

    private readonly ProtocolEncoderOptions _options;

    public ProtocolEncoder(ProtocolEncoderOptions options)
    {
        _options = options;
    }

    public byte[] Encode(byte[] payload)
    {
        int length = HeaderSize + payload.Length + ChecksumCalculator.GetSize(_options.ChecksumType);
        List<byte> frame = new(length);
        frame.AddRange(Magic);
        frame.Add(_options.ProtocolVersion);
        frame.Add(_options.DeviceAddress);
        frame.Add(_options.ReservedChannel);
        frame.AddRange(BitConverter.GetBytes((ushort)length));
        frame.AddRange(payload);
        frame.AddRange(ChecksumCalculator.Compute(_options.ChecksumType, frame.ToArray()));
        return frame.ToArray();
    }

    /// <summary>
    /// GCID payload : [00 00] [index (LE)] [sub-index] [type] [data]
    /// </summary>
    public byte[] EncodeWithGcid(CommandRequest request)
    {
        List<byte> payload = new() { 0x00, 0x00 };
        payload.AddRange(BitConverter.GetBytes(request.Index));
        payload.Add(request.SubIndex);
        payload.Add((byte)request.Type);
        if (request.Data != null)
        {
            payload.AddRange(request.Data);
        }

        return Encode(payload.ToArray());
    }
}
