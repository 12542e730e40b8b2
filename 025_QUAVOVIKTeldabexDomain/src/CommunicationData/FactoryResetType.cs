namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum FactoryResetType : byte
{
    Partial = 1,
    Full = 2,
}
