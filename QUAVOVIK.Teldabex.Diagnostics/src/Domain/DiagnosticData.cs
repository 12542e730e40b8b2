/*
 * Holds one diagnostic parameter read from the device: the command it belongs to, its parameter,
 * the raw value and the translated name, value, group and suffix that go with it.
 */
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Domain.Dump;

namespace QUAVOVIK.Teldabex.Diagnostics.Domain
{
    public class DiagnosticData
    {
        public CommandType CommandType { get; set; }
        public UserParameter UserParameter { get; set; }
        /// <summary>
        /// Numeric form of UserParameter, taken from the enum's underlying value on each read.
        /// </summary>
        public int ParameterId => (int)UserParameter;
        public string RawValue { get; set; } = default!;
        public string TranslatedName { get; set; } = default!;
        public string TranslatedValue { get; set; } = default!;
        public string GroupName { get; set; } = default!;
        public string Suffix { get; set; } = default!;
    }
}
