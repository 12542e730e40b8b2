/*
 * Domain device identified only by an unsigned 32-bit CanId.
 */
namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.DataCollecting;

public class Device
{
    public uint CanId { get; set; }
}
