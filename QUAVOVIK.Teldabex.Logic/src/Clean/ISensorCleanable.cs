/*
 * Contract for objects whose sensor-derived data the cleaner can wipe on demand.
 */
namespace QUAVOVIK.Teldabex.Logic.Clean;

public interface ISensorCleanable
{
    void CleanDataFromSensor();
}
