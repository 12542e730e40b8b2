namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum MinObjectSize : byte
{
    ThreeCentimeters = 0x00,
    FiveCentimeters = 0x01,
    TenCentimeters = 0x02,
    FifteenCentimeters = 0x03,
    TwentyCentimeters = 0x04,
    TwentyFiveCentimeters = 0x05,
    ThirtyCentimeters = 0x06,
    ThirtyFiveCentimeters = 0x07,
    FortyCentimeters = 0x08,
    FortyFiveCentimeters = 0x09
}
