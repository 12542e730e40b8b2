/*
 * One diagnostic setting row: its raw and translated name and value, user parameter id, command
 * type and the group it belongs to.
 */
namespace QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.Models
{
    public class DiagnosticDataModel
    {
        public string CommandType { get; set; }
        public int UserParameterId { get; set; }
        public string RawValue { get; set; }
        public string TranslatedName { get; set; }
        public string TranslatedValue { get; set; }
        public string GroupName { get; set; }
    }
}
