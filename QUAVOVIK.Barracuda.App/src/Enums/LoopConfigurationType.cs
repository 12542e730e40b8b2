/*
 * Loop configuration kinds; zero is Unknown, so unset values read as Unknown.
 */
namespace QUAVOVIK.Barracuda.App.Enums;

public enum LoopConfigurationType
{
    Unknown = 0,
    Static,
    Walk,
    Manual
}
