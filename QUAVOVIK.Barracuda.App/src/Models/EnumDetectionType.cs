/*
 * Detection kinds numbered 0 to 2; the default value is Motion.
 */
namespace QUAVOVIK.Barracuda.App.Models;

public enum EnumDetectionType
{
    Motion,
    Presence,
    Protection,
}
