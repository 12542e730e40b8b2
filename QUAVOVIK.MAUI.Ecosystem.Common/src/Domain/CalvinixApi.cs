/*
 * Unknown is 0, so an unset value reads as Unknown.
 */
namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain
{
    internal enum CalvinixApi
    {
        Unknown,
        Barracuda
    }
}
