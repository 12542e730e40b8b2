// Stand-in for MvvmCross's IMvxIoCProvider (package MvvmCross, not served here): the calls the BLE start-up makes.
namespace MvvmCross.IoC;

public interface IMvxIoCProvider
{
    void LazyConstructAndRegisterSingleton<TInterface>(Func<TInterface> constructor) where TInterface : class;

    TInterface Resolve<TInterface>() where TInterface : class;
}
