/*
 * Holds an editable sensor name for a popup. It shows a "current/max" length counter and offers a
 * command that opens an information popup listing the naming rules. The SensorName setter does not
 * refresh the counter, so whatever edits the name must call UpdateNameLengthText afterwards.
 */
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.CustomTools;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System.ComponentModel.DataAnnotations;

namespace QUAVOVIK.Barracuda.App.ViewModels.Components.Popup
{
    public class EditNameViewModel : BaseViewModel
    {

		private string _sensorName;
        public int MaxNameLength { get; set; } = 20;

        /// <summary>
        /// Validation accepts 1 to 20 letters, digits, spaces, underscores or dashes, so "Gate-2 A"
        /// passes and "Gate#2" fails. The 20 in the pattern is fixed and does not follow
        /// MaxNameLength.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(CommonResources),
                 ErrorMessageResourceName = "VALIDATION_FIELD_REQUIRED")]
        [RegularExpression(@"^[a-zA-Z0-9 _-]{1,20}$",
                 ErrorMessageResourceType = typeof(CommonResources),
                 ErrorMessageResourceName = "VALIDATION_INCORRECT_FORMAT")]
        [Display(Name = "DEVICE_NAME_EDIT_TEXT", ResourceType = typeof(QUAVOVIK.Barracuda.App.Resources.Languages.AppResources))]
        public string SensorName
        {
            get { return _sensorName; }
            set { SetProperty(ref _sensorName, value); }
        }

        private string _nameLengthText;
        public string NameLengthText
        {
            get { return _nameLengthText; }
            set { SetProperty(ref _nameLengthText, value); }
        }

        public AsyncCommand NameRulesInfoCommand { get; set; }

        public EditNameViewModel(string sensorName)
        {
            SensorName = sensorName;

            // Runs after SensorName is assigned because it reads that name's length.
            UpdateNameLengthText();

            NameRulesInfoCommand = new AsyncCommand(NameRulesInfo);
        }

        public void UpdateNameLengthText()
        {
            // Requires a non-null SensorName; "Gate_1" with the default limit gives "6/20".
            NameLengthText = $"{SensorName.Length}/{MaxNameLength}";
        }

        async Task NameRulesInfo()
        {
            // The first rule line formats MaxNameLength into its resource text, and the remaining
            // rule lines are fixed resource strings; the popup has no message text of its own.
            await PopupGenerator.Show(new MessagePopup(
                message: null,
                alertLevel: MAUI.GUI.CustomTools.Enums.EnumAlertLevel.Information.ToString(),
                isIconVisible: true,
                okButtonText: CommonResources.GENERAL_UNDERSTAND,
                title: CommonResources.RULES_SENSOR_NAME_TITLE,
                dataList:
                [
                    string.Format(CommonResources.RULES_MAX_CHARACTERS, MaxNameLength),
                    CommonResources.RULES_CONTAIN_UPPERCASE ,
                    CommonResources.RULES_CONTAIN_LOWERCASE ,
                    CommonResources.RULES_CONTAIN_DIGITS ,
                    CommonResources.RULES_UNDERSCORE_DASH
                ]
                ));
        }
    }
}
