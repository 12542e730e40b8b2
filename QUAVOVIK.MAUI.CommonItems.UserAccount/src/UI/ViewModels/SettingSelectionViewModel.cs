/*
 * Drives a Shell selection list: query parameters set the title, order, single or multi mode,
 * visible buttons and the items, which are wrapped into new ListPickerItemModel instances in
 * ItemList, 31 at first and then 20 per on-demand load. A search replaces ItemList with matches
 * from the full Items. Single mode can confirm right on tap; confirming sends the current ItemList
 * through WeakReferenceMessenger and navigates back. The Items setter reads SelectionFirst and
 * IsMultiSelection, so they only shape the first list if set before it.
 */
using QUAVOVIK.MAUI.GUI.Common.ListItem;
using Microsoft.Maui.Controls;
using CommunityToolkit.Mvvm.Messaging;


namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels
{
    [QueryProperty(nameof(NavigationTitle), nameof(NavigationTitle))]
    [QueryProperty(nameof(SelectionFirst), nameof(SelectionFirst))]
    [QueryProperty(nameof(IsMultiSelection), "IsMulti")]
    [QueryProperty(nameof(NoSelectionAllowed), nameof(NoSelectionAllowed))]
    [QueryProperty(nameof(IsValidateButtonVisible), nameof(IsValidateButtonVisible))]
    [QueryProperty(nameof(IsSearchBarVisible), nameof(IsSearchBarVisible))]
    [QueryProperty(nameof(Items), "ListValues")]
    class SettingSelectionViewModel : MvvmHelpers.BaseViewModel
    {
        private string _navigationTitle;
        private bool _selectionFirst;
        private MvvmHelpers.ObservableRangeCollection<ListPickerItemModel> _itemList;
        private List<ListPickerItemModel> _items;
        private bool _isLoadingMoreItems;
        private bool _isLoadOnDemandEnabled;
        private ListPickerItemModel _selectedSectionItem;
        private bool _isMultiSelection;
        private bool _isNotMultiSelection;
        private bool _noSelectionAllowed;
        private bool _isConfirmEnabled;
        private bool _isValidateButtonVisible;
        private bool _isSearchBarVisible;
        /// <summary>
        /// Names selected when Items was first set; CheckSelectionChanged compares against them.
        /// </summary>
        private HashSet<string> _initialSelectedNames = new HashSet<string>();
        /// <summary>
        /// Set by any search; from then on LoadNextItem returns nothing, because ItemList no longer
        /// mirrors the start of Items.
        /// </summary>
        private bool _isFiltered;

        public MvvmHelpers.Commands.Command ConfirmCommand { get; set; }

        public string NavigationTitle
        {
            get => _navigationTitle;
            set => SetProperty(ref _navigationTitle, value);
        }
        public bool SelectionFirst
        {
            get => _selectionFirst;
            set => SetProperty(ref _selectionFirst, value);
        }
        public MvvmHelpers.ObservableRangeCollection<ListPickerItemModel> ItemList
        {
            get => _itemList;
            set => SetProperty(ref _itemList, value);
        }
        public List<ListPickerItemModel> Items
        {
            get => _items;
            set
            {
                // Only the first list is taken; later assignments are ignored.
                if (_items != null)
                    return;

                var selectedItem = value.FirstOrDefault(c => c.IsSelected);

                IsConfirmEnabled = selectedItem != null;

                if (SelectionFirst)
                {
                    List<ListPickerItemModel> valuesWithSelectedFirst = new List<ListPickerItemModel>();
                    valuesWithSelectedFirst.AddRange(value);

                    // Only single mode moves the selected item to the front: A, B, C with B
                    // selected becomes B, A, C.
                    if (selectedItem != null && !IsMultiSelection)
                    {
                        valuesWithSelectedFirst.Remove(selectedItem);
                        valuesWithSelectedFirst.Insert(0, selectedItem);
                    }

                    SetProperty(ref _items, valuesWithSelectedFirst);
                }
                else
                {
                    SetProperty(ref _items, value);
                }

                _initialSelectedNames = _items.Where(c => c.IsSelected).Select(c => c.Name).ToHashSet();

                // Counting after each add stops the loop at 31 items: 50 items load 31 now, and
                // the first on-demand call adds the remaining 19. With exactly 31 items, on-demand
                // loading is switched on though nothing is left.
                var number = 0;
                foreach (var item in _items)
                {
                    ItemList.Add(new ListPickerItemModel(item));
                    number++;

                    if (number > 30)
                    {
                        IsLoadOnDemandEnabled = true;
                        return;
                    }
                }
            }
        }

        public bool IsLoadingMoreItems
        {
            get => _isLoadingMoreItems;
            set => SetProperty(ref _isLoadingMoreItems, value);
        }
        public bool IsLoadOnDemandEnabled
        {
            get => _isLoadOnDemandEnabled;
            set => SetProperty(ref _isLoadOnDemandEnabled, value);
        }

        public ListPickerItemModel SelectedSectionItem
        {
            get => _selectedSectionItem;
            set
            {
                // Null is dropped, so clearing the list's selection keeps the last chosen item.
                if (value != null)
                    SetProperty(ref _selectedSectionItem, value);
            }
        }
        public bool IsMultiSelection
        {
            get => _isMultiSelection;
            set
            {
                // Keeps IsNotMultiSelection the inverse; multi mode always shows the validate
                // button, while false leaves it as it was.
                IsNotMultiSelection = !value;
                if (value)
                    IsValidateButtonVisible = true;
                SetProperty(ref _isMultiSelection, value);
            }
        }
        public bool IsNotMultiSelection
        {
            get => _isNotMultiSelection;
            set => SetProperty(ref _isNotMultiSelection, value);
        }
        public bool NoSelectionAllowed
        {
            get => _noSelectionAllowed;
            set => SetProperty(ref _noSelectionAllowed, value);
        }

        public bool IsConfirmEnabled
        {
            get => _isConfirmEnabled;
            set => SetProperty(ref _isConfirmEnabled, value);
        }

        public bool IsValidateButtonVisible
        {
            get => _isValidateButtonVisible;
            set => SetProperty(ref _isValidateButtonVisible, value);
        }

        public bool IsSearchBarVisible
        {
            get => _isSearchBarVisible;
            set => SetProperty(ref _isSearchBarVisible, value);
        }

        public SettingSelectionViewModel()
        {
            ItemList = new MvvmHelpers.ObservableRangeCollection<ListPickerItemModel>();
            // Matches IsMultiSelection's default false when no IsMulti query arrives, since its
            // setter then never runs.
            IsNotMultiSelection = true;

            ConfirmCommand = new MvvmHelpers.Commands.Command(Confirm);
        }

        private async void Confirm()
        {
            // Sends a List<ListPickerItemModel> snapshot of ItemList, so receivers get only the
            // loaded or filtered items, not the whole Items list.
            WeakReferenceMessenger.Default.Send(ItemList.ToList());
            await Shell.Current.GoToAsync("..");
        }
        public void CheckItemSelection()
        {
            // Multi mode only: confirm is enabled if any item is ticked or empty selection is
            // allowed.
            if (IsMultiSelection)
            {
                var item = ItemList.Where(i => i.IsSelected).FirstOrDefault();
                IsConfirmEnabled = NoSelectionAllowed || item != null;
            }
        }
        public void UpdateSelection()
        {
            // Single mode: items are matched by Name, so every item sharing the tapped name is
            // selected and all others cleared.
            if (IsNotMultiSelection && SelectedSectionItem != null)
            {
                IsConfirmEnabled = true;
                foreach (var item in ItemList)
                {
                    if (item.Name == SelectedSectionItem.Name)
                    {
                        item.IsSelected = true;
                    }
                    else
                    {
                        if (item.IsSelected)
                            item.IsSelected = false;
                    }
                }

                // Without a validate button the tap itself confirms and closes the page.
                if (!IsValidateButtonVisible)
                    Confirm();
            }
        }


        public void LoadItemsOnDemand()
        {
            // The load runs synchronously, so the flag is true only within this call.
            IsLoadingMoreItems = true;

            var items = LoadNextItem();
            if (items.Any())
            {
                foreach (var item in items)
                {
                    ItemList.Add(new ListPickerItemModel(item));
                }
            }

            IsLoadingMoreItems = false;
        }

        public void FilterValue(string filter)
        {
            // Searches the full Items list, not only loaded rows, case-insensitively; an empty
            // filter matches every item.
            var filteredItems = Items.Where(item => item.Name.Contains(filter, StringComparison.OrdinalIgnoreCase)).ToList();

            _isFiltered = true;

            ItemList.ReplaceRange(filteredItems);

            // Unlike the Items setter, this moves the first selected item to the top in multi mode
            // too.
            if (SelectionFirst)
            {
                var selectedItem = ItemList.FirstOrDefault(c => c.IsSelected);
                if (selectedItem != null)
                {
                    var index = ItemList.IndexOf(selectedItem);
                    if (index > 0)
                        ItemList.Move(index, 0);
                }
            }
        }

        public bool CheckSelectionChanged()
        {
            // Only rows in ItemList count; items not yet loaded cannot report a change.
            foreach (var item in ItemList)
            {
                if (item.IsSelected != _initialSelectedNames.Contains(item.Name))
                {
                    return true;
                }
            }

            return false;
        }

        private IEnumerable<ListPickerItemModel> LoadNextItem()
        {
            // Empty once filtered or when all items are loaded.
            if (_isFiltered || ItemList.Count >= Items.Count)
            {
                return new List<ListPickerItemModel>();
            }
            // ItemList.Count is the next index into Items, valid while ItemList holds the leading
            // items in order; the batch is 20, capped at the end.
            var firstIndex = ItemList.Count;
            var nextIndex = firstIndex + 20;
            if (nextIndex > Items.Count)
                nextIndex = Items.Count;

            List<ListPickerItemModel> list = new List<ListPickerItemModel>();
            for (var i = firstIndex; i < nextIndex; i++)
            {
                list.Add(Items[i]);
            }
            return list;
        }
    }
}
