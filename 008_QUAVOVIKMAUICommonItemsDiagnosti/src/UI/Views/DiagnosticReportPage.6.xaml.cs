/*
 * Code-behind that builds the page's XAML layout when the page is constructed.
 */
using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.ViewModels;

namespace QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.Views;

public partial class DiagnosticReportPage
{
    public DiagnosticReportPage()
    {
        // Creates the named InstallationNoteEditor and attaches the event handlers declared in
        // XAML.
        InitializeComponent();
    }
}
