/*
 * Source pages numbered 0 to 4; zero is Unknown, the default for unset values.
 */
namespace QUAVOVIK.Barracuda.App.Models;

public enum SourcePage
{
    Unknown,
    ViewerPage,
    EditLoopSettings,
    LoopTeachIn,
    TeachIn
}
