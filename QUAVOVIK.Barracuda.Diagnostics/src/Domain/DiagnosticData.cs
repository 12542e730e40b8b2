/*
 * Pairs one parameter's raw reading with the translated name, value, group and unit suffix shown
 * in reports.
 */
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Domain.Dump;

namespace QUAVOVIK.Barracuda.Diagnostics.Domain
{
    public class DiagnosticData
    {
        public CommandType CommandType { get; set; }
        public UserParameter UserParameter { get; set; }
        /// <summary>
        /// Recomputed from UserParameter on every read, so it always equals that enum value's
        /// integer.
        /// </summary>
        public int ParameterId => (int)UserParameter;
        public string? RawValue { get; set; }
        /// <summary>
        /// Name of the parameter in the current application language.
        /// </summary>
        public string TranslatedName { get; set; }
        public string TranslatedValue { get; set; }
        public string GroupName { get; set; }
        public string Suffix { get; set; }
    }
}
