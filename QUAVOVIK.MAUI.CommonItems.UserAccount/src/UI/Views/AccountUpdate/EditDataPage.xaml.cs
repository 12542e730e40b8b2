/*
 * Creates the view model as binding context, passes it the data form, and routes the entry's focus
 * changes to a shared keyboard handler.
 */
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels.AccountUpdate;
using QUAVOVIK.MAUI.GUI.Common.Handlers;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views.AccountUpdate;

public partial class EditDataPage : ContentPage
{
    public EditDataPage()
    {
        InitializeComponent();

        var dataContext = new EditDataViewModel();
        BindingContext = dataContext;
        // DataForm exists only after InitializeComponent, so this must follow it.
        dataContext._dataForm = DataForm;
    }

    private void Entry_Focused(object sender, FocusEventArgs e)
        => ScrollKeyboardHandler.Entry_Focused(ScrollKeyboardStackLayout);

    private void Entry_Unfocused(object sender, FocusEventArgs e)
        => ScrollKeyboardHandler.Entry_Unfocused(ScrollKeyboardStackLayout, MainScrollView);
}
