/*
 * Settings row that adds the loop's detection type and setting type to the inherited fields.
 */
using QUAVOVIK.Barracuda.Domain.Data;

namespace QUAVOVIK.Barracuda.App.Models
{
    public class LoopConfigurationModel : SettingsModel
    {
        public LoopDetectionType DetectionType { get; set; }
        public LoopSettingType SettingType { get; set; }
    }
}
