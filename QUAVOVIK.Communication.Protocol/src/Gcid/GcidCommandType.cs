/*
 * Operation codes stored in the GCID type byte. In an answer, Abort means Data carries an abort
 * code instead of a value.
 */
namespace QUAVOVIK.Communication.Protocol.Gcid;

public enum GcidCommandType : byte
{
    Read = 0x01,
    Write = 0x02,
    Abort = 0x80,
    ErrorHandshake = 0x81
}
