namespace QUAVOVIK.MAUI.DataCollect.Domain;

public enum DataCollectingType
{
    Unknown = 0,
    UserParameter = 1,
    Technical = 2,
    Info = 3,
    BLE = 4,
    Favorites = 5,
    Others = 99
}
