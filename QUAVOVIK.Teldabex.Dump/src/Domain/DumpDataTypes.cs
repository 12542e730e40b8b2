/*
 * Enumerations for how a dump entry's value is validated and for its integer width and signedness.
 */
namespace QUAVOVIK.Teldabex.Dump.Domain
{
    public enum DumpDataCheckType
    {
        NoCheck,
        MinAndMaxValues,
        EnabledValues
    }

    public enum DumpDataType
    {
        Unsigned8,
        Signed8,
        Unsigned16,
        Signed16,
        Unsigned32,
        Signed32,
    }
}
