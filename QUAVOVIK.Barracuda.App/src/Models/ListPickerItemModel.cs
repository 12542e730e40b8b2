/*
 * Bindable picker entry holding a name, image, value, selection flag and help text. Only the
 * selection flag and the help text raise PropertyChanged. The copy constructor clones an existing
 * entry.
 */
using System.ComponentModel;
using MauiColor = Microsoft.Maui.Graphics.Color;

namespace QUAVOVIK.Barracuda.App.Models
{
    public class ListPickerItemModel : INotifyPropertyChanged
    {
        public ListPickerItemModel()
        {
        }
        /// <summary>
        /// Copies each property from item, which must not be null. Value is copied by reference, so
        /// both entries share one object when it is a reference type. The setters fire events here,
        /// but no handler can be attached yet.
        /// </summary>
        public ListPickerItemModel(ListPickerItemModel item)
        {
            Name = item.Name;
            Image = item.Image;
            IsSelected = item.IsSelected;
            Value = item.Value;
            HelpText = item.HelpText;
        }

        public string Name { get; set; }
        public string Image { get; set; }
        private bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                NotifyPropertyChanged();
            }
        }

        public object Value { get; set; }

        private string _helpText;
        public string HelpText
        {
            get => _helpText;
            set
            {
                _helpText = value;
                NotifyPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;
        protected virtual void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
