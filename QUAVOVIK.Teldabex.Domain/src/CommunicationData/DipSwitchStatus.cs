/*
 * Flags byte in which DIP8 is the lowest bit and DIP1 the highest, e.g. DIP1 | DIP8 is 0x81; the
 * members after DIP1 alias single bits, except BitReverseMask, which is 0, and
 * DISABLE_AUTOM_TEACH_IN, which sets all eight bits.
 */
using System;

namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

[Flags]
public enum DipSwitchStatus : byte
{
    None = 0x00,

    DIP8 = 0x01,
    DIP7 = 0x02,
    DIP6 = 0x04,
    DIP5 = 0x08,
    DIP4 = 0x10,
    DIP3 = 0x20,
    DIP2 = 0x40,
    DIP1 = 0x80,

    Dip1Off = DIP1,

    Dip2Off = DIP2,

    Dip3Off = DIP3,

    Dip4Off = DIP4,

    Dip5Off = DIP5,

    Dip6Off = DIP6,

    Dip8Off = DIP8,

    Dip3 = DIP3,

    DCU_RX_PROTOCOL_B_ENABLE = DIP3,

    BitReverseMask = None,

    /// <summary>
    /// HasFlag with this value is true only when every switch bit is set.
    /// </summary>
    DISABLE_AUTOM_TEACH_IN = 0xFF,
}
