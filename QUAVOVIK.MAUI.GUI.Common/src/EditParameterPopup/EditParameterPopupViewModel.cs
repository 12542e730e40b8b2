using System.ComponentModel.DataAnnotations;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using MvvmHelpers;

namespace QUAVOVIK.MAUI.GUI.Common.EditParameterPopup;

/// <summary>
///     View model for edit parameter popup
/// </summary>
public class EditParameterPopupViewModel : BaseViewModel
{
    private string _title;
    private string _parameterValue;
    private string _parameterName;
    private string _okButtonText;
    private string _cancelButtonText;
    private bool _isMaxTextLengthVisible;
    private int _textLength;
    private string _maxLengthText;
    private int _maxTextLength = int.MaxValue;

    public EditParameterPopupViewModel()
    {
    }
        
    public EditParameterPopupViewModel(string title, string parameterValue, string okButtonText = "", string cancelButtonText = "", int maxLength = -1, string parameterName = "")
    {
        Title = title;
        ParameterValue = parameterValue;
        ParameterName = parameterName;
        OkButtonText = okButtonText;
        CancelButtonText = cancelButtonText;

        if (maxLength > 0)
        {
            MaxTextLength = maxLength;
            IsMaxTextLengthVisible = true;
            TextLength = ParameterValue.Length;
        }
    }
        
    /// <summary>
    ///     Gets or sets the title
    /// </summary>
    public string Title
    {
        get => _title;
        set => SetProperty(ref _title, value);
    }

    /// <summary>
    ///     Gets or sets the parameter value
    /// </summary>
    [Required(ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = nameof(CommonResources.VALIDATION_FIELD_REQUIRED))]
    [Display(Name = "")]
    public string ParameterValue
    {
        get => _parameterValue;
        set => SetProperty(ref _parameterValue, value);
    }

    /// <summary>
    ///     Gets or sets the parameter name
    /// </summary>
    public string ParameterName
    {
        get => _parameterName;
        set => SetProperty(ref _parameterName, value);
    }

    /// <summary>
    ///     Gets or sets the ok button text
    /// </summary>
    public string OkButtonText
    {
        get => _okButtonText;
        set => SetProperty(ref _okButtonText, value);
    }

    /// <summary>
    ///     Gets or sets the cancel button text
    /// </summary>
    public string CancelButtonText
    {
        get => _cancelButtonText;
        set => SetProperty(ref _cancelButtonText, value);
    }

    /// <summary>
    ///     Gets or sets the max text length of parameter value
    /// </summary>
    public int MaxTextLength
    {
        get => _maxTextLength;
        set
        {
            if (_maxTextLength != value)
            {
                SetProperty(ref _maxTextLength, value);
            }
        }
    }

    /// <summary>
    ///     Gets or sets whether max text length is visible or not
    /// </summary>
    public bool IsMaxTextLengthVisible
    {
        get => _isMaxTextLengthVisible;
        set => SetProperty(ref _isMaxTextLengthVisible, value);
    }

    /// <summary>
    ///     Gets or sets text length of ParameterValue
    /// </summary>
    public int TextLength
    {
        get => _textLength;
        set => SetProperty(ref _textLength, value);
    }

    /// <summary>
    ///     Gets or sets the max length string
    /// </summary>
    public string MaxLengthText
    {
        get => _maxLengthText;
        set => SetProperty(ref _maxLengthText, value);
    }

    /// <summary>
    ///     This function updates text length and max length string
    /// </summary>
    public void UpdateLengthText()
    {
        MaxLengthText = $"{ParameterValue.Length}/{MaxTextLength}";
    }
}
