/*
 * Pairs a photo picker action with the text shown for it.
 */
namespace QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.PhotoManagement
{
    internal class PhotoPickerActionModel
    {
        public PhotoPickerActionType ActionType { get; set; }
        public string DisplayedText { get; set; }
    }
}
