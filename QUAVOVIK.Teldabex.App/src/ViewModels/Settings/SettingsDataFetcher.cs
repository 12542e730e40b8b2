/*
 * Turns a setting's available option values into list picker items by looking each value up in the
 * per-type SettingsDataFetcherCache.
 */
using System.Collections.Generic;
using System.Linq;
using QUAVOVIK.MAUI.Common.SensorSettings.Logic;
using QUAVOVIK.MAUI.GUI.Common.ListItem;
using QUAVOVIK.Teldabex.Dump.Logic.Interface;

namespace QUAVOVIK.Teldabex.App.ViewModels.Settings;

public class SettingsDataFetcher : CommonSettingDataFetcher
{
    public SettingsDataFetcher(IDumpDataCache dumpDataCache) : base(dumpDataCache)
    {
    }

    protected override List<ListPickerItemModel> SelectAvailableItems<T>(List<T> availableItems)
    {
        var cache = SettingsDataFetcherCache<T>.Cache;

        // Keeps input order, giving one picker item per value.
        return availableItems.Select(x => cache[x]).ToList();
    }
}
