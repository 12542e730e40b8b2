namespace QUAVOVIK.Barracuda.Logic.Dump;

/// <summary>
/// Message ids of the sensor's UI protocol (first two bytes of a request, little-endian)
/// </summary>
public enum BarracudaUIMessage : ushort
{
    /// <summary>
    /// Dump of user parameters: followed by the user parameter ids, answered with a 33-byte record per parameter
    /// </summary>
    READ_USER_PARAM_DATA = 0x4B
}
