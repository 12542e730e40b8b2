/*
 * Trigger sources coded 0 to 3, plus Pulse2sec at 0x10.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum OutputTriggerType : byte
{
    OwnDetection = 0x00,
    OwnSideDetections = 0x01,
    OtherSideDetections = 0x02,
    AllDetections = 0x03,
    Pulse2sec = 0x10,
}
