namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum AreaActivation : byte
{
    ZeroCurtain,
    OneCurtain,
    TwoCurtains,
}
