namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum BiStateActivation : byte
{
    Off = 0x00,
    On = 0x01
}
