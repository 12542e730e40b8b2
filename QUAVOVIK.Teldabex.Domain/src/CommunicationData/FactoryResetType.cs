/*
 * Reset kinds as byte codes; FactoryReset and FactoryResetComplete are aliases of Partial and
 * Full.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum FactoryResetType : byte
{
    Partial = 1,
    Full = 2,
    FactoryReset = Partial,
    FactoryResetComplete = Full,
    Factory = 3,
}
