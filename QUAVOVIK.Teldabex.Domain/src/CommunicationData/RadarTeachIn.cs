/*
 * CalibMonitoring is 1 and Extended is 0x10.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum RadarTeachIn : byte
{
    CalibMonitoring = 0x01,
    Extended = 0x10,
}
