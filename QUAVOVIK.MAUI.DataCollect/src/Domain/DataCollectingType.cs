/*
 * Categories for single values; each item's category is sent as the member's ToString(). Other is
 * an alias of Others, so either name may come out for 99.
 */
namespace QUAVOVIK.MAUI.DataCollect.Domain;

public enum DataCollectingType
{
    Unknown = 0,
    UserParameter = 1,
    Technical = 2,
    Info = 3,
    BLE = 4,
    Favorites = 5,
    Action = 6,
    SettingValue = 7,
    Part = 8,
    Batch = 9,
    EvolutionOut = 10,
    Kaifa = 11,
    Value = 12,
    Critical = 13,
    SendCommand = 14,
    Possible = 15,
    AGGREGATED = 16,
    Logfile = 17,
    Metric = 18,
    Apc = 19,
    RealTime = 20,
    Write = 21,
    TraceBreadcrumb = 22,
    Others = 99,
    Other = Others
}
