/*
 * Unwraps frames built by ProtocolEncoder and reads GCID answers out of them. DecodePayload checks
 * the magic, the announced length and the CRC in that order, throwing InvalidDataException at the
 * first failure. It returns the bytes between the header and the checksum. DecodeGcidPayload calls
 * it and then parses the GCID fields from that payload.
 */
using System;
using System.IO;
using System.Linq;
using QUAVOVIK.Communication.Protocol.Checksum;
using QUAVOVIK.Communication.Protocol.Command;
using QUAVOVIK.Communication.Protocol.Gcid;

namespace QUAVOVIK.Communication.Protocol;

/// <summary>
/// Reads the frames built by <see cref="ProtocolEncoder"/>
/// </summary>
public class ProtocolDecoder
{
    private readonly ChecksumType _checksumType = ChecksumType.ShortCRC;

    public byte[] DecodePayload(byte[] frame)
    {
        int checksumSize = ChecksumCalculator.GetSize(_checksumType);
        // The minimum of 9 bytes is the 7-byte header plus the 2-byte CRC, that is, an empty
        // payload. Only the two magic bytes are compared; version, address and channel are not.
        if (frame is null || frame.Length < ProtocolEncoder.HeaderSize + checksumSize || !frame.AsSpan().StartsWith(ProtocolEncoder.Magic))
        {
            throw new InvalidDataException("Frame header is not valid");
        }

        if (BitConverter.ToUInt16(frame, 5) != frame.Length)
        {
            throw new InvalidDataException($"Frame length [{frame.Length}] differs from the announced one [{BitConverter.ToUInt16(frame, 5)}]");
        }

        if (!ChecksumCalculator.IsValid(_checksumType, frame))
        {
            throw new InvalidDataException("Frame checksum is not valid");
        }

        // For a 15-byte frame this returns bytes 7 to 12, the 15 - 7 - 2 = 6 payload bytes.
        return frame.Skip(ProtocolEncoder.HeaderSize).Take(frame.Length - ProtocolEncoder.HeaderSize - checksumSize).ToArray();
    }

    public CommandResponse DecodeGcidPayload(byte[] frame)
    {
        byte[] payload = DecodePayload(frame);
        // Six bytes cover command 0x0000, the index, the sub-index and the type; everything after
        // them becomes Data, which may be empty.
        if (payload.Length < 6 || payload[0] != 0x00 || payload[1] != 0x00)
        {
            throw new InvalidDataException("Payload is not a GCID message");
        }

        return new CommandResponse
        {
            Index = BitConverter.ToUInt16(payload, 2),
            SubIndex = payload[4],
            Type = (GcidCommandType)payload[5],
            Data = payload.Skip(6).ToArray()
        };
    }
}
