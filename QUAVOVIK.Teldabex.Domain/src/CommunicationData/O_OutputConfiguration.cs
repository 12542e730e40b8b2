/*
 * Output modes coded 0x01 to 0x06, plus 0x10; No repeats NO, and 0 has no member.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum O_OutputConfiguration : byte
{
    NO = 0x01,
    NC = 0x02,
    Freq = 0x03,
    FreqInv = 0x04,
    NoCurrent = 0x05,
    FreqCurrent = 0x06,
    No = NO,
    N_O_OpenDirectionAndStop = 0x10,
}
