/*
 * Declares the callbacks a settings page needs: a setting's items with its current value, and
 * delivery of the user's chosen items.
 */
using QUAVOVIK.MAUI.GUI.Common.ListItem;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;

namespace QUAVOVIK.MAUI.Common.SensorSettings.Logic.Interface;

public interface ISettingsPageHandler
{
    (List<ListPickerItemModel> availableItems, object selectedItem) GetSelectedSettingData(ConfigurationListItem selectedSetting);
    void HandleSettingSelectionItemsChanged(List<ListPickerItemModel> selectedItems, ConfigurationListItem selectedSetting);
}
