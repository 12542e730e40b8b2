/*
 * Edits a sensor name for a popup. It validates the name with data annotations, shows a
 * "current/max" length counter, and offers a command that lists the naming rules. The name setter
 * does not refresh the counter, so callers must call UpdateNameLengthText after each change to
 * SensorName. The constructor sets the name first and then computes the counter, which means the
 * name passed in must not be null.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using MvvmHelpers;
using MvvmHelpers.Commands;

namespace QUAVOVIK.Teldabex.App.ViewModels.Popup;

/// <summary>
/// View model for editing a name.
/// </summary>
public class EditNameViewModel : BaseViewModel
{
    #region Backing fields

    private string _sensorName;
    private string _nameLengthText;

    #endregion
    #region Bindable properties
    
    [Required(ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = "VALIDATION_FIELD_REQUIRED")]
    [RegularExpression("^[a-zA-Z0-9 _-]{1,20}$", ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = "VALIDATION_INCORRECT_FORMAT")]
    [Display(Name = "DEVICE_NAME_EDIT_TEXT", ResourceType = typeof(AppResources))]
    public string SensorName
    {
        get => _sensorName;
        set =>  SetProperty(ref _sensorName, value);
    }
    
    /// <summary>
    /// Gets or sets the name length text.
    /// </summary>
    public string NameLengthText
    {
        get => _nameLengthText;
        set => SetProperty(ref _nameLengthText, value);
    }

    #endregion
    
    #region Commands

    /// <summary>
    /// Gets or sets the name rules information command.
    /// </summary>
    public AsyncCommand NameRulesInfoCommand { get; set; }

    #endregion
    
    /// <summary>
    /// Gets or sets the maximum length of the name.
    /// </summary>
    public int MaxNameLength { get; set; } = 20;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="EditNameViewModel"/> class.
    /// </summary>
    /// <param name="sensorName">Name of the sensor.</param>
    public EditNameViewModel(string sensorName)
    {
        SensorName = sensorName;
        // A null sensorName would throw here when the code reads its Length.
        UpdateNameLengthText();

        // Bind commands
        NameRulesInfoCommand = new AsyncCommand(NameRulesInfo);
    }

    /// <summary>
    /// Updates the name length text.
    /// </summary>
    public void UpdateNameLengthText()
    {
        // For example, "Door_1" with the default maximum gives "6/20". Only the count is shown; a
        // name longer than the maximum still shows, for example, "25/20".
        NameLengthText = $"{SensorName.Length}/{MaxNameLength}";
    }

    /// <summary>
    /// Shows the information about the name rules.
    /// </summary>
    private async Task NameRulesInfo()
    {
        // The maximum-characters rule is formatted from MaxNameLength. The other rules are fixed
        // resource strings that match the allowed character classes.
        await PopupGenerator.Show(new MessagePopup(null, QUAVOVIK.MAUI.GUI.CustomTools.Enums.EnumAlertLevel.NORMAL.ToString(), true, CommonResources.GENERAL_UNDERSTAND, "", CommonResources.RULES_SENSOR_NAME_TITLE, "", new List<string>()
        {
            string.Format(CommonResources.RULES_MAX_CHARACTERS, MaxNameLength),
            CommonResources.RULES_CONTAIN_UPPERCASE,
            CommonResources.RULES_CONTAIN_LOWERCASE,
            CommonResources.RULES_CONTAIN_DIGITS,
            CommonResources.RULES_UNDERSCORE_DASH
        }));
    }
}
