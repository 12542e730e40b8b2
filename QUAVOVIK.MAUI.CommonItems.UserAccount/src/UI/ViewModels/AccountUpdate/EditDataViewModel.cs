/*
 * Lets the user edit one text value on a page reached through Shell navigation and sends the
 * result back to the previous page. Shell query parameters fill the titles and the starting value.
 * The view must hand over its RadDataForm through _dataForm before ConfirmCommand runs, because
 * Confirm validates through it.
 */
using QUAVOVIK.MAUI.GUI.Common.ListItem;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using System.ComponentModel.DataAnnotations;
using Microsoft.Maui.Controls;
using CommunityToolkit.Mvvm.Messaging;


namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels.AccountUpdate
{
    [QueryProperty(nameof(NavigationTitle), nameof(NavigationTitle))]
    [QueryProperty(nameof(CurrentValue), nameof(CurrentValue))]
    [QueryProperty(nameof(Title), nameof(Title))]
    class EditDataViewModel : MvvmHelpers.BaseViewModel
    {
        private string _dataValue;
        private string _currentValue;
        private string _title;
        private string _navigationTitle;

        public Telerik.Maui.Controls.RadDataForm _dataForm { get; set; }

        [Required(ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = nameof(CommonResources.VALIDATION_REQUIRED_GENERAL))]
        [Display(Name = "")]
        public string DataValue { get => _dataValue; set => SetProperty(ref _dataValue, value); }

        /// <summary>
        /// Copies the incoming value into DataValue first, so the form opens showing the current
        /// value while CurrentValue keeps the original.
        /// </summary>
        public string CurrentValue { get => _currentValue; set { DataValue = value; SetProperty(ref _currentValue, value); } }
        public string Title { get => _title; set => SetProperty(ref _title, value); }
        public string NavigationTitle { get => _navigationTitle; set => SetProperty(ref _navigationTitle, value); }

        public MvvmHelpers.Commands.AsyncCommand ConfirmCommand { get; set; }

        public EditDataViewModel()
        {
            this.ConfirmCommand = new MvvmHelpers.Commands.AsyncCommand(this.Confirm);
        }

        private async Task Confirm()
        {
            // Only a form that passes validation, including the Required rule on DataValue, sends
            // the message and leaves the page; otherwise the page stays open.
            if (_dataForm.ValidateChanges())
            {
                List<ListPickerItemModel> item = new List<ListPickerItemModel>() { new ListPickerItemModel() { Name = NavigationTitle, Value = DataValue, IsSelected = true } };
                WeakReferenceMessenger.Default.Send(item);
                await Shell.Current.GoToAsync("..");
            }
        }
    }
}
