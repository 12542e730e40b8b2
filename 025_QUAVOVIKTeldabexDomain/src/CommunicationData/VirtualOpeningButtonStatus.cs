namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum VirtualOpeningButtonStatus : byte
{
    Disabled = 0x00,
    InProgress,
    Success,
    Action
}
