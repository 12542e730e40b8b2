/*
 * Keeps a static registry of cleanables. CleanAll has each one clear its data, then removes every
 * entry that is not an ISensorSingletonCleanable, so the others must register again before the
 * next CleanAll.
 */
namespace QUAVOVIK.Teldabex.Logic.Clean;

public static class SensorDataCleaner
{
    private static readonly List<ISensorCleanable> Cleanables = [];

    public static void Register(ISensorCleanable? cleanable)
    {
        // Null and already-listed instances are ignored; == on the interface compares references.
        if (cleanable == null || Cleanables.Any(x => x == cleanable)) return;
        Cleanables.Add(cleanable);
    }

    public static void CleanAll()
    {
        foreach (var cleanable in Cleanables)
        {
            cleanable?.CleanDataFromSensor();
        }

        // Remove all non-singleton from the list
        Cleanables.RemoveAll(x => x is not ISensorSingletonCleanable);
    }

}
