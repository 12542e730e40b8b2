/*
 * Bindable item for a list picker that carries a name, image, value and help text. Only IsSelected
 * and HelpText raise PropertyChanged, so a bound UI refreshes just those two when they are set
 * after binding.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace QUAVOVIK.MAUI.GUI.Common.ListItem;

public class ListPickerItemModel : INotifyPropertyChanged
{
    private bool _isSelected;
    
    public ListPickerItemModel()
    {
        
    }

    /// <summary>
    /// Copies each property from item; Value gets the same object reference, not a clone, and a
    /// null item throws NullReferenceException.
    /// </summary>
    public ListPickerItemModel(ListPickerItemModel item)
    {
        Name = item.Name;
        Image = item.Image;
        IsSelected = item.IsSelected;
        Value = item.Value;
        HelpText = item.HelpText;
    }
    
    public string Name {get; set;}
    public string Image {get; set;}
    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            // Notifies on every set, even when the value is unchanged.
            _isSelected = value;
            NotifyPropertyChanged(nameof(IsSelected));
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
            NotifyPropertyChanged(nameof(HelpText));
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// CallerMemberName fills propertyName when omitted; the null-conditional skips raising when no
    /// handler is attached.
    /// </summary>
    protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this,new PropertyChangedEventArgs(propertyName));
    }
}
