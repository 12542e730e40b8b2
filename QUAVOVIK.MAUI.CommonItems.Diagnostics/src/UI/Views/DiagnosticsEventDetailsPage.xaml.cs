using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.ViewModels;

namespace QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.Views;

/// <summary>
/// Page that displays one event of the sensor's event log (query "event").
/// </summary>
public partial class DiagnosticsEventDetailsPage
{
    public DiagnosticsEventDetailsPage()
    {
        InitializeComponent();
        BindingContext = new DiagnosticEventDetailViewModel();
    }
}
