/*
 * Holds the bindable state of one virtual button (identification, label, colour and visibility),
 * each field getting a generated property that raises change notifications.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using QUAVOVIK.Teldabex.Domain.Data;

namespace QUAVOVIK.Teldabex.App.Models
{
    [ObservableObject]
    public partial class VirtualButtonModel
    {
        #region Observable Properties
        [ObservableProperty]
        private VirtualButtonIdentification _identification;

        [ObservableProperty]
        private string _name;

        [ObservableProperty]
        private Color _color;

        [ObservableProperty]
        private bool _isVisible;
        #endregion
    }
}
