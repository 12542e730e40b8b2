namespace QUAVOVIK.Teldabex.Logic.Clean;

/// <summary>
/// A cleanable that lives for the whole app: it stays registered after <see cref="SensorDataCleaner.CleanAll"/>
/// </summary>
public interface ISensorSingletonCleanable : ISensorCleanable
{
}
