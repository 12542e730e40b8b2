/*
 * Bindable data for one row of a configuration list. It holds icon and status icon URIs, main,
 * side and bottom texts, an optional parameter, read-only and disabled flags, and help text with
 * its OK button label. Every property setter stores the value and then raises PropertyChanged
 * under that property's own name, so bound views refresh, and ItemTapEventArgs hands an item of
 * this type to tap handlers.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace QUAVOVIK.MAUI.GUI.CustomTools.Models
{
    public class ConfigurationListItem : INotifyPropertyChanged
    {
        private string? _icon;
        private string? _text;
        private string? _statusIcon;
        private string? _sideText;
        private string? _bottomText;
        private object? _parameter;
        private bool _isReadOnly;
        private string? _helpText;
        private string? _helpOkButtonText;
        private bool _isDisabled;
        /// <summary>
        /// Icon URI
        /// </summary>
        public string? Icon
        {
            get => _icon;
            // Raises PropertyChanged on every assignment, even when the new value equals the old
            // one; every other setter here follows the same pattern.
            set
            {
                _icon = value;
                OnPropertyChanged();
            }
        }
        public string? Text
        {
            get => _text;
            set
            {
                _text = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Status Icon URI
        /// </summary>
        public string? StatusIcon
        {
            get => _statusIcon;
            set
            {
                _statusIcon = value;
                OnPropertyChanged();
            }
        }
        
        public string? SideText
        {
            get => _sideText;
            set
            {
                _sideText = value;
                OnPropertyChanged();
            }
        }
        public string? BottomText
        {
            get => _bottomText;
            set
            {
                _bottomText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// opsiyonel parameter
        /// </summary>
        public object? Parameter
        {
            // Untyped: this class stores it without reading it, so code that reads it must cast it
            // back to whatever type was stored.
            get => _parameter;
            set
            {
                _parameter = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// item ayarlanabilir mi
        /// </summary>
        public bool IsReadOnly
        {
            get => _isReadOnly;
            set
            {
                _isReadOnly = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Açıklama Yazısı
        /// </summary>
        public string? HelpText
        {
            get => _helpText;
            set
            {
                _helpText = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Açıklma Tamam Buton Metni
        /// </summary>
        public string? HelpOkButtonText
        {
            get => _helpOkButtonText;
            set
            {
                _helpOkButtonText = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Separate from IsReadOnly; nothing in this class ties the two flags together.
        /// </summary>
        public bool IsDisabled
        {
            get => _isDisabled;
            set
            {
                _isDisabled = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Raised from every property setter through OnPropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setting Text raises "Text";
        /// with no subscribers the null-conditional call does nothing.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
