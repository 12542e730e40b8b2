/*
 * Error is 0, DTT3 takes 1 implicitly, and the rest are set explicitly from 2 to 7 and from 16 to
 * 18.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum InterfaceIdentification : byte
{
    Error = 0,
    DTT3,
    DPT3 = 2,
    DPP3 = 3,
    Japan = 4,
    DTT3ER = 5,
    DTT3R = 6,
    CanSlave = 7,
    Teldabex_H = 16,
    Teldabex_P = 17,
    BLE = 18,
}
