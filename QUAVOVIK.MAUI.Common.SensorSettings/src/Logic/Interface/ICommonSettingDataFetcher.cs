/*
 * Declares an asynchronous lookup of the selectable list items for a command type.
 */
using QUAVOVIK.MAUI.GUI.Common.ListItem;
using QUAVOVIK.Teldabex.Domain.Commands;


namespace QUAVOVIK.MAUI.Common.SensorSettings.Logic.Interface;

public interface ICommonSettingDataFetcher
{
    Task<List<ListPickerItemModel>> GetSettingAvailableItems(CommandType commandType);
}
