using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.ViewModels;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.CustomTools;

using Microsoft.Maui;
using Microsoft.Maui.Controls;

using System;

namespace QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.Views;

/// <summary>
/// Boundary between execution funnel logic and UI elements: All methods called here will call methods in the <see cref="DiagnosticReportViewModel"/>.
/// See the implementation of the base class, which is a ContentPage.
/// 
/// Some styling of UI elements is done here, some is done in the baseclass, some is done in the ViewModel class. General design rules:<br></br>
/// If anything is about structure (e.g. naming a StackLayout, setting its orientation or Span), this should go to XAML.<br></br>
/// If anything is about dynamically adapting the caption, enabled state and so on of UI elements, this should be coded in this class.<br></br>
/// Anything that might be adapted for running the application on mobile or desktop platforms, e.g. different sheets of icons,
/// the colors shall not be defined and managed here, but in the corresponding baseclasses. Here we however set the event handler.<br></br>
/// </summary>
public partial class DiagnosticReportPage : ContentPage
{
    /// <summary>
    /// Template for the e-mail entry of the report, bound two-way to <see cref="DiagnosticReportViewModel.EMail"/>.
    /// </summary>
    private static DataTemplate CreateEmailEntryTemplate()
    {
        return new DataTemplate(() =>
        {
            var emailEntry = new EntryComponents();
            emailEntry.SetValue(EntryComponents.EntryMaxLengthProperty, 100);
            emailEntry.SetValue(EntryComponents.EntryTextPlaceholderProperty, CommonResources.ACCOUNT_EMAIL_ADDRESS_PLACEHOLDER);
            emailEntry.SetBinding(EntryComponents.EntryTextProperty, new Binding(nameof(DiagnosticReportViewModel.EMail), BindingMode.TwoWay));
            emailEntry.SetValue(EntryComponents.EntryTitleProperty, CommonResources.ACCOUNT_EMAIL_ADDRESS);
            emailEntry.SetValue(EntryComponents.EntryKeyboardProperty, Keyboard.Email);
            emailEntry.AutomationId = "DiagnosticReportPage_Email_EntryComponents";
            return emailEntry;
        });
    }
}
