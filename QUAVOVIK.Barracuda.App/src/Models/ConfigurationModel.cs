/*
 * Bindable row for a configuration list. Icon, text and type are plain properties, while the
 * check-mark and error-icon flags raise PropertyChanged so the view updates.
 */
using QUAVOVIK.Barracuda.App.Enums;
using System.ComponentModel;

namespace QUAVOVIK.Barracuda.App.Models
{
    public class ConfigurationModel : INotifyPropertyChanged
    {
        public string? Icon { get; set; }
        public string? Text { get; set; }
        public ConfigurationModelType Type { get; set; }
        private bool _isCheckMarkVisible;
        public bool IsCheckMarkVisible
        {
            get => _isCheckMarkVisible;
            set
            {
                // No equality check is made, so setting the same value still raises the event.
                _isCheckMarkVisible = value;
                NotifyPropertyChanged();
            }
        }

        private bool _isErrorIconVisible;
        public bool IsErrorIconVisible
        {
            get => _isErrorIconVisible;
            set
            {
                _isErrorIconVisible = value;
                NotifyPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// CallerMemberName supplies the calling property's name, e.g. IsCheckMarkVisible; Icon,
        /// Text and Type never call this, so changing them raises no event.
        /// </summary>
        protected virtual void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
