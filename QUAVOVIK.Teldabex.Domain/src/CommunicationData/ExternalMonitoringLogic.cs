/*
 * ActiveLow and ActiveHigh coded 0 and 1, plus NonMonitoredAllPresent at 0x10.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum ExternalMonitoringLogic : byte
{
    ActiveLow = 0x00,
    ActiveHigh = 0x01,
    NonMonitoredAllPresent = 0x10,
}
