/*
 * Declares one operation that clears data held on the sensor.
 */
namespace QUAVOVIK.Barracuda.Logic.Clean;

public interface ISensorCleanable
{
    void CleanDataFromSensor();
}
