/*
 * Code-behind that builds the page's XAML layout when the page is constructed.
 */
using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.ViewModels;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.Views;

public partial class DiagnosticReportPage
{
    public DiagnosticReportPage()
    {
        // Creates the named InstallationNoteEditor and attaches the event handlers declared in
        // XAML.
        InitializeComponent();

        // The view model is the binding context before Shell hands it the query (IsInstallation, MustAddEmail,
        // MustAddSensorId); the editors built in code get their templates, and the five forms go to the view
        // model, which validates them before sending.
        _viewModel = DependencyResolver.Resolve<DiagnosticReportViewModel>();
        BindingContext = _viewModel;
        EmailEditor.EditorTemplate = CreateEmailEntryTemplate();
        SensorIdEditor.EditorTemplate = CreateSensorIdEntryTemplate();
        OperatorModelEditor.EditorTemplate = new DataTemplate(new OperatorModelEntryTemplate().LoadDataTemplate);
        DiagnosticMessageEditor.EditorTemplate = new DataTemplate(LoadDataTemplate);
        _viewModel.EmailDataForm = EmailDataForm;
        _viewModel.SensorIdDataForm = SensorIdDataForm;
        _viewModel.SensorInfoDataForm = SensorInfoDataForm;
        _viewModel.DiagnosticMessageDataForm = DiagnosticMessageDataForm;
        _viewModel.InstallationMessageDataForm = InstallationMessageDataForm;
        _viewModel.InstallationRecipients.Add(RecipientEntry);
    }
}
