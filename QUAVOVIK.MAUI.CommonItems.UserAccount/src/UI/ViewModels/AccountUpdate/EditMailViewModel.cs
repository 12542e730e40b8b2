/*
 * Lets the user edit an email address on a Shell page and returns it to the previous page as a
 * selected list item. The view assigns DataForm, and query parameters supply the title and
 * starting value. ConfirmCommand validates through the form before sending the value over the
 * default WeakReferenceMessenger and navigating back.
 */
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.Common.ListItem;
using System.ComponentModel.DataAnnotations;
using Microsoft.Maui.Controls;
using CommunityToolkit.Mvvm.Messaging;


namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels.AccountUpdate
{
    [QueryProperty(nameof(NavigationTitle), nameof(NavigationTitle))]
    [QueryProperty(nameof(CurrentValue), nameof(CurrentValue))]
    class EditMailViewModel : MvvmHelpers.BaseViewModel
    {
        private string _navigationTitle;
        private string _currentValue;
        private string _dataValue;

        public Telerik.Maui.Controls.RadDataForm DataForm { get; set; }

        public string NavigationTitle { get => _navigationTitle; set => SetProperty(ref _navigationTitle, value); }
        public string CurrentValue { get => _currentValue; set { DataValue = value; SetProperty(ref _currentValue, value); } }

        [Required(ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = nameof(CommonResources.VALIDATION_REQUIRED_GENERAL))]
        [RegularExpression(@"^[\p{L}\w\.\-]+@([\p{L}\w-]+\.)+[\p{L}\w]{2,}$", ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = nameof(CommonResources.VALIDATION_INCORRECT_FORMAT))]
        [Display(Name = nameof(CommonResources.ACCOUNT_EMAIL_ADDRESS), ResourceType = typeof(CommonResources))]
        public string DataValue { get => _dataValue; set => SetProperty(ref _dataValue, value); }

        public MvvmHelpers.Commands.AsyncCommand ConfirmCommand { get; set; }

        public EditMailViewModel()
        {
            this.ConfirmCommand = new MvvmHelpers.Commands.AsyncCommand(this.Confirm);
        }

        private async Task Confirm()
        {
            if (DataForm.ValidateChanges())
            {
                // Wraps the edited address in a one-item list, named by NavigationTitle and marked
                // selected, so receivers listening for List<ListPickerItemModel> get it.
                List<ListPickerItemModel> item = new List<ListPickerItemModel>() { new ListPickerItemModel() { Name = NavigationTitle, Value = DataValue, IsSelected = true } };
                WeakReferenceMessenger.Default.Send(item);
                await Shell.Current.GoToAsync("..");
            }
        }
    }
}
