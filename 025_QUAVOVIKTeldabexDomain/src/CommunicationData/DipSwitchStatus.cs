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
    DIP1 = 0x80
}
