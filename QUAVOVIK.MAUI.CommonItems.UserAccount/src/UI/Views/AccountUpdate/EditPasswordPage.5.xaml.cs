/*
 * Sets up the password-editing page by creating its view model from the two injected services and
 * wiring page events to it. Page resizes set the widths of the old- and new-password borders.
 * Typing in the old-password entry is copied into the view model. The page listens for the view
 * model's property-change notifications and restyles the borders from its two password-type flags.
 */
using QUAVOVIK.MAUI.CommonItems.LanguageSupport;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.UI.SelectableItems;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Contracts.Services;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Contracts.Services.AccountUpdate;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Models;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Models;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels.AccountUpdate;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views.AccountUpdate;
using QUAVOVIK.MAUI.GUI.CustomTools.UI.Controls.Results;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views.AccountUpdate;

public partial class EditPasswordPage : ContentPage
{
    public EditPasswordPage(
            IGuiTransmitableService guiTransmitableService,
            IAccountUpdateService accountUpdateService)
    {
        InitializeComponent();
        
        // The view model is created here and cast back from BindingContext in every handler below,
        // so assigning a BindingContext of another type would make those casts throw
        // InvalidCastException.
        BindingContext = new EditPasswordViewModel(
            guiTransmitableService, accountUpdateService);
        
        // Runs on every size change and keeps both borders at 85% of the page width; a page 400
        // wide gives each border a WidthRequest of 340.
        this.SizeChanged += (sender, args) =>
        {
            OldPasswordEntryNetVisualBorder.WidthRequest = Width * 0.85;
            NewPasswordEntryNetVisualBorder.WidthRequest = Width * 0.85;
        };
        

        // Each text edit replaces OldPassword with the entry's full new text.
        passwordEntry.TextChanged += (sender, args) =>
        {
            ((EditPasswordViewModel)BindingContext).OldPassword = args.NewTextValue;
        };

        ((EditPasswordViewModel)BindingContext).PropertyChanged +=
            (sender, args) =>
            {

                // When the old entry's command or password-type flag changes, only the old border
                // is restyled here, choosing the validated style path when the flag is true and
                // the invalidated one otherwise.
                if (args.PropertyName == nameof(EditPasswordViewModel.ChangeOldPasswordEntryTypeCommand) ||
                    args.PropertyName == nameof(EditPasswordViewModel.IsOldPasswordEntryPasswordType))
                {
                    // The style dictionary is populated before a path is activated, and every
                    // restyle below keeps that order.
                    OldPasswordEntryNetVisualBorder.PopulatePropertyBindingsStyleSetDictionary(StylingDictionary);
                    OldPasswordEntryNetVisualBorder.ActivateStyleSetByPath(
                        ((EditPasswordViewModel)BindingContext).IsOldPasswordEntryPasswordType?"ValidatedStyling+,Basic_Validated":"ValidatedStyling+,Basic_InValidated");
                }
                
                if (args.PropertyName == nameof(EditPasswordViewModel.ChangeNewPasswordEntryTypeCommand) ||
                    args.PropertyName == nameof(EditPasswordViewModel.IsNewPasswordEntryPasswordType))
                {
                    NewPasswordEntryNetVisualBorder.PopulatePropertyBindingsStyleSetDictionary(StylingDictionary);
                    NewPasswordEntryNetVisualBorder.ActivateStyleSetByPath(
                        ((EditPasswordViewModel)BindingContext).IsNewPasswordEntryPasswordType?"ValidatedStyling+,Basic_Validated":"ValidatedStyling+,Basic_InValidated");
                }
                
                
                
                
                
                // Whatever property changed, both borders are repopulated and restyled from the
                // current flags, so their styling follows the view model after any notification.
                OldPasswordEntryNetVisualBorder.PopulatePropertyBindingsStyleSetDictionary(StylingDictionary);
                OldPasswordEntryNetVisualBorder.ActivateStyleSetByPath(
                    ((EditPasswordViewModel)BindingContext).IsOldPasswordEntryPasswordType?"ValidatedStyling+,Basic_Validated":"ValidatedStyling+,Basic_InValidated");
                NewPasswordEntryNetVisualBorder.PopulatePropertyBindingsStyleSetDictionary(StylingDictionary);
                NewPasswordEntryNetVisualBorder.ActivateStyleSetByPath(
                    ((EditPasswordViewModel)BindingContext).IsNewPasswordEntryPasswordType?"ValidatedStyling+,Basic_Validated":"ValidatedStyling+,Basic_InValidated");
                
            };
    }   
}
