/*
 * Page parameters: title with optional icon and color, back path, loop, detection type and
 * apply-button flag.
 */
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;

namespace QUAVOVIK.Barracuda.App.Models;
public class ViewerEditLoopPageParameters
{
    public string? PageTitleIcon { get; set; }
    public string PageTitle { get; set; }
    /// <summary>
    /// Defaults to "..", the Shell route for going back one page.
    /// </summary>
    public string BackPath { get; set; } = "..";
    public LoopIdentification Loop { get; set; }
    public LoopDetectionType LoopDetectionType { get; set; }
    public string? LoopColor { get; set; }
    public bool ApplyButtonDirectlyVisible { get; set; }
}
