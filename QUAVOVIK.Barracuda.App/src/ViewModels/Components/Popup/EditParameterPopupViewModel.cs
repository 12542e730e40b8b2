/*
 * Holds the state of a popup that edits one text value: its title, the value, its name, the button
 * labels and an optional length limit. The constructor applies a limit only when maxLength is
 * positive; it then shows the counter and records the current length. Otherwise MaxTextLength
 * stays at int.MaxValue and the counter stays hidden. MaxLengthText stays null until
 * UpdateLengthText runs, because the constructor does not call it.
 */
using MvvmHelpers;
using System.ComponentModel.DataAnnotations;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;

namespace QUAVOVIK.Barracuda.App.ViewModels.Components.Popup
{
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

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        /// <summary>
        /// Data-annotation validation fails when the value is missing, and takes its message from
        /// the VALIDATION_FIELD_REQUIRED resource.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = nameof(CommonResources.VALIDATION_FIELD_REQUIRED))]
        [Display(Name = "")]
        public string ParameterValue
        {
            get => _parameterValue;
            set => SetProperty(ref _parameterValue, value);
        }

        public string ParameterName
        {
            get => _parameterName;
            set => SetProperty(ref _parameterName, value);
        }

        public string OkButtonText
        {
            get => _okButtonText;
            set => SetProperty(ref _okButtonText, value);
        }

        public string CancelButtonText
        {
            get => _cancelButtonText;
            set => SetProperty(ref _cancelButtonText, value);
        }
                
        /// <summary>
        /// int.MaxValue is the default when no positive limit is given, so in effect there is no
        /// limit.
        /// </summary>
        private int _maxTextLength = int.MaxValue;
        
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

        public bool IsMaxTextLengthVisible
        {
            get => _isMaxTextLengthVisible;
            set => SetProperty(ref _isMaxTextLengthVisible, value);
        }

        public int TextLength
        {
            get => _textLength;
            set => SetProperty(ref _textLength, value);
        }

        public string MaxLengthText
        {
            get => _maxLengthText; 
            set => SetProperty(ref _maxLengthText, value);
        }

        #region Constreuctors
        public EditParameterPopupViewModel()
        {

        }

        /// <summary>
        /// The button texts and parameterName default to empty strings. A maxLength of 0 or less,
        /// including the default -1, leaves the limit off.
        /// </summary>
        public EditParameterPopupViewModel(string title, string parameterValue, string okButtonText = "", string cancelButtonText = "", int maxLength = -1, string parameterName = "")
        {
            Title = title;
            ParameterValue = parameterValue;
            ParameterName = parameterName;
            OkButtonText = okButtonText;
            CancelButtonText = cancelButtonText;
            // Example: maxLength 20 with the value "abc" sets MaxTextLength to 20, shows the
            // counter, and sets TextLength to 3. A null value with a positive maxLength throws at
            // .Length.
            if (maxLength > 0)
            {
                MaxTextLength = maxLength;
                IsMaxTextLengthVisible = true;               
                TextLength = ParameterValue.Length;
            }
        }

        #endregion Constreuctors

        /// <summary>
        /// Only MaxLengthText is refreshed; TextLength keeps its earlier value.
        /// </summary>
        public void UpdateLengthText()
        {
            // Example: a value of "abc" with MaxTextLength 20 gives "3/20". A null ParameterValue
            // throws here.
            MaxLengthText = $"{ParameterValue.Length}/{MaxTextLength}";
        }
    }
}
