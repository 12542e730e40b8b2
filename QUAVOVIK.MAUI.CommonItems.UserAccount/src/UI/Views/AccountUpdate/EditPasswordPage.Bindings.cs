using Microsoft.Maui.Controls;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels.AccountUpdate;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views.AccountUpdate;

public partial class EditPasswordPage : ContentPage
{
    /// <summary>
    ///     Binding of the page title to the view model's navigation title.
    /// </summary>
    private static Binding CreateNavigationTitleBinding()
    {
        return new Binding(nameof(EditPasswordViewModel.NavigationTitle));
    }

    /// <summary>
    ///     Binding of the confirm action to the view model's confirm command.
    /// </summary>
    private static Binding CreateConfirmCommandBinding()
    {
        return new Binding(nameof(EditPasswordViewModel.ConfirmCommand));
    }
}
