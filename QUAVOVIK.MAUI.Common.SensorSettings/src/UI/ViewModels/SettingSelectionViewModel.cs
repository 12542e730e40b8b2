/*
 * View model for a Shell page where the user picks one or several items from a list passed in the
 * navigation query. The full list arrives in Items, and after a short delay the dispatcher builds
 * ItemList from its first 30 entries; LoadItemsOnDemand then adds up to 20 more per call.
 * Selection is changed on the ListPickerItemModel objects in ItemList. Confirm or Previous sends a
 * list through WeakReferenceMessenger and then navigates back, so the calling page must be
 * registered for List<ListPickerItemModel>.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUAVOVIK.MAUI.GUI.Common.ListItem;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Command = MvvmHelpers.Commands.Command;

namespace QUAVOVIK.MAUI.Common.SensorSettings.UI.ViewModels;

/// <summary>
/// Shell fills these properties from the query parameters, reading IsMultiSelection from the key
/// "IsMulti" and Items from "ListValues". The Items setter reads SelectionFirst and
/// IsMultiSelection, so it orders the list as intended only if those two are already set when it
/// runs.
/// </summary>
[QueryProperty(nameof(NavigationTitle), nameof(NavigationTitle))]
[QueryProperty(nameof(SelectionFirst), nameof(SelectionFirst))]
[QueryProperty(nameof(NoSelectionAllowed), nameof(NoSelectionAllowed))]
[QueryProperty(nameof(IsMultiSelection), "IsMulti")]
[QueryProperty(nameof(IsValidateButtonVisible), nameof(IsValidateButtonVisible))]
[QueryProperty(nameof(IsSearchBarVisible), nameof(IsSearchBarVisible))]

[QueryProperty(nameof(Items), "ListValues")]
public class SettingSelectionViewModel : BaseViewModel
{
    private string _navigationTitle;
    public string NavigationTitle
    {
        get => _navigationTitle;
        set => SetProperty(ref _navigationTitle, value);
    }

    private bool _selectionFirst;
    public bool SelectionFirst
    {
        get => _selectionFirst;
        set => SetProperty(ref _selectionFirst, value);
    }

    private ObservableRangeCollection<ListPickerItemModel> _itemList;
    public ObservableRangeCollection<ListPickerItemModel> ItemList
    {
        get => _itemList;
        set => SetProperty(ref _itemList, value);
    }

    /// <summary>
    /// Full source list, kept apart from ItemList, which holds only the displayed, filtered or
    /// partly loaded entries.
    /// </summary>
    private List<ListPickerItemModel> _items;
    public List<ListPickerItemModel> Items
    {
        get => _items;
        set
        {
            // SetProperty stores the incoming list first. With SelectionFirst the field is then
            // replaced by a reordered list, and no second change notification is raised.
            SetProperty(ref _items, value);

            // A null or empty list is stored, but IsConfirmEnabled is not updated and no display
            // refresh is scheduled.
            if (value != null && value.Count > 0)
            {
                var selectedItem = value.FirstOrDefault(c => c.IsSelected);

                // Confirm starts enabled only when at least one incoming item is already selected.
                IsConfirmEnabled = selectedItem != null;

                if (SelectionFirst)
                {
                    var tempList = new List<ListPickerItemModel>();
                    tempList.AddRange(value);

                    // In single selection, the first selected item moves to the top: [A, B*, C]
                    // becomes [B*, A, C]. In multi selection the incoming order is kept.
                    if (selectedItem != null && !IsMultiSelection)
                    {
                        tempList.Remove(selectedItem);
                        tempList.Insert(0, selectedItem);
                    }

                    _items = tempList;
                }

                // The display list is built 100 ms later on the dispatcher rather than at once.
                // When Application.Current is null nothing is scheduled.
                Application.Current?.Dispatcher.DispatchDelayed(
                    TimeSpan.FromMilliseconds(100), () => InitializeItemList());
            }
        }
    }

    private bool _isLoadingMoreItems;
    public bool IsLoadingMoreItems
    {
        get => _isLoadingMoreItems;
        set => SetProperty(ref _isLoadingMoreItems, value);
    }

    private bool _isLoadOnDemandEnabled;
    public bool IsLoadOnDemandEnabled
    {
        get => _isLoadOnDemandEnabled;
        set => SetProperty(ref _isLoadOnDemandEnabled, value);
    }

    /// <summary>
    /// Null assignments are ignored, so the last real selection stays available to UpdateSelection.
    /// </summary>
    private ListPickerItemModel _selectedSectionItem;
    public ListPickerItemModel SelectedSectionItem
    {
        get => _selectedSectionItem;
        set
        {
            if (value != null)
            {
                SetProperty(ref _selectedSectionItem, value);
            }
        }
    }

    private bool _isMultiSelection;
    /// <summary>
    /// Setting this also sets IsNotMultiSelection to the inverse for bindings. Turning multi
    /// selection on makes the validate button visible; turning it off leaves the button as it was.
    /// </summary>
    public bool IsMultiSelection
    {
        get => _isMultiSelection;
        set
        {
            IsNotMultiSelection = !value;
            if (value)
            {
                IsValidateButtonVisible = true;
            }
            SetProperty(ref _isMultiSelection, value);
        }
    }

    private bool _isNotMultiSelection;
    public bool IsNotMultiSelection
    {
        get => _isNotMultiSelection;
        set => SetProperty(ref _isNotMultiSelection, value);
    }

    private bool _noSelectionAllowed;
    public bool NoSelectionAllowed
    {
        get => _noSelectionAllowed;
        set => SetProperty(ref _noSelectionAllowed, value);
    }

    private bool _isConfirmEnabled;
    public bool IsConfirmEnabled
    {
        get => _isConfirmEnabled;
        set => SetProperty(ref _isConfirmEnabled, value);
    }

    private bool _isValidateButtonVisible;
    public bool IsValidateButtonVisible
    {
        get => _isValidateButtonVisible;
        set => SetProperty(ref _isValidateButtonVisible, value);
    }

    private bool _isSearchBarVisible;
    public bool IsSearchBarVisible
    {
        get => _isSearchBarVisible;
        set => SetProperty(ref _isSearchBarVisible, value);
    }

    public Command ConfirmCommand { get; set; }

    public Command PreviousCommand { get; set; }

    /// <summary>
    /// The page starts with an empty display list and in single-selection mode until the query
    /// supplies IsMulti.
    /// </summary>
    public SettingSelectionViewModel()
    {
        ItemList = new ObservableRangeCollection<ListPickerItemModel>();
        IsNotMultiSelection = true;
        ConfirmCommand = new Command(Confirm);
        PreviousCommand = new Command(Previous);
    }

    /// <summary>
    /// Sends the displayed items, with their IsSelected flags, to the registered receiver and goes
    /// back one page. While a filter is active, ItemList holds only the matching items, so only
    /// those are sent.
    /// </summary>
    private void Confirm()
    {
        WeakReferenceMessenger.Default.Send(ItemList.ToList());
        Shell.Current.GoToAsync("..");
    }

    /// <summary>
    /// An empty list tells the receiver that nothing was chosen.
    /// </summary>
    private void Previous()
    {
        WeakReferenceMessenger.Default.Send( new List<ListPickerItemModel>());
        Shell.Current.GoToAsync("..");
    }

    /// <summary>
    /// Rebuilds ItemList from the first 30 entries of _items, which drops any filter result or
    /// items loaded on demand. The rebuild runs on the dispatcher, and an empty or null source
    /// leaves ItemList untouched.
    /// </summary>
    private void InitializeItemList()
    {
        if (_items == null || _items.Count == 0)
        {
            return;
        }

        Application.Current?.Dispatcher.Dispatch(() =>
        {
            ItemList.Clear();
            int i = 0;
            foreach (ListPickerItemModel selectionItem in _items)
            {
                ItemList.Add(new ListPickerItemModel(selectionItem));
                i++;
                // With 45 items, 30 are shown and IsLoadOnDemandEnabled becomes true; with exactly
                // 30 the flag is also set. This method never sets the flag back to false.
                if (i >= 30)
                {
                    IsLoadOnDemandEnabled = true;
                    break;
                }
            }
            // One change is raised for the whole collection after the individual Add
            // notifications.
            OnPropertyChanged(nameof(ItemList));
        });
    }

    /// <summary>
    /// After 150 ms, rebuilds the display list only if it is still empty at that moment; without
    /// items it does nothing.
    /// </summary>
    public void Init()
    {
        if (_items != null && _items.Count > 0)
        {
            Application.Current?.Dispatcher.DispatchDelayed(TimeSpan.FromMilliseconds(150),() =>
            {
                if (ItemList.Count == 0)
                {
                    InitializeItemList();
                }
            });
        }
    }

    /// <summary>
    /// Applies to multi selection only. Confirm is enabled when any displayed item is selected, or
    /// always when NoSelectionAllowed is set. Single selection is handled in UpdateSelection.
    /// </summary>
    public void CheckItemSelection()
    {
        if (IsMultiSelection)
        {
            var selectedItem = ItemList.Where(i => i.IsSelected).FirstOrDefault();
            IsConfirmEnabled = NoSelectionAllowed || selectedItem != null;
        }
    }

    public void UpdateSelection()
    {
        // Applies to single selection with a chosen item. Confirm is enabled at once, before the
        // dispatched loop marks the item.
        if(IsNotMultiSelection && SelectedSectionItem != null)
        {
            IsConfirmEnabled = true;
            Application.Current?.Dispatcher.Dispatch(() =>
            {
                for (int i = 0; i < ItemList.Count; i++)
                {
                    // Items are matched by Name, so every displayed item with that name becomes
                    // selected and every other selected item is cleared.
                    if (ItemList[i].Name == SelectedSectionItem.Name)
                    {
                        ItemList[i].IsSelected = true;
                    }
                    else if (ItemList[i].IsSelected)
                    {
                        ItemList[i].IsSelected = false;
                    }
                }

                // Without a validate button, one tap both selects and confirms, sending the list
                // and closing the page.
                if (!IsValidateButtonVisible)
                {
                    Confirm();
                }
            });
        }
    }
    /// <summary>
    /// Appends the next block from Items to ItemList. IsLoadingMoreItems is reset as soon as the
    /// adds are queued on the dispatcher, not after they run.
    /// </summary>
    public void LoadItemsOnDemand()
    {
        IsLoadingMoreItems = true;

        var newItems = LoadNextItem();

        if (newItems.Count() > 0)
        {
            Application.Current?.Dispatcher.Dispatch(() =>
            {
                foreach (var item in newItems)
                {
                    ItemList.Add(new ListPickerItemModel(item));
                }
            });
        }

        IsLoadingMoreItems = false;
    }

    /// <summary>
    /// An empty or null filter restores the first 30 items. Any other filter shows every item of
    /// Items whose Name contains it, ignoring case. Each match keeps the selection already made in
    /// ItemList for the same name, and falls back to its own flag when that name is not displayed.
    /// </summary>
    public void FilterValue(string? filter)
    {
        // If the search field is empty, display the complete list and stop the filtering method
        if (String.IsNullOrEmpty(filter))
        {
            InitializeItemList();
            return;
        }

        // Filtering covers all of Items, not just the loaded part; "ab" matches both "Tab" and
        // "ABC". Each match is wrapped in a new ListPickerItemModel.
        var tempList = Items
            .Where(item => item.Name.Contains(filter, StringComparison.OrdinalIgnoreCase))
            .Select(item => new ListPickerItemModel(item)
            {
                IsSelected = ItemList.FirstOrDefault(c => c.Name == item.Name)?.IsSelected ?? item.IsSelected
            })
            .ToList();

        Application.Current?.Dispatcher.Dispatch(() =>
        {
            ItemList.ReplaceRange(tempList);

            // With SelectionFirst, the first selected match moves to index 0, as in the Items
            // setter.
            if (SelectionFirst)
            {
                var item = ItemList.FirstOrDefault(c => c.IsSelected);
                if (item != null)
                {
                    int index = ItemList.IndexOf(item);
                    if (index > 0)
                    {
                        ItemList.Move(index, 0);
                    }
                }
            }
        });
    }

    /// <summary>
    /// Returns true when either list is null, the counts differ, or any position has a different
    /// IsSelected. The check is by index, so it relies on ItemList following Items' order. With
    /// fewer items displayed than Items holds, it always reports a change.
    /// </summary>
    public bool CheckSelectionChanged()
    {
        if (Items == null || ItemList == null || Items.Count != ItemList.Count)
        {
            return true;
        }
        for (int i = 0; i < Items.Count; i++)
        {
            if (Items[i].IsSelected != ItemList[i].IsSelected)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the items of Items from index ItemList.Count, at most 20 of them. With 30 of 45
    /// shown, this gives items 30 to 44, that is 15 items. The items are returned as they are;
    /// LoadItemsOnDemand wraps each one before adding it.
    /// </summary>
    private IEnumerable<ListPickerItemModel> LoadNextItem()
    {
        // Avoid loading more items if all items are already displayed
        if (ItemList.Count >= Items.Count)
        {
            return new List<ListPickerItemModel>();
        }

        int from = ItemList.Count;
        int to = from + 20;

        if (to > Items.Count)
        {
            to = Items.Count;
        }

        List<ListPickerItemModel> newItems = new List<ListPickerItemModel>();
        for (int i = from; i < to; i++)
        {
            newItems.Add(Items[i]);
        }

        return newItems;
    }
}
