namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum HorizontalUncoveredZone : byte
{
    TwoCentimeters = 0x01,
    FourCentimeters = 0x02,
    SixCentimeters = 0x03,
    EightCentimeters = 0x04,
    TenCentimeters = 0x05,
    TwelveCentimeters = 0x06, 
    FourteenCentimeters = 0x07,
    SixteenCentimeters = 0x08,
    EighteenCentimeters = 0x09
}
