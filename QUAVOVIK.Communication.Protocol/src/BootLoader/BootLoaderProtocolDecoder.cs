/*
 * Checks a boot-loader answer frame and turns it into a response message. It tests, in order, the
 * minimum size, the magic shared with the encoder, the version from the options, the announced
 * length and the trailing checksum. Only then does it read the command and status bytes. Any
 * failed check throws InvalidDataException.
 */
using System;
using System.IO;
using QUAVOVIK.Communication.Protocol.BootLoader.Message;
using QUAVOVIK.Communication.Protocol.Checksum;

namespace QUAVOVIK.Communication.Protocol.BootLoader;

/// <summary>
/// Reads the boot-loader answers : the frame of <see cref="BootLoaderProtocolEncoder"/> with a status byte after the command
/// </summary>
public class BootLoaderProtocolDecoder
{
    private readonly BootLoaderProtocolOptions _options;

    public BootLoaderProtocolDecoder(BootLoaderProtocolOptions options)
    {
        _options = options;
    }

    public BootLoaderResponseMessage DecodeMessage(byte[] frame)
    {
        int headerSize = BootLoaderProtocolEncoder.HeaderSize;
        // The minimum is the 7-byte header plus command, status and a 2-byte ShortCRC, so 11
        // bytes. frame[4] is the version byte right after the 4 magic bytes.
        if (frame is null || frame.Length < headerSize + 2 + ChecksumCalculator.GetSize(_options.ChecksumType)
            || !frame.AsSpan().StartsWith(BootLoaderProtocolEncoder.Magic) || frame[4] != _options.ProtocolVersion)
        {
            throw new InvalidDataException("Boot-loader frame header is not valid");
        }

        if (BitConverter.ToUInt16(frame, 5) != frame.Length || !ChecksumCalculator.IsValid(_options.ChecksumType, frame))
        {
            throw new InvalidDataException("Boot-loader frame length or checksum is not valid");
        }

        // The command and status bytes follow the header at offsets 7 and 8.
        return new BootLoaderResponseMessage((BootLoaderCommand)frame[headerSize], (BootLoaderResponseStatus)frame[headerSize + 1]);
    }
}
