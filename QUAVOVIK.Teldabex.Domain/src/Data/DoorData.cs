/*
 * Holds one door value of a given type together with its minimum and maximum, and formats all four
 * into one readable string.
 */
namespace QUAVOVIK.Teldabex.Domain.Data;

public class DoorData
{
    public DoorDataType Type { get; set; }

    public short MinValue { get; set; }
    public short MaxValue { get; set; }
    /// <summary>
    /// The setters do not keep Value between MinValue and MaxValue.
    /// </summary>
    public short Value { get; set; }
    
    public override string ToString()
    {
        return $"DoorData - Type [{Type}] - Min [{MinValue}] - Max [{MaxValue}] - Current [{Value}]";
    }
}
