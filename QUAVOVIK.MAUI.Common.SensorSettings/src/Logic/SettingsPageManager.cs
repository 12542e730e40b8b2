/*
 * Opens a selection page for a chosen setting and passes the user's picks back to the handler. A
 * reflective call fixes the generic type from the setting's ItemType. The handler then supplies
 * the items and the current value, and matching items are marked selected before navigation. A
 * messenger registration, replaced on each call, receives the returned list once and forwards only
 * the selected items.
 */
using QUAVOVIK.MAUI.Common.SensorSettings.Logic.Interface;
using QUAVOVIK.MAUI.Common.SensorSettings.Models;
using QUAVOVIK.MAUI.GUI.Common.ListItem;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using CommunityToolkit.Mvvm.Messaging;
using System.Reflection;

namespace QUAVOVIK.MAUI.Common.SensorSettings.Logic;

public class SettingsPageManager
{
    private readonly ISettingsPageHandler _settingsPageHandler;

    public SettingsPageManager(ISettingsPageHandler settingsPageHandler)
    {
        _settingsPageHandler = settingsPageHandler;
    }

    public void HandleSelectedSettingAction(ConfigurationListItemExtended selectedSetting)
    {
        if (selectedSetting is null)
            return;

        // Reflection is needed because ItemType is known only at runtime; the generic method must
        // stay public and non-static, or this lookup returns null.
        MethodInfo method = typeof(SettingsPageManager).GetMethod(nameof(HandleSelectedSettingActionGeneric), BindingFlags.Instance | BindingFlags.Public);
        MethodInfo generic = method.MakeGenericMethod(selectedSetting.ItemType);
        generic.Invoke(this, new object[] { selectedSetting });
    }

    public void HandleSelectedSettingActionGeneric<T>(ConfigurationListItem selectedSetting)
    {
        if (selectedSetting is null)
            return;

        ManageEvents(selectedSetting);

        (List<ListPickerItemModel> availableItems, object selectedItem) = _settingsPageHandler.GetSelectedSettingData(selectedSetting);

        ShowSettingSelectionPage<T>(selectedSetting.Text, availableItems, selectedItem);
    }

    private void ManageEvents(ConfigurationListItem selectedSetting)
    {
        // Unregistering first drops any earlier registration, so only the latest setting gets the
        // result; the handler unregisters itself, so it runs at most once.
        WeakReferenceMessenger.Default.Unregister<List<ListPickerItemModel>>(this);
        WeakReferenceMessenger.Default.Register<List<ListPickerItemModel>>(this, async (m, e) =>
        {
            WeakReferenceMessenger.Default.Unregister<List<ListPickerItemModel>>(this);

            List<ListPickerItemModel> items = e.Where(item => item.IsSelected).ToList();
            if (items.Count == 0)
            {
                return;
            }

            _settingsPageHandler.HandleSettingSelectionItemsChanged(items, selectedSetting);
        });
    }

    private async void ShowSettingSelectionPage<T>(string title, List<ListPickerItemModel> availableItems, object selectedItem)
    {
        // The current value is cast to T, so it must match ItemType; an item is marked selected
        // when its Value equals that value.
        SetSelection(availableItems, new List<T> { (T)selectedItem });

        Dictionary<string, object> navigationParameter = new()
        {
            ["ListValues"] = availableItems
        };
       
        // The title is escaped so spaces or symbols survive the query string, and a null title
        // becomes empty.
        await Shell.Current.GoToAsync($"SettingSelectionPage?NavigationTitle={Uri.EscapeDataString(title ?? string.Empty)}", navigationParameter);
    }

    private void SetSelection<T>(List<ListPickerItemModel> itemList, List<T> selectedItems)
    {
        foreach (ListPickerItemModel item in itemList)
        {
            item.IsSelected = selectedItems.Contains((T)item.Value);
        }
    }
}
