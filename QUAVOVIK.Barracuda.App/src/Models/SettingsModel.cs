/*
 * Base bindable row for settings lists. Icon and text are plain properties, SelectedValueText
 * notifies on each set, and two flags mark password and read-only rows. Subclasses can reuse the
 * protected notifier.
 */
using System.ComponentModel;

namespace QUAVOVIK.Barracuda.App.Models
{
    public class SettingsModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;
        protected virtual void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public string? Icon { get; set; }
        public string? Text { get; set; }
        private string? _selectedValueText;

        public string? SelectedValueText
        {
            get => _selectedValueText;
            set
            {
                _selectedValueText = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Both flags default to false and don't notify, so changing them later raises no event.
        /// </summary>
        public bool IsPassword { get; set; } = false;

        public bool IsReadOnly { get; set; } = false;
    }
}
