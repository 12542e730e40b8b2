/*
 * List entry pairing an icon and name with a loop configuration type.
 */
using QUAVOVIK.Barracuda.App.Enums;

namespace QUAVOVIK.Barracuda.App.Models;

public class LoopConfigurationTypeListItem
{
    public string Icon { get; set; }
    public string Name { get; set; }
    public LoopConfigurationType Type { get; set; }
}
