/*
 * Backs a picker page where the user chooses one or several values from a list passed in the
 * navigation query. The source list is kept in Items, which accepts only its first assignment.
 * ItemList holds new ListPickerItemModel instances built from those items, and the view binds to
 * it. On load ItemList gets the first 31 entries, and each on-demand request adds 20 more; a
 * filter replaces it with every match. Selection changes are made on ItemList. Confirm sends
 * ItemList through WeakReferenceMessenger and navigates back, while CheckSelectionChanged compares
 * ItemList against Items by Name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUAVOVIK.Barracuda.App.Models;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using CommunityToolkit.Mvvm.Messaging;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Command = MvvmHelpers.Commands.Command;
using QueryPropertyAttribute = Microsoft.Maui.Controls.QueryPropertyAttribute;

namespace QUAVOVIK.Barracuda.App.ViewModels;

/// <summary>
/// Query keys mostly match the property names. The exceptions are "IsMulti", which maps to
/// IsMultiSelection, and "ListValues", which maps to Items.
/// </summary>
[QueryProperty(nameof(NavigationTitle), nameof(NavigationTitle))]
[QueryProperty(nameof(SelectionFirst), nameof(SelectionFirst))]
[QueryProperty(nameof(NoSelectionAllowed), nameof(NoSelectionAllowed))]
[QueryProperty(nameof(IsMultiSelection), "IsMulti")]
[QueryProperty(nameof(IsValidateButtonVisible), nameof(IsValidateButtonVisible))]
[QueryProperty(nameof(IsSearchBarVisible), nameof(IsSearchBarVisible))]
[QueryProperty(nameof(Items), "ListValues")]
public class SettingSelectionViewModel : BleCommonBaseViewModel
{
    private string _navigationTitle;
    public string NavigationTitle
    {
        get => _navigationTitle;
        set => SetProperty(ref _navigationTitle, value);
    }
    /// <summary>
    /// When true, the item that is already selected is moved to the top of the list, both on load
    /// and after filtering.
    /// </summary>
    private bool _selectionFirst = false;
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
    /// The source list as received. It is read again by filtering, paging and change detection, and
    /// is never replaced after the first assignment.
    /// </summary>
    private List<ListPickerItemModel> _items;

    public List<ListPickerItemModel> Items
    {
        get => _items;
        set
        {
            // A later assignment is ignored, so a repeated navigation query cannot reload or
            // duplicate ItemList.
            if (_items != null)
            {
                return;
            }

            // Confirm starts enabled only if the incoming list already has a selected item.
            var alreadySelectedItem = value.FirstOrDefault(c => c.IsSelected);
            IsConfirmEnabled = alreadySelectedItem != null;

            // This reordering depends on SelectionFirst and IsMultiSelection having been set
            // before Items. In multi-selection the order is kept as received even when
            // SelectionFirst is on.
            if (SelectionFirst)
            {
                var orderedList = new List<ListPickerItemModel>();
                orderedList.AddRange(value);
                if (alreadySelectedItem != null && !IsMultiSelection)
                {
                    orderedList.Remove(alreadySelectedItem);
                    orderedList.Insert(0, alreadySelectedItem);
                }

                SetProperty(ref _items, orderedList);
            }
            else
            {
                SetProperty(ref _items, value);
            }

            // Fills ItemList with new instances from the first entries of _items. ItemList must
            // already exist, which the constructor guarantees.
            var index = 0;

            foreach (var item in _items)
            {
                ItemList.Add(new ListPickerItemModel(item));
                index++;

                // The counter is checked after adding, so 31 items are shown before load-on-demand
                // switches on. With a 50-item list, items 0 to 30 are added, index reaches 31, and
                // the loop stops. A list of 30 items or fewer is shown completely and never turns
                // load-on-demand on.
                if (index <= 30)
                {
                    continue;
                }

                IsLoadOnDemandEnabled = true;
                return;
            }
        }
    }


    /// <summary>
    /// The last text given to FilterValue. LoadNextItem uses it to page through the same filtered
    /// subset; an empty filter matches every item.
    /// </summary>
    private string _filter = string.Empty;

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

    private ListPickerItemModel _selectedSectionItem;

    public ListPickerItemModel SelectedSectionItem
    {
        get => _selectedSectionItem;
        set
        {
            // A null value from the view is ignored, so the last picked item stays in place after
            // the control clears its selection.
            if (value != null)
            {
                SetProperty(ref _selectedSectionItem, value);
            }
        }
    }

    private bool _isMultiSelection;

    public bool IsMultiSelection
    {
        get => _isMultiSelection;
        set
        {
            // Keeps an inverse flag for bindings. Turning multi-selection on also forces the
            // validate button visible, because a tap no longer confirms on its own.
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

    /// <summary>
    /// ItemList is created here because the Items setter adds to it as soon as the navigation query
    /// is applied.
    /// </summary>
    public SettingSelectionViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter) : base(commandFetcher, commandWriter)
    {
        ItemList = new ObservableRangeCollection<ListPickerItemModel>();
        IsNotMultiSelection = true;
        ConfirmCommand = new Command(Confirm);
    }

    // Confirm the selection (single or multi)
    private void Confirm()
    {
        // The message holds only what ItemList contains at this moment, meaning the loaded or
        // filtered instances with their edited IsSelected flags.
        WeakReferenceMessenger.Default.Send(ItemList.ToList());
        GoToPreviousPage(true);
    }

    public void CheckItemSelection()
    {
        if (IsMultiSelection)
        {
            // In multi-selection, Confirm stays enabled when nothing is selected only if
            // NoSelectionAllowed is set. Outside multi-selection this method changes nothing.
            var selectedItems = ItemList.Where(i => i.IsSelected).FirstOrDefault();
            IsConfirmEnabled = NoSelectionAllowed || selectedItems != null;
        }
    }

    /// <summary>
    /// Single-selection handler. It marks every ItemList entry whose Name equals the picked item's
    /// name and clears the others. When no validate button is shown, it confirms at once.
    /// </summary>
    public void UpdateSelection()
    {
        if (IsNotMultiSelection && SelectedSectionItem != null)
        {
            IsConfirmEnabled = true;

            for (int i = 0; i < ItemList.Count; i++)
            {
                // Matching is by Name, so two entries that share a name are both marked selected.
                if (ItemList[i].Name == SelectedSectionItem.Name)
                {
                    ItemList[i].IsSelected = true;
                    continue;
                }

                if (ItemList[i].IsSelected)
                {
                    ItemList[i].IsSelected = false;
                }
            }

            if (!IsValidateButtonVisible)
            {
                Confirm();
            }
        }
    }

    /// <summary>
    /// Appends the next page of the current filtered list to ItemList, wrapping each entry in a new
    /// instance. IsLoadingMoreItems brackets the work for the view's busy indicator.
    /// </summary>
    public void LoadItemsOnDemand()
    {
        IsLoadingMoreItems = true;
        var nextItems = LoadNextItem();

        if (nextItems.Count() > 0)
        {
            foreach (var entity in nextItems)
            {
                ItemList.Add(new ListPickerItemModel(entity));
            }
        }

        IsLoadingMoreItems = false;
    }

    /// <summary>
    /// Rebuilds ItemList from every item in Items whose Name contains the filter, ignoring case.
    /// Unlike the initial load, the result is not limited to 31 entries.
    /// </summary>
    public void FilterValue(string filter)
    {
        _filter = filter;
        // The new instances are built from Items, so selection changes made earlier on ItemList
        // are not carried into the filtered list.
        var filteredList = Items.Where(item => item.Name.Contains(filter, StringComparison.OrdinalIgnoreCase)).Select(item => new ListPickerItemModel(item)).ToList();
        ItemList.ReplaceRange(filteredList);

        // Moves the first selected match to index 0. It is left in place when it is already first
        // or when no match is selected.
        if (SelectionFirst)
        {
            var selectedItem = ItemList.FirstOrDefault(c => c.IsSelected);

            if (selectedItem != null)
            {
                var selectedItemIndex = ItemList.IndexOf(selectedItem);
                if (selectedItemIndex > 0)
                {
                    ItemList.Move(selectedItemIndex, 0);
                }
            }
        }
    }

    /// <summary>
    /// Returns true as soon as an ItemList entry has no item with the same Name in Items, or its
    /// IsSelected differs from the first such item. Items that are not loaded into ItemList are not
    /// compared.
    /// </summary>
    public bool CheckSelectionChanged()
    {
        foreach (var item in ItemList)
        {
            var original = Items.FirstOrDefault(c => c.Name == item.Name);
            if (original == null || original.IsSelected != item.IsSelected)
            {
                return true;
            }
        }

        return false;
    }

    private IEnumerable<ListPickerItemModel> LoadNextItem()
    {
        // The filter is applied again to Items so that the page lines up with what FilterValue put
        // in ItemList.
        var sourceItems = Items.Where(item => item.Name.Contains(_filter, StringComparison.OrdinalIgnoreCase)).ToList();

        // If the view already holds every filtered item, an empty page is returned.
        if (ItemList.Count >= sourceItems.Count)
        {
            return new List<ListPickerItemModel>();
        }

        // The page starts at the current ItemList count and is capped at 20 items and at the end
        // of the source. With 31 shown and 45 matches, entries 31 to 44 are returned, which is 14
        // items.
        var firstItemIndex = ItemList.Count;
        var lastItemIndex = firstItemIndex + 20;

        if (lastItemIndex > sourceItems.Count)
        {
            lastItemIndex = sourceItems.Count;
        }

        var nextItems = new List<ListPickerItemModel>();

        for (int i = firstItemIndex; i < lastItemIndex; i++)
        {
            nextItems.Add(sourceItems[i]);
        }

        return nextItems;
    }
}
