// Stand-in for Telerik UI for .NET MAUI: RadDataForm, a vertical layout of editors bound to the form's
// BindingContext. Each editor shows a header (the property's [Display] name, else its name), the view made from
// its template, and the validation error found by ValidateChanges(), which checks the editors' properties of the
// BindingContext with System.ComponentModel.DataAnnotations.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Telerik.Maui.Controls;

public enum DataFormCommitMode
{
    Immediate,
}

public enum DataFormAutoCommitMode
{
    Instant,
}

public enum DataFormValidationMode
{
    OnCommit,
}

public enum DataFormValidationTrigger
{
    Manual,
}

public enum EditorDisplayOptions
{
    Inline,
}

public abstract class DataFormEditor : ContentView
{
    public static readonly BindableProperty PropertyNameProperty =
        BindableProperty.Create(nameof(PropertyName), typeof(string), typeof(DataFormEditor),
            propertyChanged: (b, _, _) => ((DataFormEditor)b).UpdateHeader());

    public static readonly BindableProperty HeaderLabelStyleProperty =
        BindableProperty.Create(nameof(HeaderLabelStyle), typeof(Style), typeof(DataFormEditor),
            propertyChanged: (b, _, n) => ((DataFormEditor)b).HeaderLabel.Style = (Style)n);

    private readonly ContentView _editorHost = new();
    private readonly Label _errorLabel = new() { IsVisible = false };

    protected DataFormEditor()
    {
        Content = new VerticalStackLayout { Children = { HeaderLabel, _editorHost, _errorLabel } };
    }

    public string PropertyName
    {
        get => (string)GetValue(PropertyNameProperty);
        set => SetValue(PropertyNameProperty, value);
    }

    public Style HeaderLabelStyle
    {
        get => (Style)GetValue(HeaderLabelStyleProperty);
        set => SetValue(HeaderLabelStyleProperty, value);
    }

    protected Label HeaderLabel { get; } = new();

    protected VerticalStackLayout Layout => (VerticalStackLayout)Content;

    protected View EditorView
    {
        get => _editorHost.Content;
        set => _editorHost.Content = value;
    }

    protected virtual string HeaderText
    {
        get
        {
            var property = BindingContext?.GetType().GetProperty(PropertyName ?? string.Empty);
            return property?.GetCustomAttribute<DisplayAttribute>()?.GetName() ?? property?.Name;
        }
    }

    internal void ShowError(string message)
    {
        _errorLabel.Text = message;
        _errorLabel.IsVisible = message != null;
    }

    protected void UpdateHeader()
    {
        HeaderLabel.Text = HeaderText;
        HeaderLabel.IsVisible = !string.IsNullOrEmpty(HeaderLabel.Text);
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        UpdateHeader();
    }
}

// An editor whose view is made from EditorTemplate (a ControlTemplate or DataTemplate).
public class DataFormCustomEditor : DataFormEditor
{
    public static readonly BindableProperty EditorTemplateProperty =
        BindableProperty.Create(nameof(EditorTemplate), typeof(ElementTemplate), typeof(DataFormCustomEditor),
            propertyChanged: (b, _, n) => ((DataFormCustomEditor)b).EditorView = (n as ElementTemplate)?.CreateContent() as View);

    public ElementTemplate EditorTemplate
    {
        get => (ElementTemplate)GetValue(EditorTemplateProperty);
        set => SetValue(EditorTemplateProperty, value);
    }
}

// An editor with a given Header text, an Editor view and a Footer view.
public class PropertyEditor : DataFormEditor
{
    public static readonly BindableProperty HeaderProperty =
        BindableProperty.Create(nameof(Header), typeof(string), typeof(PropertyEditor),
            propertyChanged: (b, _, _) => ((PropertyEditor)b).UpdateHeader());

    public static readonly BindableProperty LabelTextColorProperty =
        BindableProperty.Create(nameof(LabelTextColor), typeof(Color), typeof(PropertyEditor),
            propertyChanged: (b, _, n) => ((PropertyEditor)b).HeaderLabel.TextColor = (Color)n);

    public static readonly BindableProperty DisplayOptionsProperty =
        BindableProperty.Create(nameof(DisplayOptions), typeof(EditorDisplayOptions), typeof(PropertyEditor));

    public static readonly BindableProperty EditorProperty =
        BindableProperty.Create(nameof(Editor), typeof(View), typeof(PropertyEditor),
            propertyChanged: (b, _, n) => ((PropertyEditor)b).EditorView = (View)n);

    public static readonly BindableProperty FooterProperty =
        BindableProperty.Create(nameof(Footer), typeof(View), typeof(PropertyEditor),
            propertyChanged: (b, o, n) => ((PropertyEditor)b).ReplaceFooter((View)o, (View)n));

    public string Header
    {
        get => (string)GetValue(HeaderProperty);
        set => SetValue(HeaderProperty, value);
    }

    public Color LabelTextColor
    {
        get => (Color)GetValue(LabelTextColorProperty);
        set => SetValue(LabelTextColorProperty, value);
    }

    public EditorDisplayOptions DisplayOptions
    {
        get => (EditorDisplayOptions)GetValue(DisplayOptionsProperty);
        set => SetValue(DisplayOptionsProperty, value);
    }

    public View Editor
    {
        get => (View)GetValue(EditorProperty);
        set => SetValue(EditorProperty, value);
    }

    public View Footer
    {
        get => (View)GetValue(FooterProperty);
        set => SetValue(FooterProperty, value);
    }

    protected override string HeaderText => Header ?? base.HeaderText;

    private void ReplaceFooter(View oldFooter, View newFooter)
    {
        if (oldFooter != null)
        {
            Layout.Remove(oldFooter);
        }

        if (newFooter != null)
        {
            Layout.Add(newFooter);
        }
    }
}

public class RadDataForm : VerticalStackLayout
{
    /// <summary>
    /// AutoGenerateItems defaults to true but nothing reads it, so this stub never builds editors
    /// from the BindingContext's properties, unlike RadDataForm, which generates an editor for each
    /// property when it is true.
    /// </summary>
    public static readonly BindableProperty AutoGenerateItemsProperty =
        BindableProperty.Create(nameof(AutoGenerateItems), typeof(bool), typeof(RadDataForm), true);

    /// <summary>
    /// CommitMode, AutoCommitMode, ValidationMode and ValidationTrigger are only stored and have no
    /// effect in this stub: nothing is committed, and validation runs only when ValidateChanges is
    /// called.
    /// </summary>
    public static readonly BindableProperty CommitModeProperty =
        BindableProperty.Create(nameof(CommitMode), typeof(DataFormCommitMode), typeof(RadDataForm));

    public static readonly BindableProperty AutoCommitModeProperty =
        BindableProperty.Create(nameof(AutoCommitMode), typeof(DataFormAutoCommitMode), typeof(RadDataForm));

    public static readonly BindableProperty ValidationModeProperty =
        BindableProperty.Create(nameof(ValidationMode), typeof(DataFormValidationMode), typeof(RadDataForm));

    public static readonly BindableProperty ValidationTriggerProperty =
        BindableProperty.Create(nameof(ValidationTrigger), typeof(DataFormValidationTrigger), typeof(RadDataForm));

    // The width limit under the name the XAML uses.
    public double MaxWidthRequest
    {
        get => MaximumWidthRequest;
        set => MaximumWidthRequest = value;
    }

    public bool AutoGenerateItems
    {
        get => (bool)GetValue(AutoGenerateItemsProperty);
        set => SetValue(AutoGenerateItemsProperty, value);
    }

    public DataFormCommitMode CommitMode
    {
        get => (DataFormCommitMode)GetValue(CommitModeProperty);
        set => SetValue(CommitModeProperty, value);
    }

    public DataFormAutoCommitMode AutoCommitMode
    {
        get => (DataFormAutoCommitMode)GetValue(AutoCommitModeProperty);
        set => SetValue(AutoCommitModeProperty, value);
    }

    public DataFormValidationMode ValidationMode
    {
        get => (DataFormValidationMode)GetValue(ValidationModeProperty);
        set => SetValue(ValidationModeProperty, value);
    }

    public DataFormValidationTrigger ValidationTrigger
    {
        get => (DataFormValidationTrigger)GetValue(ValidationTriggerProperty);
        set => SetValue(ValidationTriggerProperty, value);
    }

    // The editors shown, in order (the layout's children).
    public IList<IView> Items => Children;

    public ObservableCollection<PropertyEditor> PropertyDefinitions { get; } = new();

    // Editors that are not shown but whose properties are validated.
    public ObservableCollection<PropertyEditor> HiddenPropertyEditors { get; } = new();

    // Validates, for each editor, the BindingContext's property it names; shows each error under its editor.
    public bool ValidateChanges()
    {
        var model = BindingContext;
        var valid = true;

        foreach (var editor in Children.OfType<DataFormEditor>().Concat(HiddenPropertyEditors))
        {
            var property = model?.GetType().GetProperty(editor.PropertyName ?? string.Empty);

            if (property == null)
            {
                continue;
            }

            var results = new List<ValidationResult>();
            var context = new ValidationContext(model) { MemberName = property.Name };
            var propertyValid = Validator.TryValidateProperty(property.GetValue(model), context, results);

            editor.ShowError(propertyValid ? null : results[0].ErrorMessage);
            valid &= propertyValid;
        }

        return valid;
    }
}
