// Stand-in for MvvmCross's MvxIoCProvider (package MvvmCross, not served here): singletons built on first Resolve.
using System.Collections.Concurrent;

namespace MvvmCross.IoC;

public sealed class MvxIoCProvider : IMvxIoCProvider
{
    private readonly ConcurrentDictionary<Type, Lazy<object>> _singletons = new();

    private MvxIoCProvider()
    {
    }

    public static IMvxIoCProvider Initialize() => Mvx.IoCProvider ??= new MvxIoCProvider();

    public void LazyConstructAndRegisterSingleton<TInterface>(Func<TInterface> constructor) where TInterface : class =>
        _singletons[typeof(TInterface)] = new Lazy<object>(() => constructor());

    /// <summary>
    /// MvvmCross throws MvxIoCResolveException for an unregistered type, but this stub throws
    /// InvalidOperationException.
    /// </summary>
    public TInterface Resolve<TInterface>() where TInterface : class =>
        _singletons.TryGetValue(typeof(TInterface), out var singleton)
            ? (TInterface)singleton.Value
            : throw new InvalidOperationException($"No singleton registered for {typeof(TInterface).FullName}.");
}
