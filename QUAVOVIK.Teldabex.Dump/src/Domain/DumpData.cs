/*
 * Holds one parameter's entry from a dump: its flags (enabled, safety, pending), how its value is
 * checked and its width, optional limits and enabled values, and factory, current, pending and
 * preset values.
 */
using QUAVOVIK.Teldabex.Domain.Dump;

namespace QUAVOVIK.Teldabex.Dump.Domain
{
    public class DumpData
    {
        /// <summary>
        /// The mock cache fills ParamId by casting this enum value to byte.
        /// </summary>
        public UserParameter UserParameter { get; set; }
        public byte ParamId { get; set; }
        public bool IsEnabled { get; set; }
        public DumpDataCheckType DumpDataCheckType { get; set; }
        public DumpDataType DumpDataType { get; set; }
        public bool IsSafety { get; set; }
        public bool IsPending { get; set; }
        public byte Dip { get; set; }
        public ushort? EnabledValues { get; set; }
        public int? MinValue { get; set; }
        public int? MaxValue { get; set; }
        public uint FactoryValue { get; set; }
        public int CurrentValue { get; set; }
        public int PendingValue { get; set; }
        public uint? Preset { get; set; }
    }
}
