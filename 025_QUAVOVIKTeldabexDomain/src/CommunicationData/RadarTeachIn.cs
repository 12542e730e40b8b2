namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum RadarTeachIn : byte
{
    CalibMonitoring = 0x01,
}
