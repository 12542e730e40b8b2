/*
 * Code-behind for the change-email page: builds its own EditMailViewModel as binding context and
 * forwards the entry's focus and unfocus events, with the spacer layout and scroll view, to
 * ScrollKeyboardHandler.
 */
using QUAVOVIK.MAUI.GUI.Common;
using QUAVOVIK.MAUI.GUI.Common.Handlers;

using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels.AccountUpdate;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views.AccountUpdate;

public partial class EditMailPage : ContentPage
{
    public EditMailPage()
    {
        InitializeComponent();

        EditMailViewModel vm = new EditMailViewModel();
        BindingContext = vm;
        // InitializeComponent must run first, because it assigns the XAML-named DataForm field
        // that is handed to the view model here.
        vm.DataForm = DataForm;
    }

    private void Entry_Focused(object sender, FocusEventArgs e)
    {
        ScrollKeyboardHandler.Entry_Focused(ScrollKeyboardStackLayout);
    }

    private void Entry_Unfocused(object sender, FocusEventArgs e)
    {
        ScrollKeyboardHandler.Entry_Unfocused(ScrollKeyboardStackLayout, MainScrollView);
    }
}
