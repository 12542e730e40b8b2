// Stand-in for MvvmCross's Mvx static entry point (package MvvmCross, not served here): the IoC provider.
using MvvmCross.IoC;

namespace MvvmCross;

public static class Mvx
{
    public static IMvxIoCProvider IoCProvider { get; internal set; }
}
