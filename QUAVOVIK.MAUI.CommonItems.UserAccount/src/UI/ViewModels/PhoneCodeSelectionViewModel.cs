/*
 * Backs a searchable, incrementally loaded list of country phone codes opened through Shell
 * navigation. Shell query parameters set the title, the SelectionFirst flag and the full list (key
 * ListValues). Assigning that list fills ItemList with a first page, and LoadItemsOnDemand appends
 * further pages of 20 while no filter is active. FilterValue replaces ItemList with the matches
 * and stops paging, and SelectItem sends the chosen entry over the default WeakReferenceMessenger
 * before navigating back.
 */
using Telerik.Maui.Controls;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using CommunityToolkit.Mvvm.Messaging;


namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels
{
    [QueryProperty(nameof(NavigationTitle), nameof(NavigationTitle))]
    [QueryProperty(nameof(SelectionFirst), nameof(SelectionFirst))]
    [QueryProperty(nameof(Items), "ListValues")]
    public class PhoneCodeSelectionViewModel : NotifyPropertyChangedBase
    {
        private string _navigationTitle;
        private bool _selectionFirst;
        /// <summary>
        /// ItemList is the displayed, growing subset; _items holds the complete list it pages from.
        /// </summary>
        private MvvmHelpers.ObservableRangeCollection<UI.Models.CountryPhone> _itemList;
        private List<UI.Models.CountryPhone> _items;
        private bool _isLoadingMoreItems;
        private bool _isFiltered;
        private UI.Models.CountryPhone _selectedItem;

        public string NavigationTitle
        {
            get => _navigationTitle;
            set => UpdateValue(ref _navigationTitle, value);
        }
        public bool SelectionFirst
        {
            get => _selectionFirst;
            set => UpdateValue(ref _selectionFirst, value);
        }
        public MvvmHelpers.ObservableRangeCollection<UI.Models.CountryPhone> ItemList
        {
            get => _itemList;
            set => UpdateValue(ref _itemList, value);
        }
        public List<UI.Models.CountryPhone> Items
        {
            get => _items;
            set
            {
                // Moving the selected entry to the front depends on SelectionFirst already being
                // true when this setter runs; the copy leaves the passed list unchanged.
                if (SelectionFirst)
                {
                    List<UI.Models.CountryPhone> valuesWithSelectedFirst = new List<UI.Models.CountryPhone>();
                    valuesWithSelectedFirst.AddRange(value);
                    var selectedValue = valuesWithSelectedFirst.FirstOrDefault(c => c.IsSelected);
                    if (selectedValue != null)
                    {
                        valuesWithSelectedFirst.Remove(selectedValue);
                        valuesWithSelectedFirst.Insert(0, selectedValue);
                    }
                    UpdateValue(ref _items, valuesWithSelectedFirst);
                }
                else
                {
                    UpdateValue(ref _items, value);
                }

                // Appends the first page to ItemList without clearing it: number reaches 31 after
                // the 31st item and the check then returns, so a list of 100 shows entries 0 to
                // 30.
                var number = 0;
                foreach (var phoneCode in _items)
                {
                    ItemList.Add(new UI.Models.CountryPhone(phoneCode));
                    number++;

                    if (number > 30)
                        return;
                }
            }
        }

        public bool IsLoadingMoreItems
        {
            get => _isLoadingMoreItems;
            set => UpdateValue(ref _isLoadingMoreItems, value);
        }
        public UI.Models.CountryPhone SelectedItem
        {
            get => _selectedItem;
            set => UpdateValue(ref _selectedItem, value);
        }

        public PhoneCodeSelectionViewModel()
        {
            ItemList = new MvvmHelpers.ObservableRangeCollection<UI.Models.CountryPhone>();
        }

        public async Task SelectItem()
        {
            WeakReferenceMessenger.Default.Send(SelectedItem);
            await Shell.Current.GoToAsync("..");
        }
        public void LoadItemsOnDemand()
        {
            IsLoadingMoreItems = true;

            foreach (var phoneCode in LoadNextItem())
            {
                ItemList.Add(new UI.Models.CountryPhone(phoneCode));
            }

            IsLoadingMoreItems = false;
        }
        private IEnumerable<UI.Models.CountryPhone> LoadNextItem()
        {
            // An active filter, or an ItemList that already holds every entry, yields an empty
            // batch; once set, _isFiltered stays true, since no member here clears it.
            if (_isFiltered || ItemList.Count >= Items.Count)
            {
                return new List<UI.Models.CountryPhone>();
            }
            // Continues where ItemList ends, capped at the list size: with 31 shown and 45 in
            // total, indices 31 to 44 give 14 items.
            var firstIndex = ItemList.Count;
            var nextIndex = firstIndex + 20;
            if (nextIndex > Items.Count)
                nextIndex = Items.Count;

            List<UI.Models.CountryPhone> list = new List<UI.Models.CountryPhone>();
            for (var i = firstIndex; i < nextIndex; i++)
            {
                list.Add(Items[i]);
            }
            return list;
        }
        public void FilterValue(string filter)
        {
            // Country names match case-insensitively, while phone codes use the default ordinal
            // Contains; an empty filter matches every entry.
            var filteredItems = Items.Where(c => c.CountryName.Contains(filter, StringComparison.OrdinalIgnoreCase) || c.PhoneCode.Contains(filter)).ToList();

            ItemList.ReplaceRange(filteredItems);
            _isFiltered = true;

            if (SelectionFirst)
            {
                var selectedItem = ItemList.FirstOrDefault(c => c.IsSelected);
                if (selectedItem != null)
                {
                    var index = ItemList.IndexOf(selectedItem);
                    // A selected entry already at index 0 needs no move.
                    if (index > 0)
                        ItemList.Move(index, 0);
                }
            }
        }
    }
}
