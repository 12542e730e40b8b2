/*
 * Builds the entry control shown by the report page's operator model editor; the page constructor
 * wraps LoadDataTemplate in a DataTemplate and assigns it to OperatorModelEditor.
 */
using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.ViewModels;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.CustomTools;
using CommunityToolkit.Maui.Views;
using MauiPopup.Views;
using Microsoft.Maui.Controls;
using MvvmHelpers;
using Telerik.Maui.Controls;

namespace QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.Views;

/// <summary>
/// Página responsável por exibir informações relacionadas ao diagnóstico.
/// Herda a classe ContentPage.
/// </summary>
public partial class DiagnosticReportPage : ContentPage
{
    /// <summary>
    /// Modelo do campo de entrada do modelo informado pelo operador.
    /// </summary>
    private sealed class OperatorModelEntryTemplate
    {
        /// <summary>
        /// Each call creates a new entry, so every time the template is realized it gets its own
        /// control; the bindings name no source and resolve against the entry's binding context.
        /// </summary>
        internal object LoadDataTemplate()
        {
            var entry = new EntryComponents();

            entry.SetBinding(EntryComponents.EntryLengthTextProperty,
                new Binding(nameof(DiagnosticReportViewModel.OperatorBrandModelLengthText)));
            entry.SetBinding(EntryComponents.EntryMaxLengthProperty,
                new Binding(nameof(DiagnosticReportViewModel.MaxOperatorBrandModelLength)));
            entry.SetValue(EntryComponents.EntryTextPlaceholderProperty, CommonResources.DIAGNOSTIC_REPORT_OPERATOR_MODEL);
            // Two-way, so what the operator types is written back to Model, not only shown from
            // it.
            entry.SetBinding(EntryComponents.EntryTextProperty,
                new Binding(nameof(DiagnosticReportViewModel.Model), BindingMode.TwoWay));
            entry.SetValue(EntryComponents.EntryTitleProperty, CommonResources.DIAGNOSTIC_REPORT_OPERATOR_MODEL);
            entry.AutomationId = "DiagnosticReportPage_Operator_EntryComponents";

            return entry;
        }
    }
}
