/*
 * Splits the payload of a multiple object-dictionary read into one CommandResponse per entry. It
 * skips the 4-byte header and then walks the entries. Each 5-byte entry header gives the data
 * length that moves the offset on to the next entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QUAVOVIK.Communication.Protocol.Command;

namespace QUAVOVIK.Communication.Protocol.Gcid;

/// <summary>
/// Reads the answer to a multiple read of the object dictionary :
/// [43 00 05 00] then, per entry, [index (LE)] [sub-index] [type] [data length] [data]
/// </summary>
public class GcidDecoder
{
    private const int HeaderSize = 4;
    private const int EntryHeaderSize = 5;

    public List<CommandResponse> DecodeOD(byte[] payload)
    {
        List<CommandResponse> responses = new();
        // The header bytes are skipped without being checked, so a payload of 4 bytes or fewer
        // yields an empty list.
        int offset = HeaderSize;
        while (offset < payload.Length)
        {
            // Both the entry header and its data must fit. For example, at offset 4 with a length
            // byte of 3, the payload needs at least 4 + 5 + 3 = 12 bytes.
            if (offset + EntryHeaderSize > payload.Length || offset + EntryHeaderSize + payload[offset + 4] > payload.Length)
            {
                throw new InvalidDataException($"Object dictionary entry at [{offset}] is truncated");
            }

            int dataLength = payload[offset + 4];
            responses.Add(new CommandResponse
            {
                Index = BitConverter.ToUInt16(payload, offset),
                SubIndex = payload[offset + 2],
                Type = (GcidCommandType)payload[offset + 3],
                Data = payload.Skip(offset + EntryHeaderSize).Take(dataLength).ToArray()
            });
            // The next entry starts right after this entry's data, so a wrong length byte shifts
            // every later entry.
            offset += EntryHeaderSize + dataLength;
        }

        return responses;
    }
}
