using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.ViewModels;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.CustomTools;

namespace QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.Views;

/// <summary>
/// Page that displays a diagnostic photo.
/// </summary>
public partial class DiagnosticPhotoVisualizationPage
{
    #region Constructors

    /// <summary>
    /// Nueva instancia de <see cref="DiagnosticPhotoVisualizationPage"/>.
    /// </summary>
    public DiagnosticPhotoVisualizationPage()
    {
        InitializeComponent();
        BindingContext = new DiagnosticPhotoVisualizationViewModel();
    }

    #endregion Constructors
}
